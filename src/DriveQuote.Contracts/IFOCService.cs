/*
 * Declares an empty service contract, so a class can implement it without adding any members.
 */
namespace DriveQuote.Contracts
{
    public interface IFOCService
    {
    }
}
