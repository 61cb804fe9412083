/*
 * Lookup entity holding one cost-of-disassembly name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterCostOfDisassembly : BaseEntity
    {
        public string? Name { get; set; }
    }
}
