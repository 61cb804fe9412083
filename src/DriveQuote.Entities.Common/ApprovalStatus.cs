/*
 * Statuses are numbered from zero, from Waiting 0 to Closed 8. Close is 7, a different value from
 * Closed.
 */
namespace DriveQuote.Entities.Common
{
    public enum ApprovalStatus
    {
        Waiting,
        Approved,
        Rejected,
        Pending,
        Requested,
        FinalApproved,
        Cancelled,
        Close,
        Closed
    }
}
