/*
 * Dashboard filter with an optional date range and nullable employee and branch id lists.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class COPSDashboard
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<int>? MasterEmployeeIds { get; set; }
        public List<int>? MasterBranchIds { get; set; }
    }
}
