using Entities.ViewModel;
using System.Text.RegularExpressions;

namespace Services.Common
{
    public static class Search
    {
        /// <summary>
        /// The Dynamic LINQ where-string of the filters: each column must equal its value (a null value: be null).
        /// A key that is not a plain column name is refused.
        /// </summary>
        public static string WhereString(PaginationBy search)
        {
            if (search.Filters == null || search.Filters.Count == 0)
            {
                // "true" matches every row, so no filters means no restriction.
                return "true";
            }
            // Keys go into the expression unquoted, so only identifier-shaped keys are allowed.
            var key = search.Filters.Keys.FirstOrDefault(k => !Regex.IsMatch(k, "^[A-Za-z_][A-Za-z0-9_]*$"));
            if (key != null)
            {
                throw new ArgumentException($"The filter '{key}' is not a column name.");
            }
            // Backslashes are escaped before quotes; the other order would double the backslash
            // added for each quote.
            return string.Join(" && ", search.Filters.Select(f => f.Value == null ? $"{f.Key} == null" : $"{f.Key} == \"{f.Value.Replace("\\", "\\\\").Replace("\"", "\\\"")}\""));
        }
    }
}
