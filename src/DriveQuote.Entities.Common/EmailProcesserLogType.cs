/*
 * Holds only Success, which is 0 and therefore also the default value.
 */
namespace DriveQuote.Entities.Common
{
    public enum EmailProcesserLogType
    {
        Success
    }
}
