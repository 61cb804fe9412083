/*
 * Seed lookup holding one disassembly category value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingDisassemblyCategory : BaseEntity
    {
        public string? Value { get; set; }
    }
}
