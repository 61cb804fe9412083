/*
 * Seed lookup holding one code-of-nature value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCodeofNature : BaseEntity
    {
        public string? Value { get; set; }
    }
}
