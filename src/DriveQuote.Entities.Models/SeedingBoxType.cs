/*
 * Seed lookup holding one box type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingBoxType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
