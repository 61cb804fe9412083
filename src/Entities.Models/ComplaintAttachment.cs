/*
 * Describes one file attached to a complaint, with an optional sub-attachment type kept both as an
 * id and as a navigation object.
 */
using DriveQuote.Entities.Models;

namespace Entities.Models
{
    public class ComplaintAttachment : BaseEntity
    {
        public int ComplaintId { get; set; }
        public DateTime? Date { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public MasterSubAttachmentType? MasterSubAttachmentType { get; set; }
    }
}
