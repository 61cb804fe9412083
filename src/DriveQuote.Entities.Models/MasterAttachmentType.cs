/*
 * Lookup entity naming one attachment type as text.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterAttachmentType : BaseEntity
    {
        public string? Type { get; set; }
    }
}
