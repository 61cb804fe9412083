/*
 * Holds one page of items, a total count, and the page number and size.
 */
namespace Entities.ViewModel
{
    public class PaginationResult<T>
    {
        public PaginationResult()
        {
        }

        /// <summary>
        /// Sets only Items and TotalItems, so PageNumber and PageSize stay 0.
        /// </summary>
        public PaginationResult(List<T> items, int totalItems)
        {
            Items = items;
            TotalItems = totalItems;
        }

        public List<T> Items { get; set; } = new();
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public int TotalItems { get; set; }

        /// <summary>
        /// Returns the same list as Items, not a copy.
        /// </summary>
        public List<T> Data => Items;
    }
}
