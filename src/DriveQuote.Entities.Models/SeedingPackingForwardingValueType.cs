/*
 * Seed lookup holding one packing and forwarding value type.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingPackingForwardingValueType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
