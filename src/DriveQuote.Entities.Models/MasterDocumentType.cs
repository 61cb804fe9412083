/*
 * Lookup entity holding one document type name as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDocumentType : BaseEntity
    {
        public string? Type { get; set; }
    }
}
