namespace DriveQuote.Entities.ViewModel
{
    public class ApprovalResponseVM
    {
        public bool IsEventCompleted { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? DocumentNumber { get; set; }
        public int? DocumentCreatorId { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? ToEmployee { get; set; }
        public string? Message { get; set; }
        public string? CopsStatus { get; set; }
        public string? CopsSubject { get; set; }
        public int? WaitingUserId { get; set; }
        public int? NextApprover { get; set; }
        public int FinalApprovalCount { get; set; }
        public int? FlowCurrentBranch { get; set; }
        public int? FlowCurrentSubDepartment { get; set; }
        public string? Scope { get; set; }
    }
}
