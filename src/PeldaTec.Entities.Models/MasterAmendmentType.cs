/*
 * Stores an amendment type's short name, its type text and an attachment-verify flag.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterAmendmentType : BaseEntity
    {
        public bool IsAttachmentVerify { get; set; }
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
}
