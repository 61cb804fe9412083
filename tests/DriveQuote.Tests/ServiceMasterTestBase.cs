using Entities.Models;

namespace DriveQuote.Tests
{
    /// <summary>Helpers of the service, complaint and document master tests.</summary>
    public abstract class ServiceMasterTestBase : IClassFixture<DatabaseFixture>
    {
        protected readonly DatabaseFixture _fixture;

        protected ServiceMasterTestBase(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>A service on its own unit of work, as one request of the API has.</summary>
        protected T New<T>() => (T)Activator.CreateInstance(typeof(T), _fixture.NewUnitOfWork(), _fixture.Mapper)!;

        /// <summary>
        /// The stored entity is returned with its generated Id, which callers use as a parent key.
        /// </summary>
        protected Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// The Guid keeps each user's UserName distinct across calls.
        /// </summary>
        protected Task<User> AddUser() => Add(new User { FirstName = "Asha", LastName = "Rao", UserName = "asha" + Guid.NewGuid() });

        protected static object? Get(object row, string property) => row.GetType().GetProperty(property)!.GetValue(row);

        /// <summary>
        /// Gives 32 hex digits with no hyphens.
        /// </summary>
        protected static string Tag() => Guid.NewGuid().ToString("N");
    }
}
