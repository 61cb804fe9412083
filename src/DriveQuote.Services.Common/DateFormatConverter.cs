using Newtonsoft.Json;
using System.Globalization;

namespace DriveQuote.Services.Common
{
    /// <summary>
    /// Formats dates for the view models: the text sorts as the dates do and parses back with Convert.ToDateTime.
    /// </summary>
    public class DateFormatConverter
    {
        public string FormatDateTime(DateTime date) => date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public string? FormatDateTime(DateTime? date) => date == null ? null : FormatDateTime(date.Value);

        public string FormatDate(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public string? FormatDate(DateTime? date) => date == null ? null : FormatDate(date.Value);

        public bool CompareObjects(object? first, object? second) => JsonConvert.SerializeObject(first) == JsonConvert.SerializeObject(second);
    }
}
