/*
 * Industry type text paired with its SapCode string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterIndustryType : BaseEntity
    {
        public string? SapCode { get; set; }
        public string? Type { get; set; }
    }
}
