namespace DriveQuote.Entities.Common
{
    public enum ApprovalEvent
    {
        Submit,
        Approve,
        Reject,
        Close
    }
}
