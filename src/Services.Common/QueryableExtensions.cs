using System.Linq.Expressions;

namespace Services.Common
{
    public static class QueryableExtensions
    {
        /// <summary>Filters by the predicate only when the condition holds (an optional search field).</summary>
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
        {
            return condition ? query.Where(predicate) : query;
        }
    }
}
