namespace DriveQuote.Entities.Common
{
    public enum ApprovalEvent
    {
        Pending,
        Approved,
        Rejected,
        Closed
    }
}
