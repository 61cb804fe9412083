/*
 * Seed lookup holding one quotation type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingQuotationType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
