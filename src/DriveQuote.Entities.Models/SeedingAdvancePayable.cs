/*
 * Seed lookup holding one advance payable value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingAdvancePayable : BaseEntity
    {
        public string? Value { get; set; }
    }
}
