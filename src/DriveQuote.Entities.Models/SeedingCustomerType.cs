/*
 * Seed lookup holding one customer type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCustomerType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
