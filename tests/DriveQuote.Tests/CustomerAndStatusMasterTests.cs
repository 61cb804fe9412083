/*
 * Runs the customer-category, seeding-customer-category, priority, priority-order-type and status
 * services against the fixture's database. Most checks go through the shared MaintainsMaster round
 * trip. Each step gets a fresh service from New, and Stored re-reads a row to see what was
 * actually saved. The priority and status tests check that when one row is set as default or
 * closing, no other row keeps that flag.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;

namespace DriveQuote.Tests
{
    public class CustomerAndStatusMasterTests : MasterJobTestBase, IClassFixture<DatabaseFixture>
    {
        public CustomerAndStatusMasterTests(DatabaseFixture fixture) : base(fixture) { }

        [Fact]
        public Task MaintainsCustomerCategories() => MaintainsMaster<MasterCustomerCategoryService, MasterCustomerCategory>(n => new CreateMasterCustomerCategoryVM { Code = n },
            (id, n) => new EditMasterCustomerCategoryVM { Id = id, Code = n }, x => x.Code, paged: false);

        [Fact]
        public async Task MaintainsSeedingCustomerCategoriesKeepingTheirCodeAndName()
        {
            // The row is added directly with CreatedBy 4, so the later Modify can be checked for
            // leaving the creator, code and name as they were.
            var id = (await Add(new SeedingCustomerCategory { Code = "D", Value = "Dealer", CreatedBy = 4, DiscountUnit = 5 })).Id;
            var editor = await Add(new User { FirstName = "Ravi", LastName = "Kumar", UserName = Tag("ravi") });
            // GetAllData exposes the stored Value as Name.
            Assert.Contains(await New<SeedingCustomerCategoryService>().GetAllData(), x => x.Id == id && x.Name == "Dealer");
            // Reading with an editor id records that user as the editor, and EditingByName joins
            // the user's first and last names with a space.
            Assert.Equal("Ravi Kumar", (await New<SeedingCustomerCategoryService>().GetDataById(id, editor.Id)).EditingByName);

            // Cancelling with the same editor id releases the lock, so EditingBy is stored as
            // null.
            await New<SeedingCustomerCategoryService>().CancelEditingById(id, editor.Id);
            Assert.Null(Stored<SeedingCustomerCategory>(id).EditingBy);
            // The edit model carries only the discount and the active flag; the tuple below still
            // expects Code, Value and CreatedBy from the original row, with only DiscountUnit
            // changed to 12.5.
            await New<SeedingCustomerCategoryService>().Modify(new EditSeedingCustomerCategoryVM { Id = id, DiscountUnit = 12.5m, IsActive = true }, editor.Id);
            var stored = Stored<SeedingCustomerCategory>(id);
            Assert.Equal(("D", "Dealer", 12.5m, (int?)4), (stored.Code, stored.Value, stored.DiscountUnit, stored.CreatedBy));
            await MissingIdIsNull(New<SeedingCustomerCategoryService>());
        }

        [Fact]
        public Task MaintainsPriorities() => MaintainsMaster<MasterPriorityService, MasterPriority>(n => new CreateMasterPriorityVM { Name = n, Priority = 1 },
            (id, n) => new EditMasterPriorityVM { Id = id, Name = n, Priority = 2 }, x => x.Name);

        [Fact]
        public async Task OnlyTheLastPriorityMadeDefaultStaysDefault()
        {
            async Task<int> Create()
            {
                await New<MasterPriorityService>().Create(new CreateMasterPriorityVM { Name = Tag("P"), IsDefault = true }, 1);
                // Taking the first row of GetAllData relies on the newest priority being listed
                // first.
                return (await New<MasterPriorityService>().GetAllData())[0].Id;
            }
            async Task<IEnumerable<int>> Defaults() => (await New<MasterPriorityService>().GetAllData()).Where(x => x.IsDefault).Select(x => x.Id);
            // Both creations ask to be default, yet only the second stays flagged; Defaults spans
            // every stored priority, so any older default would also fail the assertion.
            int first = await Create(), second = await Create();
            Assert.Equal(new[] { second }, await Defaults());

            // Making the first priority default again through Modify moves the flag back from the
            // second.
            await New<MasterPriorityService>().Modify(new EditMasterPriorityVM { Id = first, Name = "High", IsDefault = true }, 2);
            Assert.Equal(new[] { first }, await Defaults());
        }

        [Fact]
        public Task MaintainsPriorityOrderTypes() => MaintainsMaster<MasterPriorityOrderTypeService, MasterPriorityOrderType>(n => new CreateMasterPriorityOrderTypeVM { Type = n },
            (id, n) => new EditMasterPriorityOrderTypeVM { Id = id, Type = n }, x => x.Type, paged: false);

        [Fact]
        public Task MaintainsStatuses() => MaintainsMaster<MasterStatusService, MasterStatus>(n => new CreateMasterStatusVM { Name = n },
            (id, n) => new EditMasterStatusVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public async Task OnlyOneStatusIsDefaultAndOnlyOneIsClosing()
        {
            async Task<int> Create()
            {
                await New<MasterStatusService>().Create(new CreateMasterStatusVM { Name = Tag("S"), IsDefault = true, IsClosingStatus = true }, 1);
                return (await New<MasterStatusService>().GetAllData())[0].Id;
            }
            async Task<(int, int)> Flagged()
            {
                var all = await New<MasterStatusService>().GetAllData();
                // Single throws unless exactly one status carries each flag, so this checks the
                // whole table holds one default and one closing status.
                return (all.Single(x => x.IsDefault).Id, all.Single(x => x.IsClosingStatus).Id);
            }
            // Each status is created as both default and closing, so the second one takes both
            // flags from the first.
            int first = await Create(), second = await Create();
            Assert.Equal((second, second), await Flagged());

            await New<MasterStatusService>().Modify(new EditMasterStatusVM { Id = first, Name = "Closed", IsDefault = true, IsClosingStatus = true }, 2);
            Assert.Equal((first, first), await Flagged());
        }
    }
}
