/*
 * Declares a unit of work that hands out a repository for each entity type and controls save and
 * transaction boundaries.
 */
namespace Contract.Common
{
    public interface IUnitOfWork
    {
        IRepository<T> GetRepository<T>() where T : class;
        void Save();
        void BeginTransaction();
        void Commit();
        void Rollback();
        void EndTransaction();
    }
}
