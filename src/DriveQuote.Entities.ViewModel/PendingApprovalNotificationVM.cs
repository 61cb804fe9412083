/*
 * Describes one pending approval row for a document: its number, module, source and status, the
 * customer, the requesting user with department and branch, and whom it waits for. Waiting data
 * comes in a general form plus separate PP and SD employee ids and status values. PipelineApproval
 * and ParallelApproval are independent flags.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class PendingApprovalNotificationVM : BaseEntityVM
    {
        public string? DocumentNo { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Source { get; set; }
        public string? Description { get; set; }
        public int MasterStatusId { get; set; }
        public string? StatusName { get; set; }
        public string? Priority { get; set; }
        public string? ContactPerson { get; set; }
        public DateTime? CountryLicenceValid { get; set; }
        public string? CustomerCode { get; set; }
        public string? CustomerTypeName { get; set; }
        public string? CustomerName { get; set; }
        public string? FromUser { get; set; }
        public string? FromUserDepartmentName { get; set; }
        public string? FromUserSubDepartmentName { get; set; }
        public string? FromUserBranchName { get; set; }
        public string? WaitingFor { get; set; }
        public bool PipelineApproval { get; set; }
        public bool ParallelApproval { get; set; }
        public string? WaitingEmployee { get; set; }
        public string? WaitingEmployeeEmail { get; set; }
        public int? WaitingEmployeeId { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime WaitingFromDate { get; set; }
        /// <summary>
        /// Days as a double, so fractional waits such as 1.5 are kept.
        /// </summary>
        public double WaitingFromDays { get; set; }
        public int? WaitingEmployeePP { get; set; }
        public int? WaitingEmployeeSD { get; set; }
        public string? SeedingApprovalStatusPP { get; set; }
        public string? SeedingApprovalStatusSD { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
