/*
 * One file of a disassembly header, keyed by DisassemblyHeaderId. It has the same file fields as
 * COPSAttachment and differs only in the header id.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DisassemblyAttachment : BaseEntity
    {
        public int DisassemblyHeaderId { get; set; }
        public DateTime? Date { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public MasterSubAttachmentType? MasterSubAttachmentType { get; set; }
    }
}
