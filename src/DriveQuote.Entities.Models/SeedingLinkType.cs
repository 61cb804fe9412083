/*
 * Seed lookup holding one link type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingLinkType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
