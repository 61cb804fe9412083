/*
 * Seed lookup holding one order type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingOrderType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
