/*
 * Extension that formats a DateTime with a new DateFormatConverter on every call.
 */
using DriveQuote.Services.Common;

namespace PeldaTec.Services.Common
{
    public static class DateExtensions
    {
        public static string ConvertWithDateFormat(this DateTime date) => new DateFormatConverter().FormatDate(date);
    }
}
