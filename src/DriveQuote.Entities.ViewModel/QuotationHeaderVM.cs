/*
 * Shapes for quotation headers: a create input with tech data, an edit input with lines and
 * attachments, a by-id read with waiting-employee fields, a list view with status flags, a filter
 * and an approval history entry. Supporting classes describe a quotation line, an attachment, an
 * attribute name and value pair, a discount log line and a spare part request. Approval state
 * appears as paired fields suffixed PP and SD.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class CreateQuotationHeaderVM
    {
        public DateTime? QuoteDate { get; set; }
        public int MasterCustomerId { get; set; }
        public int? CustomerContactInformationId { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public decimal? TotalAmount { get; set; }
        /// <summary>
        /// Validity is an int, 0 when omitted, and the by-id read carries both it and a separate
        /// ExpiryDate.
        /// </summary>
        public int Validity { get; set; }
        public string? Remarks { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsProto { get; set; }
        /// <summary>
        /// Starts as an empty list. Each entry names its QuotationDetailId, an attribute and a
        /// value, so create input carries tech data without any detail line list.
        /// </summary>
        public List<QuotationXMLTechDataVM> QuotationXMLTechDataVMs { get; set; } = new();
    }
    public class EditQuotationHeaderVM : BaseEntityVM
    {
        public string? QuoteNumber { get; set; }
        public DateTime? QuoteDate { get; set; }
        public int MasterCustomerId { get; set; }
        public int? CustomerContactInformationId { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public decimal? TotalAmount { get; set; }
        public int Validity { get; set; }
        public string? Remarks { get; set; }
        public bool IsSelfApproved { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
        /// <summary>
        /// Starts empty, while QuotationAttachmentList below has no initializer and is null until
        /// set, so code reading the edit form must handle both.
        /// </summary>
        public List<QuotationDetailVM> QuotationDetails { get; set; } = new();
        public List<QuotationAttachmentVM> QuotationAttachmentList { get; set; }
    }
    public class ViewQuotationHeaderByIdVM : LogUpdateVM
    {
        public string? QuoteNumber { get; set; }
        public DateTime? QuoteDate { get; set; }
        public int MasterCustomerId { get; set; }
        public string? ContactName { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public decimal? TotalAmount { get; set; }
        public int Validity { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string? Remarks { get; set; }
        public bool IsSelfApproved { get; set; }
        public bool IsClosed { get; set; }
        public string? ApprovalStatusPP { get; set; }
        public string? ApprovalStatusSD { get; set; }
        public int? WaitingEmployeePP { get; set; }
        public int? WaitingEmployeeSD { get; set; }
        /// <summary>
        /// Plain int, 0 when unset, held next to the nullable WaitingEmployeePP and
        /// WaitingEmployeeSD ids.
        /// </summary>
        public int DocumentCreatorId { get; set; }
    }
    public class ViewQuotationHeaderVM : BaseEntityVM
    {
        public string? QuoteNumber { get; set; }
        /// <summary>
        /// Here QuoteDate is text, unlike the DateTime? on the create, edit and by-id shapes, so
        /// list rows carry it already formatted.
        /// </summary>
        public string? QuoteDate { get; set; }
        public int MasterCustomerId { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public decimal? TotalAmount { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
        public bool IsClosed { get; set; }
        public bool IsSelfApproved { get; set; }
        /// <summary>
        /// Status is held both as ApprovalStatus text and as the five bools below, each false by
        /// default.
        /// </summary>
        public string? ApprovalStatus { get; set; }
        public bool IsDelivered { get; set; }
        public bool IsApproved { get; set; }
        public bool IsRejected { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsPending { get; set; }
    }
    /// <summary>
    /// All fields are nullable, including MasterCustomerId, so a filter can leave any of them
    /// unset.
    /// </summary>
    public class ViewQuotationByFilterVM
    {
        public string? QuoteNumber { get; set; }
        public int? MasterCustomerId { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
    }
    public class QuotationApprovalHistoryVM
    {
        public int QuotationHeaderId { get; set; }
        /// <summary>
        /// Nested by-id read of the header, null until set, alongside its own QuotationHeaderId.
        /// </summary>
        public ViewQuotationHeaderByIdVM QuotationHeader { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalEventValuePP { get; set; }
        public string? Remarks { get; set; }
        public string? CustomerName { get; set; }
    }
    public class QuotationDetailVM
    {
        /// <summary>
        /// Nullable Id, unlike most shapes here, so a line can be sent without one.
        /// </summary>
        public int? Id { get; set; }
        public int? ItemId { get; set; }
        public string? ItemDescription { get; set; }
        public string? ProductType { get; set; }
        public string? SeedingOrderTypeValue { get; set; }
        /// <summary>
        /// Each numeric field is nullable, so a missing Price or Quantity stays null rather than 0.
        /// </summary>
        public decimal? Price { get; set; }
        public int? Quantity { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? ApprovedPercentage { get; set; }
        public string? CustMaterialReference { get; set; }
        public decimal? LPEuro { get; set; }
        public decimal? TotalLineAmount { get; set; }
        public string? HSNCode { get; set; }
        public string? UOM { get; set; }
        public decimal? GST { get; set; }
        /// <summary>
        /// Tech data as one string per line, whereas create input sends it as
        /// QuotationXMLTechDataVM entries.
        /// </summary>
        public string? XMLTechData { get; set; }
    }
    public class QuotationAttachmentVM
    {
        public int? Id { get; set; }
        public string? FileName { get; set; }
        public string? FilePath { get; set; }
        public string? SeedingValidityTypeValue { get; set; }
        public string? SystemName { get; set; }
        public int? MasterSubAttachmentTypeId { get; set; }
    }
    public class QuotationXMLTechDataVM
    {
        public int QuotationDetailId { get; set; }
        public string? AttributeName { get; set; }
        public string? AttributeValue { get; set; }
    }
    /// <summary>
    /// Discount log line on BaseEntityVM with a subset of the QuotationDetailVM fields: item, order
    /// type, price, quantity, discount and line total.
    /// </summary>
    public class QuotationApprovedDiscountLogDetailsVM : BaseEntityVM
    {
        public int? ItemId { get; set; }
        public string? ItemDescription { get; set; }
        public string? SeedingOrderTypeValue { get; set; }
        public decimal? Price { get; set; }
        public int? Quantity { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? TotalLineAmount { get; set; }
    }
    public class QuotationSparePartRequestVM
    {
        public string? PartNumber { get; set; }
        /// <summary>
        /// These two names are lowercase, unlike PartNumber, and are used as written.
        /// </summary>
        public int? groupID { get; set; }
        public int? quantity { get; set; }
    }
}
