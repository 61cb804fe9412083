/*
 * Lookup entity holding one complaint document type name.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterComplaintDocumentType : BaseEntity
    {
        public string? Name { get; set; }
    }
}
