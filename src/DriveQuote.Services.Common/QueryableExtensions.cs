using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;

namespace DriveQuote.Services.Common
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// One page of the query (pages count from 1) with the number of all its rows.
        /// </summary>
        public static async Task<PaginationResult<T>> ApplyPagination<T>(this IQueryable<T> query, int pageNumber, int pageSize)
        {
            return new PaginationResult<T>
            {
                Items = await query.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync(),
                PageNumber = pageNumber,
                PageSize = pageSize,
                TotalItems = await query.CountAsync()
            };
        }

        /// <summary>
        /// The COPS whose document number contains the one given, of the status given, created between the dates given.
        /// </summary>
        public static IQueryable<ViewCopsHeaderVM> FiltersBy(this IQueryable<ViewCopsHeaderVM> query, ViewCOPSByFilterVM filter)
        {
            if (!string.IsNullOrEmpty(filter.DocumentNo))
            {
                query = query.Where(x => x.DocumentNo.ToLower().Contains(filter.DocumentNo.Trim().ToLower()));
            }
            if (!string.IsNullOrEmpty(filter.SeedingCopsStatusValue))
            {
                query = query.Where(x => x.SeedingCopsStatusValue == filter.SeedingCopsStatusValue);
            }
            if (filter.FromDate != null)
            {
                query = query.Where(x => x.CreatedDate >= filter.FromDate.Value.Date);
            }
            if (filter.ToDate != null)
            {
                query = query.Where(x => x.CreatedDate < filter.ToDate.Value.Date.AddDays(1));
            }
            return query;
        }
    }
}
