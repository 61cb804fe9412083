using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSubAttachmentType : BaseEntity
    {
        public string? Type { get; set; }
        public int? MasterAttachmentTypeId { get; set; }
        public MasterAttachmentType? MasterAttachmentType { get; set; }
    }
}
