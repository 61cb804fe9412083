using Entities.ViewModel;

namespace Services.Common
{
    public static class PaginationExtensions
    {
        /// <summary>One page of the items, with the count of all of them.</summary>
        public static PaginationResult<T> ToPaginationResult<T>(this IEnumerable<T> source, int pageNumber, int pageSize)
        {
            var items = source.ToList();
            return new PaginationResult<T> { Items = items.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList(), PageNumber = pageNumber, PageSize = pageSize, TotalItems = items.Count };
        }
    }
}
