using Entities.ViewModel;

namespace Services.Common
{
    public static class Search
    {
        /// <summary>
        /// The Dynamic LINQ where-string of the filters: each column must equal its value.
        /// </summary>
        public static string WhereString(PaginationBy search)
        {
            if (search.Filters == null || search.Filters.Count == 0)
            {
                return "true";
            }
            return string.Join(" && ", search.Filters.Select(f => $"{f.Key} == \"{f.Value.Replace("\\", "\\\\").Replace("\"", "\\\"")}\""));
        }
    }
}
