/*
 * Carries the filter criteria for a report: optional document number, date bounds and category
 * value, plus lists of ids and values to match.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DisassemblyReport
    {
        public string? DocumentNo { get; set; }
        public string? OANo { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string? SeedingDisassemblyCategoryValue { get; set; }
        /// <summary>
        /// These lists start empty rather than null, so code reading them can enumerate them
        /// without a null check unless a caller assigns null.
        /// </summary>
        public List<int> CustomerIds { get; set; } = new();
        public List<int> RejectionIds { get; set; } = new();
        public List<int> CostDebitIds { get; set; } = new();
        public List<string> SeedingOrderTypeValue { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
