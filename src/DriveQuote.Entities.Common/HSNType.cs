/*
 * India is 0 and German is 1, so an unset value reads as India.
 */
namespace DriveQuote.Entities.Common
{
    public enum HSNType
    {
        India,
        German
    }
}
