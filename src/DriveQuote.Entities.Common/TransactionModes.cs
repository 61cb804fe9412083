/*
 * Holds only ApprovalConfiguration, which is 0 and therefore also the default.
 */
namespace DriveQuote.Entities.Common
{
    public enum TransactionModes
    {
        ApprovalConfiguration
    }
}
