using Newtonsoft.Json;
using System.Globalization;

namespace DriveQuote.Services.Common
{
    /// <summary>
    /// Formats dates for the view models; the text parses back with Convert.ToDateTime.
    /// </summary>
    public class DateFormatConverter
    {
        public string FormatDateTime(DateTime date) => date.ToString("dd-MMM-yyyy hh:mm tt", CultureInfo.InvariantCulture);

        public string? FormatDateTime(DateTime? date) => date == null ? null : FormatDateTime(date.Value);

        public string FormatDate(DateTime date) => date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);

        public string? FormatDate(DateTime? date) => date == null ? null : FormatDate(date.Value);

        public bool CompareObjects(object? first, object? second) => JsonConvert.SerializeObject(first) == JsonConvert.SerializeObject(second);
    }
}
