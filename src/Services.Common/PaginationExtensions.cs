using Entities.ViewModel;

namespace Services.Common
{
    public static class PaginationExtensions
    {
        /// <summary>One page (numbered from 1) of the list.</summary>
        public static PaginationResult<T> ToPagination<T>(this IEnumerable<T> source, int pageNumber, int pageSize)
        {
            var list = source.ToList();
            return new PaginationResult<T>
            {
                Items = list.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList(),
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = list.Count
            };
        }
    }
}
