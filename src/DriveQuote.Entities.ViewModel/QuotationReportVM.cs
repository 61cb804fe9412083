/*
 * Holds the criteria of a quotation report as settable properties: optional texts and dates,
 * several id lists and one flag; it has no logic of its own, so whatever reads it decides how each
 * value filters.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class QuotationReportVM
    {
        public string? QuoteNumber { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public DateTime? InquiryDate { get; set; }
        public string? InquiryNo { get; set; }
        /// <summary>
        /// Each id list starts empty rather than null, so a reader can enumerate it without a null
        /// check unless a caller assigns null.
        /// </summary>
        public List<int> BranchIds { get; set; } = new();
        public List<int> RegionIds { get; set; } = new();
        public List<int> SalesOfficeIds { get; set; } = new();
        public List<int> IndustryTypeIds { get; set; } = new();
        public List<int> CustomerIds { get; set; } = new();
        public string? CustomerType { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        public string? Status { get; set; }
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
