/*
 * Shared helpers for master-service tests, which build a service by reflection and call it through
 * dynamic. New gives each service a fresh unit of work and the fixture's mapper, and Stored reads
 * a row by id through another fresh unit of work. MaintainsMaster runs the full cycle of create,
 * list, edit, page and editing lock, then returns the id of the first row it made. Tag makes names
 * unique, so rows left in the shared database by other tests do not get in the way.
 */
using System.Collections;
using Entities.Models;

namespace DriveQuote.Tests
{
    /// <summary>
    /// The master-data job, run through a master service's public methods as the API calls them.
    /// </summary>
    public abstract class MasterJobTestBase
    {
        protected readonly DatabaseFixture Fixture;

        protected MasterJobTestBase(DatabaseFixture fixture) => Fixture = fixture;

        /// <summary>
        /// The service type needs a constructor that takes a unit of work and a mapper; without
        /// one, Activator throws.
        /// </summary>
        protected T New<T>() => (T)Activator.CreateInstance(typeof(T), Fixture.NewUnitOfWork(), Fixture.Mapper)!;

        protected T Stored<T>(int id) where T : class => Fixture.NewUnitOfWork().GetRepository<T>().GetById(id)!;

        protected Task<T> Add<T>(T entity) where T : class => Fixture.Add(entity);

        /// <summary>
        /// Rows turns any list result into dynamic rows, so members can be read without knowing the
        /// view-model type.
        /// </summary>
        protected static List<dynamic> Rows(object list) => ((IEnumerable)list).Cast<dynamic>().ToList();

        /// <summary>
        /// Eight hex digits taken from a new GUID make each name unique.
        /// </summary>
        protected static string Tag(string text) => text + "-" + Guid.NewGuid().ToString("N")[..8];

        /// <summary>GetDataById of an id that has no row returns null, and CancelEditingById of it does nothing.</summary>
        protected static async Task MissingIdIsNull(params dynamic[] services)
        {
            foreach (var service in services)
            {
                // The cast to object? binds Assert.Null at compile time instead of through the
                // dynamic result.
                Assert.Null((object?)await service.GetDataById(-1, 1));
                // The test only requires that this call does not throw.
                await service.CancelEditingById(-1, 1);
            }
        }

        /// <summary>
        /// Create, GetAllData (newest first, dates formatted), Modify (keeps the creator), GetAllDataByPagination,
        /// GetDataById with the editing lock and CancelEditingById. Returns the id of the first row made.
        /// </summary>
        protected async Task<int> MaintainsMaster<TService, TEntity>(Func<string, object> create, Func<int, string, object> edit,
            Func<dynamic, string> text, bool paged = true, bool allDataByUser = false) where TEntity : class, IEntity
        {
            dynamic Service() => New<TService>()!;
            string first = Tag("A"), second = Tag("B"), renamed = Tag("A2");
            // Both rows are created by user 7, which is later checked as CreatedBy.
            await Service().Create((dynamic)create(first), 7);
            await Service().Create((dynamic)create(second), 7);

            // With allDataByUser set, a null user id is passed to the overload that takes one.
            List<dynamic> all = Rows(allDataByUser ? await Service().GetAllData((int?)null) : await Service().GetAllData());
            int a = all.First(r => text(r) == first).Id, b = all.First(r => text(r) == second).Id;
            // b was created second, so newest-first order must list it before a.
            Assert.True(all.FindIndex(r => r.Id == b) < all.FindIndex(r => r.Id == a));
            var created = Stored<TEntity>(a).CreatedDate;
            // CreatedDate comes back as formatted text, so it is parsed and only the date part is
            // compared.
            Assert.Equal(created!.Value.Date, Convert.ToDateTime((string)all.First(r => r.Id == a).CreatedDate).Date);

            // User 9 edits the row, which must set ModifiedBy and keep CreatedBy 7 and the
            // original CreatedDate.
            await Service().Modify((dynamic)edit(a, renamed), 9);
            Assert.Equal(renamed, text(await Service().GetDataById(a)));
            var stored = Stored<TEntity>(a);
            Assert.Equal(((int?)7, created, (int?)9), (stored.CreatedBy, stored.CreatedDate, stored.ModifiedBy));

            if (paged)
            {
                // With both numbers 1, the page holds one row, which must be b, the newest, while
                // TotalItems counts every row in the list.
                var page = await Service().GetAllDataByPagination(1, 1, null);
                Assert.Equal(b, (int)Rows(page.Items)[0].Id);
                Assert.Equal(all.Count, (int)page.TotalItems);
            }

            // A real user is needed so the service can resolve EditingByName from the editor's
            // names.
            var editor = await Add(new User { FirstName = "Asha", LastName = "Rao", UserName = Tag("asha") });
            var read = await Service().GetDataById(a, editor.Id);
            Assert.Equal(editor.Id, (int?)read.EditingBy);
            Assert.Equal("Asha Rao", (string)read.EditingByName);
            // A read and a cancel by another user must leave the lock with the first editor.
            await Service().GetDataById(a, editor.Id + 1);
            await Service().CancelEditingById(a, editor.Id + 1);
            Assert.Equal(editor.Id, Stored<TEntity>(a).EditingBy);
            // Only the holder's cancel clears EditingBy.
            await Service().CancelEditingById(a, editor.Id);
            Assert.Null(Stored<TEntity>(a).EditingBy);
            return a;
        }
    }
}
