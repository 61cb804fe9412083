/*
 * Holds COPS report criteria as plain settable properties with no logic: optional text and date
 * bounds, three integer id lists, and chart and report-key settings. Each list is created empty,
 * so reading or adding to it needs no null check.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class COPSReport
    {
        public string? DocumentNo { get; set; }
        public string? CopsStatusValue { get; set; }
        public string? OrderNumber { get; set; }
        public string? Subject { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<int> MasterPriorityIds { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
