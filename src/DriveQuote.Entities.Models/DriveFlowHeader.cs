/*
 * Holds one drive flow document. Its fields cover number, module and reference, description,
 * source, folder, status, waiting employee, and branch and department placement. They also cover
 * conversion state, approval and reopen flags, fault and approval details, and links to creator,
 * customer, contact, country and application. Status has no backing field: its getter and setter
 * go straight to MasterStatusId, so setting either one changes both. Steps, attachments, an
 * attachment log and conversion history are child collections whose rows each carry
 * DriveFlowHeaderId.
 */
using DriveQuote.Entities.Common;
using Entities.Models;
using PeldaTec.Entities.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowHeader : BaseEntity
    {
        public string? DocumentNo { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Description { get; set; }
        public string? Source { get; set; }
        public string? FolderName { get; set; }
        public string? ClosingRemark { get; set; }
        /// <summary>
        /// A new header holds 0 here, which matches neither FlowStatus member (Pending is 1, Close
        /// is 2).
        /// </summary>
        public int MasterStatusId { get; set; }
        public MasterStatus? MasterStatus { get; set; }

        /// <summary>The status as the flow enum: the same value as MasterStatusId, kept in its own column for queries.</summary>
        public FlowStatus Status { get => (FlowStatus)MasterStatusId; set => MasterStatusId = (int)value; }

        public int? WaitingUserId { get; set; }
        public MasterEmployee? WaitingUser { get; set; }
        public int? MasterBranchId { get; set; }
        public MasterBranch? MasterBranch { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public MasterSubDepartment? MasterSubDepartment { get; set; }
        public int? DepartmentId { get; set; }
        public MasterDepartment? Department { get; set; }
        public int? FlowConversionTypeId { get; set; }
        public FlowConversionType? flowConversionType { get; set; }
        /// <summary>
        /// IsClosed is a separate nullable flag; nothing in this class keeps it in step with
        /// MasterStatusId.
        /// </summary>
        public bool? IsClosed { get; set; }
        public bool? IsConverted { get; set; }
        public string? ConvertedModule { get; set; }
        public bool IsFlowAssigned { get; set; }
        public bool? ParallelApproval { get; set; }
        public bool? PipelineApproval { get; set; }
        public bool? Reopened { get; set; }
        public bool IsRejected { get; set; }
        public int? OEMTransferId { get; set; }
        public string? OEMTransferDocumentNo { get; set; }
        public int? MasterOrganizationId { get; set; }
        public int? MasterPartNumberId { get; set; }
        public bool? CurrenyInformed { get; set; }
        public string? DescriptionOfFault { get; set; }
        public int? MasterPriorityId { get; set; }
        public int? MasterOAFailureId { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string? SOAndPO { get; set; }
        public string? ValueStream { get; set; }
        public string? ApprovedRemarks { get; set; }

        /// <summary>
        /// Both attributes key on CreatedBy, which is inherited rather than declared here, so one
        /// id loads both a User and a MasterEmployee.
        /// </summary>
        [ForeignKey(nameof(CreatedBy))]
        public User? Created_User { get; set; }
        /// <summary>The creator as an employee: the code takes the user id as the employee id.</summary>
        [ForeignKey(nameof(CreatedBy))]
        public MasterEmployee? User { get; set; }
        /// <summary>
        /// Unlike Application, which sits beside MasterApplicationId, these four navigations have
        /// no id property declared in this class.
        /// </summary>
        public MasterEmployee? Employee { get; set; }
        public MasterCustomerContactInformation? Contact { get; set; }
        public MasterCountry? Country { get; set; }
        public MasterCustomer? Customer { get; set; }
        public int? MasterApplicationId { get; set; }
        public MasterApplication? Application { get; set; }

        /// <summary>
        /// All four collections start empty, not null, so children can be added to a new header at
        /// once. The lists of COPSHeader and DisassemblyHeader do not start this way.
        /// </summary>
        public List<DriveFlowDetail> Details { get; set; } = new();
        public List<DriveFlowAttachment> Attachments { get; set; } = new();
        public List<DriveFlowAttachmentLog> AttachmentLog { get; set; } = new();
        public ICollection<DriveFlowConversionHistory> DriveFlowConversionHistories { get; set; } = new List<DriveFlowConversionHistory>();
    }
}
