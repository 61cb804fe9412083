/*
 * Holds complaint report criteria with no logic of its own. ComplaintTypeId and both dates are
 * nullable, so an unset one is null rather than zero or DateTime.MinValue. The four id lists start
 * empty rather than null.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class ComplaintMasterReport
    {
        public int? ComplaintTypeId { get; set; }
        public string? ComplaintNo { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string? SoNo { get; set; }
        public string? Status { get; set; }
        public List<int> PlantIds { get; set; } = new();
        public List<int> BranchIds { get; set; } = new();
        public string? CustomerName { get; set; }
        public List<int> CreatedByIds { get; set; } = new();
        public List<int> PendingUserIds { get; set; } = new();
        public string? ComplaintAcceptedStatusValue { get; set; }
        public bool IsViewChart { get; set; }
        public string? Reportkey { get; set; }
        public string? ReportBy { get; set; }
    }
}
