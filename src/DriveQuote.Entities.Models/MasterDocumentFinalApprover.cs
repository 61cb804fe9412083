/*
 * Maps a document type string to its final approver, also stored as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDocumentFinalApprover : BaseEntity
    {
        public string? DocumentType { get; set; }
        public string? FinalApprover { get; set; }
    }
}
