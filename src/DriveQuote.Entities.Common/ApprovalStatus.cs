namespace DriveQuote.Entities.Common
{
    public enum ApprovalStatus
    {
        Waiting,
        Approved,
        Rejected,
        Closed
    }
}
