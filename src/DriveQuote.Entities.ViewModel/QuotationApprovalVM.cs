/*
 * Carries a quotation for approval lists with dates, customer, and PP and SD status values. The
 * by-id form inherits all of it and adds remarks and a list of line totals.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class QuotationApprovalVM
    {
        public int Id { get; set; }
        public string? QuotationTypeValue { get; set; }
        public DateTime? QuoteDate { get; set; }
        public string? CreatedBy { get; set; }
        public DateTime? QuoteExpiryDate { get; set; }
        public string? NatureOfProjectValue { get; set; }
        public bool ProposedRatesApproved { get; set; }
        public string? CustomerName { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
    }
    public class QuotationApprovalByIdVM : QuotationApprovalVM
    {
        public string? SeedingCustomerCategoryCode { get; set; }
        public string? Remarks { get; set; }
        public string? RejectionRemarks { get; set; }
        /// <summary>
        /// No initializer, so this list is null until set, and each entry holds one nullable
        /// TotalLineAmount.
        /// </summary>
        public List<ApprovalQuotationDetailVM> GrandTotalList { get; set; }
    }
    public class ApprovalQuotationDetailVM
    {
        public decimal? TotalLineAmount { get; set; }
    }
}
