using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System.Linq.Expressions;

namespace PeldaTec.Services.Common
{
    public static class QueryableExtensions
    {
        public static IQueryable<T> FilterBy<T>(this IQueryable<T> query, Expression<Func<T, bool>> predicate) => query.Where(predicate);

        public static IQueryable<TResult> SelectFilterBy<T, TResult>(this IQueryable<T> query, Expression<Func<T, TResult>> selector) => query.Select(selector);

        /// <summary>Loads one navigation of the entities (keyed by <paramref name="key"/>); ThenInclude may follow.</summary>
        public static IIncludableQueryable<T, TProperty> IncludeById<T, TKey, TProperty>(this IQueryable<T> query, Expression<Func<T, TKey>> key, Expression<Func<T, TProperty>> navigation) where T : class
            => query.Include(navigation);

        /// <summary>Loads the navigations of the entities (keyed by <paramref name="key"/>).</summary>
        public static IQueryable<T> IncludeById<T, TKey>(this IQueryable<T> query, Expression<Func<T, TKey>> key, params Expression<Func<T, object>>[] navigations) where T : class
            => navigations.Aggregate(query, (current, navigation) => current.Include(navigation));
    }
}
