/*
 * Seed value for complaint accepted status, with a default flag.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingComplaintAcceptedStatus : BaseEntity
    {
        public string? Value { get; set; }
        public bool IsDefault { get; set; }
    }
}
