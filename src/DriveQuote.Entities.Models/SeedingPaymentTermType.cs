/*
 * Seed lookup holding one payment term type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingPaymentTermType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
