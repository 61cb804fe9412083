using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterStatus : BaseEntity
    {
        public bool IsDefault { get; set; }
        public bool IsClosingStatus { get; set; }
    }
}
