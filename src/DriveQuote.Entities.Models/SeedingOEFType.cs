/*
 * Seed lookup holding one OEF type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingOEFType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
