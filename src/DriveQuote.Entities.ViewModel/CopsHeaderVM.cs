/*
 * Defines the request and response shapes for COPS headers: create and edit inputs, list and by-id
 * views, history rows, order numbers, attachments, transfer and accept requests, and a filter.
 * ViewCopsHeaderByIdVM extends ViewCopsHeaderVM, so the by-id view holds every list-view field
 * plus attachments and order numbers. Lists on the views and on the transfer request start empty,
 * while those on EditCopsHeaderVM are nullable and start null.
 */
using Entities.ViewModel;

namespace DriveQuote.Entities.ViewModel
{
    /// <summary>
    /// FlowCreatorId is a plain int, so an omitted value arrives as zero; the master ids beside it
    /// are nullable and stay null when omitted.
    /// </summary>
    public class CreateCopsHeaderVM
    {
        public int FlowCreatorId { get; set; }
        public int? MasterPriorityId { get; set; }
        public string? Subject { get; set; }
        public string? Configuration { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public string? AssetCodeSerialNumber { get; set; }
        /// <summary>
        /// MessageId and CreatedFromEmailService are set on create and shown on the views, but
        /// EditCopsHeaderVM has neither, so an edit cannot change them through that type.
        /// </summary>
        public string? MessageId { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public int? MasterAssetCategoryId { get; set; }
        public int? MasterAssetDetailId { get; set; }
        public int? MasterMainCategoryId { get; set; }
        public int? MasterSubCategoryId { get; set; }
        public int? MasterModelVersionId { get; set; }
        public string? ModuleName { get; set; }
        public int? ConvertedId { get; set; }
    }
    /// <summary>
    /// Unlike the create input, this type has no FlowCreatorId, MessageId or ModuleName fields.
    /// </summary>
    public class EditCopsHeaderVM : BaseEntityVM
    {
        public int? MasterPriorityId { get; set; }
        public string? Subject { get; set; }
        public string? Configuration { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public string? AssetCodeSerialNumber { get; set; }
        public int? MasterAssetCategoryId { get; set; }
        public int? MasterAssetDetailId { get; set; }
        public int? MasterMainCategoryId { get; set; }
        public int? MasterSubCategoryId { get; set; }
        public int? MasterModelVersionId { get; set; }
        /// <summary>
        /// Both lists are nullable with no initializer, so a request that omits them gives null,
        /// not an empty list.
        /// </summary>
        public List<COPSOrderNumberVM>? OrderNumberList { get; set; }
        public List<COPSAttachmentVM>? COPSAttachmentList { get; set; }
    }
    public class ViewCopsHeaderVM : LogUpdateVM
    {
        public string? DocumentNo { get; set; }
        public string? Priority { get; set; }
        public string? Configuration { get; set; }
        public string? Subject { get; set; }
        public int FlowCreatorId { get; set; }
        public bool IsFlowAssigned { get; set; }
        public int? MasterAssetCategoryId { get; set; }
        public int? MasterAssetDetailId { get; set; }
        public string? City { get; set; }
        public int? MasterMainCategoryId { get; set; }
        public int? MasterSubCategoryId { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public int WaitingUserId { get; set; }
        public int? MasterModelVersionId { get; set; }
        public string? ModuleConversion { get; set; }
        public List<CopsHistoryVM> History { get; set; } = new();
        public string? AssetCodeSerialNumber { get; set; }
        public bool CreatedFromEmailService { get; set; }
        public string? EmailServiceSubject { get; set; }
        /// <summary>
        /// These are nullable booleans, so null is a third state besides true and false.
        /// </summary>
        public bool? IsInbox { get; set; }
        public bool? IsOutbox { get; set; }
    }
    public class ViewCopsHeaderByIdVM : ViewCopsHeaderVM
    {
        public string? MessageId { get; set; }
        public List<ViewAttachmentVM> Attachments { get; set; } = new();
        public List<COPSOrderNumberVM> OrderNumberList { get; set; } = new();
        public bool IsClosedCops { get; set; }
        public string? WaitingEmployee { get; set; }
        /// <summary>
        /// Order numbers appear twice here, as full COPSOrderNumberVM rows and as plain strings;
        /// both lists start empty.
        /// </summary>
        public List<string> CopsOrderNumbers { get; set; } = new();
    }
    public class CopsHistoryVM : LogUpdateVM
    {
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public string? Remarks { get; set; }
    }
    public class COPSOrderNumberVM : BaseEntityVM
    {
        public string? OrderNumber { get; set; }
        /// <summary>
        /// IsFlowAssigned is nullable here, whereas ViewCopsHeaderVM declares it as a plain bool.
        /// </summary>
        public bool? IsFlowAssigned { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CopsCreatedDate { get; set; }
    }
    public class COPSAttachmentVM
    {
        public int? Id { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public DateTime? Date { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }
    /// <summary>
    /// Moves many headers to one user: TransferToUserId is the single target, and each header id is
    /// wrapped in its own CopsHeaderIdVM. The list starts empty.
    /// </summary>
    public class TransferCopsVM
    {
        public int TransferToUserId { get; set; }
        public List<CopsHeaderIdVM> copsHeaderIdVMs { get; set; } = new();
    }
    public class CopsHeaderIdVM
    {
        public int CopsHeaderId { get; set; }
    }
    public class AcceptrCopsVM
    {
        public int CopsHeaderId { get; set; }
    }
    /// <summary>
    /// The dates are DateTime? here, so an unset bound is null.
    /// </summary>
    public class ViewCOPSByFilterVM
    {
        public string? DocumentNo { get; set; }
        public string? SeedingCopsStatusValue { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }
}
