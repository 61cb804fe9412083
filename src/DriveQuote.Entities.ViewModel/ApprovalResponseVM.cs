namespace DriveQuote.Entities.ViewModel
{
    public class ApprovalResponseVM
    {
        public bool IsEventCompleted { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public List<ToEmployeeIdVM> ToEmployeeIdList { get; set; }
        public string? DocumentNumber { get; set; }
        public string? ToEmployee { get; set; }
        public int DocumentCreatorId { get; set; }
        public int WaitingEmployeeId { get; set; }
        public string? Message { get; set; }
        public string? CustomerName { get; set; }
        public TransactionResponseVM approvalResponseVM { get; set; }
    }

    public class ToEmployeeIdVM
    {
        public int ToEmployeeId { get; set; }
    }

    public class TransactionResponseVM
    {
        public int Id { get; set; }
    }
}
