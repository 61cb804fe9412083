/*
 * COPS states are numbered Opened 0, Pending 1 and Closed 2, so an unset value reads as Opened.
 */
namespace DriveQuote.Entities.Common
{
    public enum CopsStatus
    {
        Opened,
        Pending,
        Closed
    }
}
