/*
 * One file of a drive flow header, keyed by DriveFlowHeaderId, with names, a Path and a separate
 * DocumentPath, type ids and a validity string. IsTemplate is a plain flag; nothing here ties it
 * to the optional MasterTemplateId.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowAttachment : BaseEntity
    {
        public int DriveFlowHeaderId { get; set; }
        public string? FileName { get; set; }
        public string? DisplayName { get; set; }
        public string? Path { get; set; }
        public int? MasterDocumentTypeId { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public bool IsTemplate { get; set; }
        public string? DocumentPath { get; set; }
        public int? MasterTemplateId { get; set; }
        public MasterTemplate? MasterTemplate { get; set; }
    }
}
