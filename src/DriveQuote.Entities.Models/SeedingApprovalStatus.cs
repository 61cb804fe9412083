/*
 * Seed lookup holding one approval status value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingApprovalStatus : BaseEntity
    {
        public string? Value { get; set; }
    }
}
