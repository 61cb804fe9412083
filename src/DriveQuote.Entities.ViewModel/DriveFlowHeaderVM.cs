/*
 * Defines the data shapes for a flow header at each stage: a base header, a create shape that adds
 * the target user and extra request fields, an edit shape, a per-step detail, an attachment and a
 * read-only view. The header, edit and view shapes each hold a Details list of DriveFlowDetailVM
 * that starts empty, so it is never null unless reassigned. DriveFlowHeaderVM derives from
 * LogUpdateVM and the edit shape from BaseEntityVM, so the two share no members beyond those each
 * declares. Attachments point back to their header through DriveFlowHeaderId.
 */
using DriveQuote.Entities.Common;

namespace DriveQuote.Entities.ViewModel
{
    public class DriveFlowHeaderVM : LogUpdateVM
    {
        public string? DocumentNo { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Non-nullable, so a header built without it carries status id 0, while the optional ids
        /// below stay null.
        /// </summary>
        public int MasterStatusId { get; set; }
        public int? WaitingUserId { get; set; }
        public int? MasterBranchId { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public int? MasterApplicationId { get; set; }
        public List<DriveFlowDetailVM> Details { get; set; } = new();
    }

    public class CreateDriveFlowHeaderVM : DriveFlowHeaderVM
    {
        /// <summary>
        /// ToUserId is a plain int here but int? on the edit shape, so a create request that omits
        /// it carries 0 rather than null.
        /// </summary>
        public int ToUserId { get; set; }
        public int? Priority { get; set; }
        public string? Comment { get; set; }
        public int? OEMTransferId { get; set; }
        public string? OEMTransferDocumentNo { get; set; }
        public int? MasterOrganizationId { get; set; }
        public int? MasterPartNumberId { get; set; }
        public bool? CurrenyInformed { get; set; }
        public string? DescriptionOfFault { get; set; }
        public int? MasterPriorityId { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string? SOandPO { get; set; }
        public string? ValueStream { get; set; }
        public string? ApprovedRemarks { get; set; }
    }

    /// <summary>
    /// Does not inherit DriveFlowHeaderVM, so a field added to the header shape must be added here
    /// as well for edits to carry it.
    /// </summary>
    public class EditDriveFlowHeaderVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public int MasterStatusId { get; set; }
        public string? Source { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? FlowConversionTypeId { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Description { get; set; }
        public int? MasterBranchId { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public int? MasterApplicationId { get; set; }
        public int? ToUserId { get; set; }
        public int? Priority { get; set; }
        public string? Comment { get; set; }
        public bool? ParallelApproval { get; set; }
        public bool? PipelineApproval { get; set; }
        public bool? Reopened { get; set; }
        /// <summary>
        /// Unlike ParallelApproval, PipelineApproval and Reopened, IsRejected is not nullable and
        /// defaults to false.
        /// </summary>
        public bool IsRejected { get; set; }
        public List<DriveFlowDetailVM> Details { get; set; } = new();
        /// <summary>
        /// Unlike Details, this list is nullable and has no initialiser, so code reading it must
        /// handle null.
        /// </summary>
        public List<DriveFlowAttachmentVM>? DriveFlowAttachmentList { get; set; }
    }

    public class DriveFlowDetailVM
    {
        public int Id { get; set; }
        /// <summary>
        /// ToEmployeeId is a plain int and reads 0 when unset, while FromEmployeeId may be null.
        /// </summary>
        public int ToEmployeeId { get; set; }
        public int? FromEmployeeId { get; set; }
        public int? WaitingUserId { get; set; }
        public int? MasterPriorityId { get; set; }
        public string? Comment { get; set; }
        public string? Description { get; set; }
        public int? ToUserDepartmentId { get; set; }
        public int? ToUserSubDepartmentId { get; set; }
        public int? ToUserBranchId { get; set; }
        /// <summary>
        /// Nullable, so a detail can exist without an ApprovalEvent.
        /// </summary>
        public ApprovalEvent? ApprovalEvent { get; set; }
    }

    public class DriveFlowAttachmentVM
    {
        /// <summary>
        /// Id may be null, while DriveFlowHeaderId is a plain int that reads 0 when unset.
        /// </summary>
        public int? Id { get; set; }
        public int DriveFlowHeaderId { get; set; }
        public string? FileName { get; set; }
        public string? DisplayName { get; set; }
        public string? Path { get; set; }
        public int? MasterDocumentTypeId { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }

    public class ViewDriveFlowHeaderByIdVM
    {
        public int Id { get; set; }
        public string? DocumentNo { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Description { get; set; }
        public string? SourceName { get; set; }
        public string? MasterStatusName { get; set; }
        public string? MasterBranchName { get; set; }
        public int? MasterSubDepartmentId { get; set; }
        public string? MasterSubDepartmentName { get; set; }
        public int? MasterDepartmentId { get; set; }
        public string? MasterDepartmentName { get; set; }
        public int? WaitingUserId { get; set; }
        public string? WaitingUserName { get; set; }
        public string? CreatedUserName { get; set; }
        public int ModuleId { get; set; }
        public int? FlowConversionTypeId { get; set; }
        public string? BtnName { get; set; }
        public bool? IsClosed { get; set; }
        public bool? IsConverted { get; set; }
        public string? ConvertedModule { get; set; }
        /// <summary>
        /// IsFlowAssigned and IsInbox are plain bools that default to false, while IsClosed and
        /// IsConverted may be null.
        /// </summary>
        public bool IsFlowAssigned { get; set; }
        public bool IsInbox { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? EditingBy { get; set; }
        public List<DriveFlowDetailVM> Details { get; set; } = new();
        /// <summary>
        /// Typed as ICollection but initialised to an empty List, so callers can add to it but
        /// cannot use list-only members through this property.
        /// </summary>
        public ICollection<DriveFlowAttachmentVM> Attachments { get; set; } = new List<DriveFlowAttachmentVM>();
    }
}
