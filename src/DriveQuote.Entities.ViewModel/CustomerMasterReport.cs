/*
 * Holds customer report criteria with no logic: optional text and date bounds, five id lists and a
 * status string list that all start empty, plus chart and report-key settings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class CustomerMasterReport
    {
        public string? CustomerName { get; set; }
        public string? SapNo { get; set; }
        public string? MasterType { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<int> PlantIds { get; set; } = new();
        public List<int> BranchIds { get; set; } = new();
        public List<int> SalesOfficeIds { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        /// <summary>
        /// RegionIds alone is nullable with no initializer, so it stays null until set.
        /// </summary>
        public List<int>? RegionIds { get; set; }
        public List<string> Status { get; set; } = new();
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
