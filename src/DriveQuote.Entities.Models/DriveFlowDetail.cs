/*
 * Holds one step of a drive flow: the from and to employees with each side's department,
 * sub-department and branch ids, plus priority, status, part number, comment, description, scope,
 * approval event and flags, and a document time. ForeignKey attributes tie Priority, FromUser and
 * ToUser to their ids. Only the from side has department and branch navigations; the to side keeps
 * bare ids. Rows fill DriveFlowHeader.Details through the nullable DriveFlowHeaderId.
 */
using DriveQuote.Entities.Common;
using Entities.Models;
using PeldaTec.Entities.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowDetail : BaseEntity
    {
        public int? DriveFlowHeaderId { get; set; }
        public int? MasterPriorityId { get; set; }
        [ForeignKey(nameof(MasterPriorityId))]
        public MasterPriority? Priority { get; set; }
        public int? MasterStatusId { get; set; }
        public int? MasterPartNumberId { get; set; }
        public string? Comment { get; set; }
        public string? Description { get; set; }
        public string? Scope { get; set; }
        public int? FromEmployeeId { get; set; }
        [ForeignKey(nameof(FromEmployeeId))]
        public MasterEmployee? FromUser { get; set; }
        public int? ToEmployeeId { get; set; }
        [ForeignKey(nameof(ToEmployeeId))]
        public MasterEmployee? ToUser { get; set; }
        public int? FromUserDepartmentId { get; set; }
        public MasterDepartment? FromUserDepartment { get; set; }
        public int? FromUserSubDepartmentId { get; set; }
        public MasterSubDepartment? FromUserSubDepartment { get; set; }
        public int? FromUserBranchId { get; set; }
        public MasterBranch? FromUserBranch { get; set; }
        public int? ToUserDepartmentId { get; set; }
        public int? ToUserSubDepartmentId { get; set; }
        public int? ToUserBranchId { get; set; }
        /// <summary>
        /// Starts as false on a new object, but its type still allows it to be set to null.
        /// </summary>
        public bool? IsClosed { get; set; } = false;
        public ApprovalEvent? ApprovalEvent { get; set; }
        /// <summary>
        /// A nullable bool, not the ApprovalStatus enum of DriveQuote.Entities.Common, even though
        /// the names match.
        /// </summary>
        public bool? ApprovalStatus { get; set; }
        public bool? ParallelApproval { get; set; }
        public bool? PipelineApproval { get; set; }
        public DateTime? DocDatetime { get; set; }
    }
}
