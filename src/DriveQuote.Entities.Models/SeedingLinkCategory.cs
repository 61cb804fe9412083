/*
 * Seed lookup holding one link category value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingLinkCategory : BaseEntity
    {
        public string? Value { get; set; }
    }
}
