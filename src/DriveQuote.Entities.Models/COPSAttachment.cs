/*
 * Ties one file to a COPS header through COPSHeaderId, with a name, path, system name, validity
 * type string, optional date and optional sub-attachment type. Its rows fill
 * COPSHeader.Attachments.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class COPSAttachment : BaseEntity
    {
        public int COPSHeaderId { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public DateTime? Date { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public MasterSubAttachmentType? MasterSubAttachmentType { get; set; }
    }
}
