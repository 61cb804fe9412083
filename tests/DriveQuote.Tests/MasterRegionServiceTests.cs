/*
 * Tests the region master service against the shared test database, calling each step through a
 * fresh service and unit of work so every read goes back to stored rows. Region names carry a new
 * Guid, so rows left by other tests never match a lookup. A helper creates a region and then finds
 * its id by that unique name. The tests cover the audit fields and list order, the per-user
 * editing lock, search and column filters in paging, and the outcomes of deleting.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;

namespace DriveQuote.Tests
{
    public class MasterRegionServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public MasterRegionServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// A new unit of work per call keeps entities tracked in one step from answering the next
        /// step's read.
        /// </summary>
        private MasterRegionService NewService() => new(_fixture.NewUnitOfWork(), _fixture.Mapper);

        private async Task<int> CreateRegion(string name, int? userId = 1)
        {
            await NewService().Create(new CreateMasterRegionVM { Name = name }, userId);
            // The id is found by name through GetAllData, so the name must be unique; the Guid
            // suffix each caller adds ensures that.
            return (await NewService().GetAllData()).First(r => r.Name == name).Id;
        }

        [Fact]
        public async Task MaintainsRegions()
        {
            var north = await CreateRegion("North-" + Guid.NewGuid(), 7);
            var south = await CreateRegion("South-" + Guid.NewGuid(), 7);
            var created = await NewService().GetDataById(north);

            await NewService().Modify(new EditMasterRegionVM { Id = north, Name = "North renamed", IsActive = true }, 9);

            var modified = await NewService().GetDataById(north);
            Assert.Equal("North renamed", modified.Name);
            // Modify must leave the creation audit as it was: the creator 7 and the creation date
            // stay, and the modifier 9 is recorded separately.
            Assert.Equal(7, modified.CreatedBy);
            Assert.Equal(created.CreatedDate, modified.CreatedDate);
            Assert.Equal(9, modified.ModifiedBy);

            var all = await NewService().GetAllData();
            // South was created after north, and north was modified later still, yet south is
            // listed first, so the list runs newest created first rather than by last change.
            Assert.True(all.FindIndex(r => r.Id == south) < all.FindIndex(r => r.Id == north));
            // The listed CreatedDate goes through Convert.ToDateTime and is compared by day only,
            // because its listed form need not keep the full time.
            Assert.Equal(created.CreatedDate!.Value.Date, Convert.ToDateTime(all.First(r => r.Id == north).CreatedDate).Date);

            // With a null user id no user filter applies, so page 1 of size 1 holds one row while
            // TotalItems counts every listed region.
            var page = await NewService().GetAllDataByPagination(1, 1, null);
            Assert.Single(page.Items);
            Assert.Equal(all.Count, page.TotalItems);
        }

        [Fact]
        public async Task EditingLockIsTakenByTheFirstReaderAndReleasedOnlyByIt()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            var users = unitOfWork.GetRepository<User>();
            var editor = new User { FirstName = "Asha", LastName = "Rao", UserName = "asha" + Guid.NewGuid() };
            await users.AddAsync(editor);
            await users.SaveAsync();
            var id = await CreateRegion("Locked-" + Guid.NewGuid());

            // Reading with a user id takes the editing lock for that user when nobody holds it,
            // and the lock holder's name is the user's first and last name joined by a space.
            var read = await NewService().GetDataById(id, editor.Id);
            Assert.Equal(editor.Id, read.EditingBy);
            Assert.Equal("Asha Rao", read.EditingByName);
            // A second reader (the holder's id plus 100) gets the row but does not take over the
            // lock.
            Assert.Equal(editor.Id, (await NewService().GetDataById(id, editor.Id + 100)).EditingBy);

            // A cancel by someone other than the holder leaves the lock in place, and a read
            // without a user id neither takes nor releases it.
            await NewService().CancelEditingById(id, editor.Id + 100);
            Assert.Equal(editor.Id, (await NewService().GetDataById(id)).EditingBy);
            await NewService().CancelEditingById(id, editor.Id);
            Assert.Null((await NewService().GetDataById(id)).EditingBy);
        }

        [Fact]
        public async Task GetPaginatedSearchesAndFilters()
        {
            var tag = Guid.NewGuid().ToString("N");
            await CreateRegion("East " + tag);
            await CreateRegion("West " + tag);

            // The search text differs in case from the stored name, so CommonSearch is expected to
            // match regardless of case; the tag keeps the match to one row.
            var found = await NewService().GetPaginated(new PaginationBy { CommonSearch = "EAST " + tag, PageSize = 10 });
            Assert.Equal("East " + tag, Assert.Single(found.list).Name);
            Assert.Equal(1, found.RecordCount);

            // Filters are keyed by column name, and here they select the other tagged region.
            var filtered = await NewService().GetPaginated(new PaginationBy { Filters = new() { ["Name"] = "West " + tag }, PageSize = 10 });
            Assert.Equal("West " + tag, Assert.Single(filtered.list).Name);
        }

        [Fact]
        public async Task DeleteRefusesMissingAndActiveRowsAndSoftDeletesTheRest()
        {
            var id = await CreateRegion("Old-" + Guid.NewGuid());
            // A missing id gives null, an active row gives false, and an inactive row gives true;
            // only the last case marks the row deleted, and the row is kept rather than removed.
            Assert.Null(await NewService().Delete(-1));

            await NewService().ToogleStatus(id, true);
            Assert.False(await NewService().Delete(id));

            await NewService().ToogleStatus(id, false);
            Assert.True(await NewService().Delete(id));
            Assert.True((await NewService().GetById(id)).IsDelete);
            // Soft-deleted rows drop out of GetAllData, and deleting one again gives null, as
            // though it were missing.
            Assert.DoesNotContain(await NewService().GetAllData(), r => r.Id == id);
            Assert.Null(await NewService().Delete(id));
        }
    }
}
