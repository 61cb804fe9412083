namespace DriveQuote.Entities.ViewModel
{
    public class PendingApprovalNotificationVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public string? WaitingEmployee { get; set; }
        public string? WaitingEmployeeEmail { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public DateTime WaitingFromDate { get; set; }
        public double WaitingFromDays { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
