/*
 * Seed lookup holding one validity type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingValidityType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
