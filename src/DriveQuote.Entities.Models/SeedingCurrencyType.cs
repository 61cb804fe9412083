/*
 * Seed lookup holding one currency type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCurrencyType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
