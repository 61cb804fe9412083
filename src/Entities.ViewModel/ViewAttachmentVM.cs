/*
 * Describes one attachment row for display: file and document names and paths, attachment and
 * sub-attachment type ids with their names, and a date held as text.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class ViewAttachmentVM
    {
        public int Id { get; set; }
        public string? Date { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
        public int? MasterAttachmentTypeId { get; set; }
        public string? AttachmentType { get; set; }
        public string? SubAttachmentType { get; set; }
        public string? Path { get; set; }
        public string? DocumentName { get; set; }
        public string? DocumentPath { get; set; }
        /// <summary>
        /// Log is nested rather than inherited, and it may be null.
        /// </summary>
        public LogUpdateVM? Log { get; set; }
    }
}
