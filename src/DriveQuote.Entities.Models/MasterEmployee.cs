using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterEmployee : BaseEntity
    {
        public string? Name { get; set; }
        public int? UserId { get; set; }
        public int MasterDesignationId { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        public bool IsSignatureOutOfOffice { get; set; }
        public int? OutOfOfficeUserId { get; set; }
    }
}
