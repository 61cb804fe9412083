/*
 * Seed lookup holding one company type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCompanyType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
