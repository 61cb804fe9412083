/*
 * Seed lookup holding one nature root cause value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingNatureRootCause : BaseEntity
    {
        public string? Value { get; set; }
    }
}
