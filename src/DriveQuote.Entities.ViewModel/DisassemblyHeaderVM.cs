/*
 * Defines the disassembly header shapes: a create input with a details list, an edit input built
 * on it, attachment shapes, two views, history and approval rows, and a filter. The edit input
 * inherits every create field, so a field added to the create input reaches edits too.
 * ViewDisassemblyHeaderVM holds its dates as strings, while the inputs and
 * ViewDisassemblyHeaderByIdVM use DateTime?. Entity types from DriveQuote.Entities.Models appear
 * directly in both views.
 */
using DriveQuote.Entities.Models;

namespace DriveQuote.Entities.ViewModel
{
    /// <summary>
    /// Has no base class and no id. Its Details list is nullable with no initializer, so it is null
    /// when omitted.
    /// </summary>
    public class CreateDisassemblyHeaderVM
    {
        public string? SeedingDisassemblyCategoryValue { get; set; }
        public string? SeedingOrderTypeValue { get; set; }
        public int? MasterBusinessSegmentId { get; set; }
        public int? MasterCustomerId { get; set; }
        public int? MasterOrderCompanyId { get; set; }
        public int? MasterTransportationModeId { get; set; }
        public int? MasterTypeId { get; set; }
        public int? MasterReasonOfRejectionTypeId { get; set; }
        /// <summary>
        /// Cost fields are nullable decimals, so an absent cost is null rather than zero.
        /// </summary>
        public decimal? TotalCost { get; set; }
        public decimal? TotalFreightCost { get; set; }
        /// <summary>
        /// AwbAvailable is a plain bool and defaults to false when omitted.
        /// </summary>
        public bool AwbAvailable { get; set; }
        public string? CustomText1 { get; set; }
        public string? CustomText2 { get; set; }
        public decimal? CustomNumber1 { get; set; }
        public decimal? CustomNumber2 { get; set; }
        public string? Humidity { get; set; }
        public string? Temp { get; set; }
        public string? TempUnitValue { get; set; }
        /// <summary>
        /// The OldSpq date, number and price go together; the date is DateTime? here but a string
        /// in ViewDisassemblyHeaderVM.
        /// </summary>
        public DateTime? OldSpqDate { get; set; }
        public string? OldSpqNo { get; set; }
        public decimal? OldSpqPrice { get; set; }
        public DateTime? RemainingStockDate { get; set; }
        public DateTime? SegragationDate { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingShipmentModeValue { get; set; }
        public string? ShippingIncomeTerm { get; set; }
        public List<DisassemblyDetailVM>? Details { get; set; }
    }
    /// <summary>
    /// Adds a non-nullable Id, an IsActive flag and an attachment list to every create field,
    /// including Details; the Id arrives as zero if omitted.
    /// </summary>
    public class EditDisassemblyHeaderVM : CreateDisassemblyHeaderVM
    {
        public int Id { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Attachments are referenced through DisassemblyAttachmentModelVM, which has an id and
        /// type values but no file name, path or date.
        /// </summary>
        public List<DisassemblyAttachmentModelVM>? DisassemblyAttachmentList { get; set; }
    }
    public class DisassemblyDetailVM
    {
        /// <summary>
        /// Holds only a nullable Id.
        /// </summary>
        public int? Id { get; set; }
    }
    /// <summary>
    /// Carries file name, path, date and type values but no id, the reverse of
    /// DisassemblyAttachmentModelVM.
    /// </summary>
    public class DisassemblyAttachmentVM
    {
        public bool IsActive { get; set; }
        public DateTime? Date { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }
    public class DisassemblyAttachmentModelVM
    {
        public int? Id { get; set; }
        public string? SystemName { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }
    /// <summary>
    /// Listing view on BaseEntityVM. Ids sit beside their display names, and dates, including
    /// CreatedDate and ModifiedDate, are strings, so whatever fills it decides their format.
    /// </summary>
    public class ViewDisassemblyHeaderVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public int? DocumentCreatorId { get; set; }
        /// <summary>
        /// DocumentCreator is a MasterEmployee entity, carried alongside DocumentCreatorId.
        /// </summary>
        public MasterEmployee? DocumentCreator { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? WaitingEmployeeName { get; set; }
        public bool IsSelfApproved { get; set; }
        /// <summary>
        /// Both the seeding status value and a separate ApprovalStatus string are held.
        /// </summary>
        public string? SeedingApprovalStatusValue { get; set; }
        public string? ApprovalStatus { get; set; }
        public string? SeedingDisassemblyCategoryValue { get; set; }
        public int? MasterBusinessSegmentId { get; set; }
        public string? MasterBusinessSegmentName { get; set; }
        public int? MasterCustomerId { get; set; }
        public string? MasterCustomerName { get; set; }
        public int? MasterOrderCompanyId { get; set; }
        public string? MasterOrderCompanyName { get; set; }
        public string? OrderToCompanyName { get; set; }
        public int? MasterTransportationModeId { get; set; }
        public string? MasterTransportationModeName { get; set; }
        public int? MasterTypeId { get; set; }
        public string? MasterTypeName { get; set; }
        public int? MasterReasonOfRejectionTypeId { get; set; }
        public string? OANo { get; set; }
        public bool IsFlowAssigned { get; set; }
        public decimal? TotalCost { get; set; }
        public decimal? TotalFreightCost { get; set; }
        public string? ClosingRemark { get; set; }
        public bool AwbAvailable { get; set; }
        public string? CustomText1 { get; set; }
        public string? CustomText2 { get; set; }
        public decimal? CustomNumber1 { get; set; }
        public decimal? CustomNumber2 { get; set; }
        public string? Humidity { get; set; }
        public string? Temp { get; set; }
        public string? TempUnitValue { get; set; }
        public string? OldSpqDate { get; set; }
        public string? OldSpqNo { get; set; }
        public decimal? OldSpqPrice { get; set; }
        public string? RemainingStockDate { get; set; }
        public string? SegragationDate { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingShipmentModeValue { get; set; }
        public string? ShippingIncomeTerm { get; set; }
        public int? CreatedBy { get; set; }
        public string? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public string? ModifiedDate { get; set; }
        /// <summary>
        /// EditingBy appears only on this view among the types here.
        /// </summary>
        public int? EditingBy { get; set; }
    }
    /// <summary>
    /// By-id view on LogUpdateVM. It embeds MasterBusinessSegment and MasterOrderCompany entities
    /// rather than their names, and keeps dates as DateTime?, like the inputs.
    /// </summary>
    public class ViewDisassemblyHeaderByIdVM : LogUpdateVM
    {
        public string? DocumentNo { get; set; }
        public int? DocumentCreatorId { get; set; }
        public MasterEmployee? DocumentCreator { get; set; }
        public string? DocumentCreatorName { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? WaitingEmployeeName { get; set; }
        /// <summary>
        /// WaitingEmployee is a bool, separate from the WaitingEmployeeId and WaitingEmployeeName
        /// fields beside it.
        /// </summary>
        public bool WaitingEmployee { get; set; }
        public bool IsSelfApproved { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public string? ApprovalStatus { get; set; }
        public string? SeedingDisassemblyCategoryValue { get; set; }
        public int? MasterBusinessSegmentId { get; set; }
        public MasterBusinessSegment? MasterBusinessSegment { get; set; }
        public int? MasterCustomerId { get; set; }
        public string? MasterCustomerName { get; set; }
        public int? MasterOrderCompanyId { get; set; }
        public MasterOrderCompany? MasterOrderCompany { get; set; }
        public string? OrderToCompanyName { get; set; }
        public int? MasterTransportationModeId { get; set; }
        public string? MasterTransportationModeName { get; set; }
        public int? MasterTypeId { get; set; }
        public string? MasterTypeName { get; set; }
        public int? MasterReasonOfRejectionTypeId { get; set; }
        public string? MasterReasonOfRejectionTypeName { get; set; }
        public string? OANo { get; set; }
        public bool IsFlowAssigned { get; set; }
        public decimal? TotalCost { get; set; }
        public decimal? TotalFreightCost { get; set; }
        public string? ClosingRemark { get; set; }
        public bool AwbAvailable { get; set; }
        public string? CustomText1 { get; set; }
        public string? CustomText2 { get; set; }
        public decimal? CustomNumber1 { get; set; }
        public decimal? CustomNumber2 { get; set; }
        public string? Humidity { get; set; }
        public string? Temp { get; set; }
        public string? TempUnitValue { get; set; }
        public DateTime? OldSpqDate { get; set; }
        public string? OldSpqNo { get; set; }
        public decimal? OldSpqPrice { get; set; }
        public DateTime? RemainingStockDate { get; set; }
        public DateTime? SegragationDate { get; set; }
        public string? Remarks { get; set; }
        public string? SeedingShipmentModeValue { get; set; }
        public string? ShippingIncomeTerm { get; set; }
        /// <summary>
        /// ApproverHistory starts as an empty list. Inbox and Outbox are nullable booleans, so null
        /// is a third state.
        /// </summary>
        public List<DisassemblyHistoryVM> ApproverHistory { get; set; } = new();
        public bool? Inbox { get; set; }
        public bool? Outbox { get; set; }
    }
    /// <summary>
    /// One history entry: FromEmployeeId and ToEmployeeId are plain ints, ToCompanyId is nullable,
    /// and each employee id has a name beside it.
    /// </summary>
    public class DisassemblyHistoryVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public int FromEmployeeId { get; set; }
        public string? FromEmployeeName { get; set; }
        public int ToEmployeeId { get; set; }
        public string? ToEmployeeName { get; set; }
        public int? ToCompanyId { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public string? Remarks { get; set; }
    }
    /// <summary>
    /// Carries one non-nullable header id, an approval event value and remarks, plus CustomerName
    /// and OANo; it has no base class.
    /// </summary>
    public class DisassemblyApprovalHistoryVM
    {
        public int DisassemblyHeaderId { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? Remarks { get; set; }
        public string? CustomerName { get; set; }
        public string? OANo { get; set; }
    }
    /// <summary>
    /// All filter values are strings, including FromDate and ToDate, so parsing them and reading
    /// DateFilterType are left to whatever consumes it.
    /// </summary>
    public class ViewDisassemblyByFilterVM
    {
        public string? DocumentNo { get; set; }
        public string? Search { get; set; }
        public string? DateFilterType { get; set; }
        public string? FromDate { get; set; }
        public string? ToDate { get; set; }
    }
}
