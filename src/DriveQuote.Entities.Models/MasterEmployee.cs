using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterEmployee : BaseEntity
    {
        public int? UserId { get; set; }
        public int MasterDepartmentId { get; set; }
    }
}
