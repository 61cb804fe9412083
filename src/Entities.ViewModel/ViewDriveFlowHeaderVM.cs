/*
 * Shapes flow header data in three ways. The list row carries status, routing and inbox or outbox
 * flags. The filter covers status, priority and a date range, and the reminder row names the
 * waiting user, the creator's email and the number of days waited.
 */
namespace Entities.ViewModel
{
    public class ViewDriveFlowHeaderVM
    {
        public int Id { get; set; }
        public string? DocumentNo { get; set; }
        public string? ModuleName { get; set; }
        public string? RefId { get; set; }
        public string? Description { get; set; }
        public string? Source { get; set; }
        public int? Priority { get; set; }
        /// <summary>
        /// StatusId is a non-nullable int and reads as 0 when unset, whereas Priority and the text
        /// fields can be null.
        /// </summary>
        public int StatusId { get; set; }
        public string? Status { get; set; }
        public string? Branch { get; set; }
        public string? SubDepartment { get; set; }
        public string? ToUser { get; set; }
        public string? FlowType { get; set; }
        public string? BtnName { get; set; }
        public DateTime? CreatedDate { get; set; }
        public bool? IsConverted { get; set; }
        public bool IsReassignment { get; set; }
        public bool ReverseFlow { get; set; }
        public bool IsInbox { get; set; }
        public bool IsOutbox { get; set; }
    }

    public class ViewFlowByFilterVM
    {
        public int? Status { get; set; }
        public int? Priority { get; set; }
        /// <summary>
        /// FromDate and ToDate are strings, not DateTime, so they need parsing before any date
        /// comparison.
        /// </summary>
        public string? FromDate { get; set; }
        public string? ToDate { get; set; }
    }

    public class FlowReminderNotificationVM
    {
        public int FlowHeaderId { get; set; }
        public int UserId { get; set; }
        public string? DocumentNo { get; set; }
        public string? RefId { get; set; }
        public string? CreatorEmail { get; set; }
        public string? WaitingFor { get; set; }
        public int WaitingNumberOfDays { get; set; }
        public string? DocumentDate { get; set; }
        public string? Status { get; set; }
        public string? Description { get; set; }
        public string? Notification { get; set; }
    }
}
