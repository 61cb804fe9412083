/*
 * Declares the generic asynchronous contract shared by entity services, for any class that
 * implements IEntity. It covers adding, reading, editing, deleting and existence checks, as well
 * as status toggling, saving and reading a file's bytes by path.
 */
using Entities.Models;
using System.Linq.Expressions;

namespace Contract.Common
{
    public interface IBaseService<T> where T : class, IEntity
    {
        Task Add(T entity);
        Task<IEnumerable<T>> GetAll();
        Task<T> GetById(int id);
        Task Edit(T entity);
        Task Delete(T entity);
        /// <summary>
        /// Unlike the overload that takes an entity, deleting by id yields a nullable bool, so
        /// callers must handle three outcomes.
        /// </summary>
        Task<bool?> Delete(int id);
        Task DeleteAll();
        Task TruncateEntity(T entity);
        Task<bool> Exists(T entity);
        Task<bool> Exists(Expression<Func<T, bool>> filter);
        Task ToogleStatus(int id, bool isActive);
        Task Save();
        Task<byte[]> getFileByPath(string filePath);
        Task<T> FindByCondition(Expression<Func<T, bool>> expression);
    }
}
