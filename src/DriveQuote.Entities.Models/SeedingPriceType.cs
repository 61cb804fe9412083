/*
 * Seed lookup holding one price type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingPriceType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
