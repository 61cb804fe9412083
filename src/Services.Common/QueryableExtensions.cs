using System.Linq.Expressions;

namespace Services.Common
{
    /// <summary>
    /// A false condition returns the query unchanged, so optional filters chain without branches.
    /// </summary>
    public static class QueryableExtensions
    {
        /// <summary>Applies the filter only when the condition holds.</summary>
        public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, bool condition, Expression<Func<T, bool>> predicate)
            => condition ? query.Where(predicate) : query;
    }
}
