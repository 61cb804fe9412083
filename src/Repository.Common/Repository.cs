/*
 * Generic EF Core repository over one entity set of a DriveQuoteDbContext. Query, GetAll, FindAll,
 * FindOne and GetByMappedProperty return deferred queries, and the other reads load at once.
 * Writes only change the context's tracking until Save or SaveAsync writes them. The exceptions
 * are BulkDelete, which saves at once, and TruncateTable, which runs its SQL at once.
 */
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace Repository.Common
{
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly DriveQuoteDbContext _context;
        private readonly DbSet<T> _dbSet;

        public Repository(DriveQuoteDbContext context)
        {
            _context = context;
            _dbSet = context.Set<T>();
        }

        public IQueryable<T> Query() => _dbSet;

        public IQueryable<T> GetAll() => _dbSet;

        public IQueryable<T> FindAll() => _dbSet;

        public IQueryable<T> FindAll(Expression<Func<T, bool>> expression) => _dbSet.Where(expression);

        /// <summary>
        /// Take(1) keeps this a query of at most one row, and an empty sequence means no match.
        /// </summary>
        public IQueryable<T> FindOne(Expression<Func<T, bool>> expression) => _dbSet.Where(expression).Take(1);

        public IEnumerable<T> All(Expression<Func<T, bool>>? filter = null, Func<IQueryable<T>, IOrderedQueryable<T>>? orderBy = null, string includeProperties = "")
        {
            IQueryable<T> query = _dbSet;
            if (filter != null)
            {
                query = query.Where(filter);
            }
            // includeProperties is a comma-separated list of navigation paths: "Customer, Lines"
            // gives two Include calls, and the default empty string gives none because empty
            // entries are removed.
            foreach (var include in includeProperties.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                query = query.Include(include);
            }
            // orderBy is applied after the filter and includes, and ToList then runs the query
            // once.
            return (orderBy != null ? orderBy(query) : query).ToList();
        }

        public IQueryable<T> GetByMappedProperty(string propertyName, object value)
        {
            // "QuotationHeader.Id" names the foreign key QuotationHeaderId.
            var column = propertyName.Replace(".", "");
            return _dbSet.Where(e => EF.Property<object>(e, column).Equals(value));
        }

        public T? Find(Expression<Func<T, bool>> expression) => _dbSet.FirstOrDefault(expression);

        /// <summary>
        /// DbSet.Find returns an instance already tracked with that key without querying, and null
        /// when no row has that key.
        /// </summary>
        public T? GetById(int id) => _dbSet.Find(id);

        public async Task<T?> GetByIdAsync(int id) => await _dbSet.FindAsync(id);

        public async Task<T?> FindAsync(Expression<Func<T, bool>> expression) => await _dbSet.FirstOrDefaultAsync(expression);

        public async Task<IEnumerable<T>> GetAllAsync() => await _dbSet.ToListAsync();

        public async Task<List<T>> GetAllDataAsync() => await _dbSet.ToListAsync();

        public async Task<List<T>> GetByConditionAsync(Expression<Func<T, bool>> expression) => await _dbSet.Where(expression).ToListAsync();

        public async Task<List<T>> GetByRawAsync(string sql, params object[] parameters) => await _dbSet.FromSqlRaw(sql, parameters).ToListAsync();

        public async Task<List<T>> FromSqlAsync(string sql, params object[] parameters) => await _dbSet.FromSqlRaw(sql, parameters).ToListAsync();

        public async Task<bool> Exists(T entity)
        {
            // Reads the entity's key values in the primary key's property order, which is the
            // order FindAsync expects for a composite key.
            var key = _context.Entry(entity).Metadata.FindPrimaryKey()!.Properties.Select(p => _context.Entry(entity).Property(p.Name).CurrentValue).ToArray();
            // A tracked instance with that key also counts, even one added but not yet saved.
            return await _dbSet.FindAsync(key) != null;
        }

        /// <summary>
        /// Only starts tracking the entity as Added, and a later Save or SaveAsync inserts the row.
        /// </summary>
        public async Task AddAsync(T entity) => await _dbSet.AddAsync(entity);

        public async Task AddAllAsync(IEnumerable<T> entities) => await _dbSet.AddRangeAsync(entities);

        public void Edit(T entity)
        {
            // Update throws when another instance with the same key is already tracked, so that
            // instance is detached first.
            DetachOtherInstance(entity);
            _dbSet.Update(entity);
        }

        public Task EditAsync(T entity)
        {
            Edit(entity);
            return Task.CompletedTask;
        }

        public void EditRange(IEnumerable<T> entities)
        {
            foreach (var entity in entities)
            {
                Edit(entity);
            }
        }

        public Task DeleteAsync(T entity)
        {
            _dbSet.Remove(entity);
            return Task.CompletedTask;
        }

        public void DeleteRange(IEnumerable<T> entities) => _dbSet.RemoveRange(entities);

        public async Task BulkDelete(IEnumerable<T> entities, int? userId)
        {
            // Unlike DeleteRange this also saves, so any other pending changes on the shared
            // context are written as well.
            _dbSet.RemoveRange(entities);
            await SaveAsync();
        }

        public void TruncateTable(T entity)
        {
            var table = _context.Model.FindEntityType(typeof(T))!.GetTableName();
            // Runs at once, outside SaveChanges, and CASCADE, as PostgreSQL reads it, also empties
            // the tables that reference this one by foreign key.
            _context.Database.ExecuteSqlRaw($"TRUNCATE TABLE \"{table}\" CASCADE");
        }

        public void Save() => _context.SaveChanges();

        public async Task SaveAsync() => await _context.SaveChangesAsync();

        /// <summary>
        /// An edit replaces the instance of the same key that an earlier read left tracked.
        /// </summary>
        private void DetachOtherInstance(T entity)
        {
            var entry = _context.Entry(entity);
            if (entry.State != EntityState.Detached)
            {
                return;
            }
            var keys = entry.Metadata.FindPrimaryKey()!.Properties;
            // Finds a tracked instance whose every primary key value equals the incoming entity's.
            var tracked = _context.ChangeTracker.Entries<T>().FirstOrDefault(e => keys.All(k => Equals(e.Property(k.Name).CurrentValue, entry.Property(k.Name).CurrentValue)));
            if (tracked != null)
            {
                // Detaching drops that instance's pending changes, so only the incoming entity's
                // values are saved.
                tracked.State = EntityState.Detached;
            }
        }
    }
}
