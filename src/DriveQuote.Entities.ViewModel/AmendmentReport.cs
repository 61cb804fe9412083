/*
 * Filter set for an amendment report: document and OA numbers, a date range, id lists, a chart
 * flag, and report key and grouping text.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class AmendmentReport
    {
        public string? DocumentNo { get; set; }
        public string? OANo { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        /// <summary>
        /// These id lists start empty, while RegionIds below is nullable and starts null.
        /// </summary>
        public List<int> CustomerIds { get; set; } = new();
        public List<int> BranchIds { get; set; } = new();
        public List<int> SalesOfficeIds { get; set; } = new();
        public List<int> BackTypeIds { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int>? RegionIds { get; set; }
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
