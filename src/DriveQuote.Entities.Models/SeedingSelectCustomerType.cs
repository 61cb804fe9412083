/*
 * Seed lookup holding one select customer type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingSelectCustomerType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
