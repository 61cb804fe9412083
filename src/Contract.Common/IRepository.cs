/*
 * Declares a generic data-access contract over any class. It offers composable IQueryable reads,
 * materialised and raw SQL reads, and add, edit and delete operations in both synchronous and
 * asynchronous forms. It also provides explicit save calls.
 */
using System.Linq.Expressions;

namespace Contract.Common
{
    public interface IRepository<T> where T : class
    {
        IQueryable<T> Query();
        IQueryable<T> GetAll();
        IQueryable<T> FindAll();
        IQueryable<T> FindAll(Expression<Func<T, bool>> expression);
        IQueryable<T> FindOne(Expression<Func<T, bool>> expression);
        /// <summary>
        /// Every parameter is optional: filter and ordering default to null, and includeProperties
        /// defaults to an empty string. The result is an IEnumerable, not a queryable.
        /// </summary>
        IEnumerable<T> All(Expression<Func<T, bool>>? filter = null, Func<IQueryable<T>, IOrderedQueryable<T>>? orderBy = null, string includeProperties = "");
        IQueryable<T> GetByMappedProperty(string propertyName, object value);
        /// <summary>
        /// Find, GetById and their async forms return nullable results, so callers must check for
        /// null.
        /// </summary>
        T? Find(Expression<Func<T, bool>> expression);
        T? GetById(int id);
        Task<T?> GetByIdAsync(int id);
        Task<T?> FindAsync(Expression<Func<T, bool>> expression);
        Task<IEnumerable<T>> GetAllAsync();
        Task<List<T>> GetAllDataAsync();
        Task<List<T>> GetByConditionAsync(Expression<Func<T, bool>> expression);
        /// <summary>
        /// GetByRawAsync and FromSqlAsync both accept SQL text with a params array of parameters.
        /// </summary>
        Task<List<T>> GetByRawAsync(string sql, params object[] parameters);
        Task<List<T>> FromSqlAsync(string sql, params object[] parameters);
        Task<bool> Exists(T entity);
        Task AddAsync(T entity);
        Task AddAllAsync(IEnumerable<T> entities);
        /// <summary>
        /// Edit, EditRange, DeleteRange and TruncateTable are synchronous, while AddAsync and
        /// DeleteAsync are awaited.
        /// </summary>
        void Edit(T entity);
        Task EditAsync(T entity);
        void EditRange(IEnumerable<T> entities);
        Task DeleteAsync(T entity);
        void DeleteRange(IEnumerable<T> entities);
        /// <summary>
        /// BulkDelete takes a nullable user id alongside the entities.
        /// </summary>
        Task BulkDelete(IEnumerable<T> entities, int? userId);
        void TruncateTable(T entity);
        void Save();
        Task SaveAsync();
    }
}
