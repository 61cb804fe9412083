using AutoMapper;
using Contract.Common;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Repository.Common;
using Services.Common;
using Stubs;

namespace DriveQuote.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database for one test class, dropped at its end.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        /// <summary>
        /// A fixture builds a fresh database per test class, so tests in different classes never
        /// see each other's rows.
        /// </summary>
        private readonly string _connectionString;
        private readonly string _database;

        /// <summary>The database's connection string, as the services that run procedures take it.</summary>
        public string ConnectionString => _connectionString;

        public IMapper Mapper { get; } = new MapperConfiguration(cfg => cfg.AddProfile<MappingProfile>()).CreateMapper();

        public DatabaseFixture()
        {
            // The "N" format gives 32 hex digits with no hyphens, so the name stays a plain
            // PostgreSQL identifier.
            _database = "drivequote_test_" + Guid.NewGuid().ToString("N");
            _connectionString = new NpgsqlConnectionStringBuilder(DriveQuoteDbContext.ConnectionString) { Database = _database }.ConnectionString;
            NewContext().CreateSchema();
        }

        public DriveQuoteDbContext NewContext() => new(new DbContextOptionsBuilder<DriveQuoteDbContext>().UseNpgsql(_connectionString).AddInterceptors(new ExecuteProcedureInterceptor()).Options);

        /// <summary>A unit of work on its own context, as one request of the API has.</summary>
        public IUnitOfWork NewUnitOfWork() => new UnitOfWork(NewContext());

        /// <summary>Stores a row straight through the repository and returns it with its Id.</summary>
        public async Task<T> Add<T>(T entity) where T : class
        {
            var repository = NewUnitOfWork().GetRepository<T>();
            await repository.AddAsync(entity);
            await repository.SaveAsync();
            return entity;
        }

        public void Dispose()
        {
            // PostgreSQL will not drop a database that still has open connections, and pooled ones
            // stay open; clearing the pools first lets EnsureDeleted drop it.
            NpgsqlConnection.ClearAllPools();
            using var context = NewContext();
            context.Database.EnsureDeleted();
        }
    }
}
