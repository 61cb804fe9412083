/*
 * Holds only a DisassemblyHeaderId beyond what BaseEntity supplies.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DisassemblyDetail : BaseEntity
    {
        public int DisassemblyHeaderId { get; set; }
    }
}
