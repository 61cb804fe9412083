/*
 * Exercises the application-shell services (modules, menus, roles, layout, lock data and document
 * numbers) against the database that the shared fixture provides. Each test first seeds rows
 * through the fixture, then builds a service over a fresh unit of work and checks what it returns.
 * Names carry a new GUID and ids come from NewId, so rows left by other tests in the same database
 * rarely match.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;
using Services;

namespace DriveQuote.Tests
{
    public class ApplicationShellTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// xUnit's IClassFixture shares one fixture instance across every test in this class, so
        /// rows persist between tests and each test must pick its own names and ids.
        /// </summary>
        private readonly DatabaseFixture _fixture;

        public ApplicationShellTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Seeds a row and hands back the stored row. Later steps read its Id, so each call is
        /// awaited before the row is used.
        /// </summary>
        private Task<T> Add<T>(T row) where T : class => _fixture.Add(row);

        /// <summary>
        /// Random.Next excludes its upper bound, so ids run from 1 to int.MaxValue - 1. This makes
        /// a clash with an id from another test unlikely but does not rule it out.
        /// </summary>
        private static int NewId() => Random.Shared.Next(1, int.MaxValue);

        [Fact]
        public async Task ModulesAreListedNewestFirstAndReadById()
        {
            var first = await Add(new Modules { Name = "Quotation " + Guid.NewGuid() });
            var second = await Add(new Modules { Name = "Disassembly " + Guid.NewGuid() });
            // A row marked IsDelete is seeded so the test can check that the listing leaves it
            // out.
            await Add(new Modules { Name = "Deleted " + Guid.NewGuid(), IsDelete = true });

            var all = await new ModuleService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData();
            // second was added after first, so newest-first ordering must place it at a lower
            // index.
            Assert.True(all.FindIndex(x => x.Id == second.Id) < all.FindIndex(x => x.Id == first.Id));
            Assert.DoesNotContain(all, x => x.Name.StartsWith("Deleted "));
            // Each service call gets a new unit of work, so the lookup by id shares no state with
            // the listing above.
            Assert.Equal(first.Name, (await new ModuleService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetDataById(first.Id)).Name);
        }

        [Fact]
        public async Task MenuTreeHoldsOnlyWhatTheRoleMayView()
        {
            var roleId = NewId();
            var masters = await Add(new Menu { Name = "Masters", Icon = "gear", Sorting = 2 });
            var reports = await Add(new Menu { Name = "Reports", Sorting = 1 });
            var region = await Add(new Menu { ParentId = masters.Id, Name = "Region", Link = "/region", Sorting = 2 });
            var branch = await Add(new Menu { ParentId = masters.Id, Name = "Branch", Link = "/branch", Sorting = 1 });
            var hidden = await Add(new Menu { ParentId = masters.Id, Name = "Hidden", Sorting = 3 });
            var sales = await Add(new Menu { ParentId = reports.Id, Name = "Sales", Sorting = 1 });
            // The role may view Region, Branch and Sales but not Hidden. Every permission is
            // active, so only IsView decides which leaves appear.
            foreach (var (menu, view) in new[] { (region, true), (branch, true), (hidden, false), (sales, true) })
            {
                await Add(new MenuPermission { RoleId = roleId, MenuId = menu.Id, IsView = view, IsActive = true });
            }

            var tree = Assert.Single(new MenuService(_fixture.NewUnitOfWork()).GetMasterMenuData(roleId)).ChildData;

            // Top menus sort by Sorting, so Reports (1) comes before Masters (2) and tree[1] is
            // Masters. Under Masters, Branch (1) precedes Region (2), and Hidden is absent because
            // it lacks view.
            Assert.Equal(new[] { "Reports", "Masters" }, tree.Select(x => x.MenuName));
            Assert.Equal("gear", tree[1].Icon);
            Assert.Equal(new[] { "Branch", "Region" }, tree[1].LeafData.Select(x => x.SubMenuName));
            Assert.Equal("/branch", tree[1].LeafData[0].Link);
            // A role with no permissions still gets the single root, but that root has no
            // children.
            Assert.Empty(Assert.Single(new MenuService(_fixture.NewUnitOfWork()).GetMasterMenuData(NewId())).ChildData);
        }

        [Fact]
        public async Task RolesArePaginatedAndSearched()
        {
            var tag = Guid.NewGuid().ToString("N");
            await Add(new Role { RoleName = "Sales " + tag });
            await Add(new Role { RoleName = "Service " + tag });

            // The search text is upper case while the stored name is not, so the test expects the
            // search to ignore case. The tag keeps the Service role and other tests' roles out of
            // the result.
            var page = await new RoleService(_fixture.NewUnitOfWork()).GetPaginated(new PaginationBy { CommonSearch = "SALES " + tag });

            Assert.Equal("Sales " + tag, Assert.Single(page.list).RoleName);
            Assert.Equal(1, page.RecordCount);
            // The page is expected to report the insert, edit and delete buttons all as enabled.
            Assert.True(page.insertbtn && page.editbtn && page.deletebtn);
        }

        [Fact]
        public async Task LayoutIsInsertedThenUpdatedInTheSameRow()
        {
            var userId = NewId();
            await new LayoutService(_fixture.NewUnitOfWork()).Upsert(new Layout { UserId = userId, PageName = "Common", Field = "Layout Settings", CreatedBy = userId });
            var inserted = await new LayoutService(_fixture.NewUnitOfWork()).GetLayout(userId);

            // This second call repeats the user, page and field with IsActive set. It must update
            // the first row rather than insert another.
            await new LayoutService(_fixture.NewUnitOfWork()).Upsert(new Layout { UserId = userId, PageName = "Common", Field = "Layout Settings", ModifiedBy = userId, IsActive = true });
            var updated = await new LayoutService(_fixture.NewUnitOfWork()).GetLayout(userId);

            Assert.Equal(inserted.Id, updated.Id);
            Assert.Equal(userId, updated.ModifiedBy);
            // Counts rows directly through the repository to prove that no duplicate was written.
            Assert.Single(_fixture.NewUnitOfWork().GetRepository<Layout>().FindAll(x => x.UserId == userId));
        }

        [Fact]
        public async Task LockDataIsKeptOnePerEmployee()
        {
            var employeeId = NewId();
            LockDataService NewService() => new(_fixture.NewUnitOfWork(), _fixture.Mapper, null);

            // The second argument is the acting user id: 3 on the first call and 4 on the second.
            await NewService().Create(new LockDataVM { MasterEmployeeId = employeeId, Value = "first", IsActive = true }, 3);
            await NewService().Create(new LockDataVM { MasterEmployeeId = employeeId, Value = "second", IsActive = true }, 4);

            Assert.Equal("second", await NewService().GetLockData(employeeId));
            var row = Assert.Single(_fixture.NewUnitOfWork().GetRepository<LockData>().FindAll(x => x.MasterEmployeeId == employeeId));
            // One row remains. CreatedBy keeps 3 from the insert, and ModifiedBy takes 4 from the
            // second call, which updated that row.
            Assert.Equal((3, 4), (row.CreatedBy, row.ModifiedBy));
            // An employee with no row reads back as null.
            Assert.Null(await NewService().GetLockData(NewId()));
        }

        [Fact]
        public async Task DocumentNumberStartsAtOneAndFollowsTheLast()
        {
            var module = await Add(new Modules { Name = "Quotation " + Guid.NewGuid() });
            // Prefix QT with Length 4 pads the number to four digits.
            await Add(new MasterAutoGeneratedNumber { ModulesId = module.Id, Prefix = "QT", Length = 4 });
            MasterAutoGeneratedNumberService NewService() => new(_fixture.NewUnitOfWork(), _fixture.Mapper);

            // With no number recorded yet, the first is 1, giving QT0001. After QT0009 is
            // recorded, the next is 9 + 1, giving QT0010.
            Assert.Equal("QT0001", await NewService().GetDocumentNumber(module.Name));
            await NewService().UpdateDocumentNumber(module.Name, "QT0009");
            Assert.Equal("QT0010", await NewService().GetDocumentNumber(module.Name));
        }
    }
}
