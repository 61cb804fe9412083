/*
 * A comment with file and display names and a document type id, keyed by DriveFlowHeaderId. Its
 * rows fill DriveFlowHeader.AttachmentLog.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowAttachmentLog : BaseEntity
    {
        public int DriveFlowHeaderId { get; set; }
        public string? Comment { get; set; }
        public string? FileName { get; set; }
        public string? DisplayName { get; set; }
        public int? MasterDocumentTypeId { get; set; }
    }
}
