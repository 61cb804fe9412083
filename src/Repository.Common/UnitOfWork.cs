/*
 * Hands out repositories that share one DriveQuoteDbContext and wraps that context's database
 * transaction. The expected order is BeginTransaction, then saves, then Commit or Rollback, then
 * EndTransaction, which disposes the transaction and clears it.
 */
using Contract.Common;
using Microsoft.EntityFrameworkCore.Storage;

namespace Repository.Common
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly DriveQuoteDbContext _context;
        private IDbContextTransaction? _transaction;

        public UnitOfWork(DriveQuoteDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Every repository built here shares the context, so one Save writes the pending changes
        /// of all of them.
        /// </summary>
        public IRepository<T> GetRepository<T>() where T : class => new Repository<T>(_context);

        public void Save() => _context.SaveChanges();

        public void BeginTransaction() => _transaction = _context.Database.BeginTransaction();

        public void Commit() => _transaction?.Commit();

        public void Rollback() => _transaction?.Rollback();

        public void EndTransaction()
        {
            _transaction?.Dispose();
            _transaction = null;
        }
    }
}
