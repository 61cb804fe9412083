using Entities.ViewModel;

namespace Services.Common
{
    public static class PaginationExtensions
    {
        /// <summary>One page of the list, with the list's count.</summary>
        public static PaginationResult<T> GetPagination<T>(this List<T> source, int pageNumber, int pageSize) => new PaginationResult<T>
        {
            Items = source.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToList(),
            PageNumber = pageNumber,
            PageSize = pageSize,
            TotalItems = source.Count
        };

        public static Task<PaginationResult<T>> ToPaginationResult<T>(this IEnumerable<T> source, int pageNumber, int pageSize) =>
            Task.FromResult(source.ToList().GetPagination(pageNumber, pageSize));
    }
}
