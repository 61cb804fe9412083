/*
 * Seed lookup holding one approval event value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingApprovalEvent : BaseEntity
    {
        public string? Value { get; set; }
    }
}
