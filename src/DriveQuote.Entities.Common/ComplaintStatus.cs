/*
 * Complaint states are numbered Created 0, Approved 1 and Closed 2, so an unset value reads as
 * Created.
 */
namespace DriveQuote.Entities.Common
{
    public enum ComplaintStatus
    {
        Created,
        Approved,
        Closed
    }
}
