/*
 * Carries the input for creating a reminder on a flow header: the user, the message, the next
 * reminder date, and optional stop conditions by date or by count.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class CreateDriveFlowReminderVM
    {
        public int DriveFlowHeaderId { get; set; }
        public int UserId { get; set; }
        public string? Message { get; set; }
        public bool IsActive { get; set; }
        public DateTime NextReminderDate { get; set; }
        public DateTime? EndByDate { get; set; }
        public int? EndAfterCount { get; set; }
        public int? FollowUpCount { get; set; }
    }
}
