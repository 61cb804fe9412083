/*
 * Employee record with designation and department keys, out-of-office flags and delegate user
 * keys, branch load limits, and approval routing keys.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterEmployee : BaseEntity
    {
        public string? Name { get; set; }
        public int? UserId { get; set; }
        public int MasterDesignationId { get; set; }
        /// <summary>
        /// Two separate out-of-office flags share the single nullable OutOfOfficeUserId below.
        /// </summary>
        public bool IsCOPSOutOfOffice { get; set; }
        public bool IsSignatureOutOfOffice { get; set; }
        public int? OutOfOfficeUserId { get; set; }
        public int MasterDepartmentId { get; set; }
        public int? COPSNextUserId { get; set; }
        public bool IsCOPSMainUser { get; set; }
        /// <summary>
        /// Integer load caps for the employee's own branch and for other branches, with a priority
        /// for other branches.
        /// </summary>
        public int MaxLoadOwnBranch { get; set; }
        public int MaxLoadOtherBranch { get; set; }
        public int PriorityOtherBranch { get; set; }
        /// <summary>The key under the name CopsService reads (not a column).</summary>
        public int ID => Id;
        /// <summary>
        /// Self-referencing navigation to another employee record.
        /// </summary>
        public MasterEmployee? Employee { get; set; }
        public string? Email { get; set; }
        public string? CustomText1 { get; set; }
        public int? DisassemblyApprovalUserId { get; set; }
        public Role? UserRole { get; set; }
        public int? QuotationApprovalUserId { get; set; }
        public string? SalesRoleType { get; set; }
    }
}
