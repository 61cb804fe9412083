/*
 * Carries the filter criteria for a working report; every filter is optional and uses a single
 * nullable id instead of the id lists found on the other report filters.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class DriveFlowWorkingReport
    {
        public string? DocumentNo { get; set; }
        public string? OrderNumber { get; set; }
        public string? Subject { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int? DepartmentId { get; set; }
        public int? SubDepartmentId { get; set; }
        public int? BranchId { get; set; }
    }
}
