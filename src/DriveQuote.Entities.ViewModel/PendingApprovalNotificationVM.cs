namespace DriveQuote.Entities.ViewModel
{
    public class PendingApprovalNotificationVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public DateTime WaitingFromDate { get; set; }
        public double WaitingFromDays { get; set; }
        public int? WaitingEmployeePP { get; set; }
        public int? WaitingEmployeeSD { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
