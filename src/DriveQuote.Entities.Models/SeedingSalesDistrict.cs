/*
 * Seed lookup holding one sales district value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingSalesDistrict : BaseEntity
    {
        public string? Value { get; set; }
    }
}
