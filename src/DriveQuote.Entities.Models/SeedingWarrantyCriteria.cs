/*
 * Seed lookup holding one warranty criteria value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingWarrantyCriteria : BaseEntity
    {
        public string? Value { get; set; }
    }
}
