using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCustomerCategory : BaseEntity
    {
        public string? Code { get; set; }
        public string? Value { get; set; }
    }
}
