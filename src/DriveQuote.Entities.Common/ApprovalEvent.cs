/*
 * Approval events are numbered from zero in order, from Submitted 0 to Close 13. Look-alike pairs
 * such as Close and Closed, or Submit and Submitted, are different values.
 */
namespace DriveQuote.Entities.Common
{
    public enum ApprovalEvent
    {
        Submitted,
        ForceClosed,
        Pending,
        Approved,
        Rejected,
        Closed,
        Submit,
        Approve,
        Reject,
        Created,
        SaveAsDraft,
        PendingApproval,
        Revoke,
        Close
    }
}
