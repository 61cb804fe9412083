/*
 * One entry in a disassembly's approval trail: from and to employee ids with their navigations, an
 * optional target company id, event and status strings, and remarks. Its rows fill
 * DisassemblyHeader.ApproverHistory through DisassemblyHeaderId.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DisassemblyApprovalHistory : BaseEntity
    {
        public int DisassemblyHeaderId { get; set; }
        public int FromEmployeeId { get; set; }
        public MasterEmployee? FromEmployee { get; set; }
        public int ToEmployeeId { get; set; }
        public MasterEmployee? ToEmployee { get; set; }
        public int? ToCompanyId { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public string? Remarks { get; set; }
    }
}
