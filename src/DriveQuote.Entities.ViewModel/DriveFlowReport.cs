/*
 * Carries the filter criteria for a flow report: optional text, date and status filters, and id
 * lists that start empty.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DriveFlowReport
    {
        public string? DocumentNo { get; set; }
        public string? Subject { get; set; }
        public string? OrderNumber { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int? MasterStatusId { get; set; }
        public List<int> BranchIds { get; set; } = new();
        public List<int> DepartmentIds { get; set; } = new();
        public List<int> SubDepartmentIds { get; set; } = new();
        public List<int> OAFailureTypeIds { get; set; } = new();
        public List<int> PriorityIds { get; set; } = new();
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        /// <summary>
        /// Unlike the other id lists, RegionIds is nullable and has no initialiser, so it can be
        /// null while the others start empty.
        /// </summary>
        public List<int>? RegionIds { get; set; }
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
