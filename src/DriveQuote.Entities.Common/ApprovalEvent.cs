namespace DriveQuote.Entities.Common
{
    public enum ApprovalEvent
    {
        Created,
        SaveAsDraft,
        PendingApproval,
        Approve,
        Approved,
        Reject,
        Revoke,
        Close
    }
}
