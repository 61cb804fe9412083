namespace Entities.ViewModel
{
    public class PaginationBy
    {
        public int PageIndex { get; set; }
        public int PageSize { get; set; } = 10;
        public string? OrderBy { get; set; }
        public string? CommonSearch { get; set; }
        /// <summary>Column name and the value it must equal.</summary>
        public Dictionary<string, string>? Filters { get; set; }
    }
}
