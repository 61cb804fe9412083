/*
 * Seed lookup holding one text-required-on-invoice value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingTextRequiredOnInvoice : BaseEntity
    {
        public string? Value { get; set; }
    }
}
