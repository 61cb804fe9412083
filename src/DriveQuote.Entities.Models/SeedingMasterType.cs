/*
 * Seed lookup holding one master type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingMasterType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
