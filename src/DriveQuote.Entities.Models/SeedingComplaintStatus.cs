/*
 * Seed lookup holding one complaint status value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingComplaintStatus : BaseEntity
    {
        public string? Value { get; set; }
    }
}
