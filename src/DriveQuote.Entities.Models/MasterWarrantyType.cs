/*
 * Warranty type with a description and a whole number of warranty days.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterWarrantyType : BaseEntity
    {
        public string? Type { get; set; }
        public int WarrantyDays { get; set; }
        public string? Description { get; set; }
    }
}
