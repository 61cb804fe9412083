/*
 * Reminder row linking a drive flow header to an employee user, with a message and the next
 * reminder date.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class DriveFlowReminder : BaseEntity
    {
        public int DriveFlowHeaderId { get; set; }
        public DriveFlowHeader? DriveFlowHeader { get; set; }
        public int UserId { get; set; }
        public MasterEmployee? User { get; set; }
        public string? Message { get; set; }
        public DateTime NextReminderDate { get; set; }
        /// <summary>
        /// Both end limits are nullable, so a stop date, a stop count, both or neither may be set.
        /// </summary>
        public DateTime? EndByDate { get; set; }
        public int? EndAfterCount { get; set; }
        public int? FollowUpCount { get; set; }
        public bool IsReminderSent { get; set; }
    }
}
