/*
 * Declares an empty contract with no members and no base interface.
 */
namespace DriveQuote.Contracts
{
    public interface IMasterCustomerService
    {
    }
}
