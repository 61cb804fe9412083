namespace DriveQuote.Entities.Common
{
    public enum ApprovalStatus
    {
        Pending,
        Requested,
        Approved,
        FinalApproved,
        Rejected,
        Cancelled,
        Close,
        Closed
    }
}
