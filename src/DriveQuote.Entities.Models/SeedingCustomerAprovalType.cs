/*
 * Seed lookup holding one customer approval type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCustomerAprovalType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
