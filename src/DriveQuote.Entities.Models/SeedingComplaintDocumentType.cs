/*
 * Seed lookup holding one complaint document type value as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingComplaintDocumentType : BaseEntity
    {
        public string? Value { get; set; }
    }
}
