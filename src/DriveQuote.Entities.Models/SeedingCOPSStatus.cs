using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCOPSStatus : BaseEntity
    {
        public string? Value { get; set; }
    }
}
