using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterEmployee : BaseEntity
    {
        public int MasterDesignationId { get; set; }
        public bool IsCOPSOutOfOffice { get; set; }
        public int? OutOfOfficeUserId { get; set; }
        public int? UserId { get; set; }
        public int MasterDepartmentId { get; set; }
        public string? Name { get; set; }
        public int? QuotationApprovalUserId { get; set; }
        public string? SalesRoleType { get; set; }
    }
}
