/*
 * Tests the organisation masters through a shared base class that supplies Add, Tag, New and the
 * common MaintainsMaster check. Most masters go through MaintainsMaster, which is given a builder
 * for the create model, a builder for the edit model from an id and a name, and the field holding
 * the name. The remaining tests seed rows directly with Add and check the lookup lists, paged
 * search and filters that each service adds. Tag gives names unique to a test, so rows from other
 * tests in the shared database stay out of each result.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;

namespace DriveQuote.Tests
{
    public class OrganisationMasterTests : MasterJobTestBase, IClassFixture<DatabaseFixture>
    {
        public OrganisationMasterTests(DatabaseFixture fixture) : base(fixture) { }

        /// <summary>
        /// Each call makes a new region with a tagged name and returns its id.
        /// </summary>
        private async Task<int> Region() => (await Add(new MasterRegion { Name = Tag("Region") })).Id;

        /// <summary>
        /// A branch is active unless told otherwise; when an employee id is given, the mapping row
        /// goes into the branch's own collection so that one Add stores both.
        /// </summary>
        private async Task<int> Branch(int regionId, int? employeeId = null, bool active = true)
        {
            var branch = new MasterBranch { Name = Tag("Branch"), MasterRegionId = regionId, IsActive = active };
            if (employeeId != null) branch.MappingEmployeeBranch.Add(new MappingEmployeeBranch { MasterEmployeeId = employeeId.Value });
            return (await Add(branch)).Id;
        }

        /// <summary>
        /// Ids are sorted ascending so that comparisons don't depend on the service's order; the
        /// expected arrays list ids in creation order and so rely on later rows getting higher ids.
        /// </summary>
        private static int[] Ids(IEnumerable<SelectionDataVM> list) => list.Select(x => x.Id).Order().ToArray();

        [Fact]
        public async Task MaintainsBranches()
        {
            var region = await Region();
            // allDataByUser is set for branches, whose GetAllData takes a user id, as the next
            // test shows.
            await MaintainsMaster<MasterBranchService, MasterBranch>(n => new CreateBranchVM { Name = n, MasterRegionId = region },
                (id, n) => new EditBranchVM { Id = id, Name = n, MasterRegionId = region }, x => x.Name, allDataByUser: true);
        }

        [Fact]
        public async Task BranchListsKeepToTheGivenRegionsAndToTheUsersBranches()
        {
            int r1 = await Region(), r2 = await Region(), r3 = await Region();
            // A random user id gives this employee a user no other row is likely to share, so only
            // its own branch mapping applies.
            var employee = await Add(new MasterEmployee { UserId = Random.Shared.Next(1, int.MaxValue) });
            int b1 = await Branch(r1), b2 = await Branch(r2, employee.Id);
            await Branch(r3);
            // An inactive branch in a requested region and an active one in a region not asked for
            // must both be left out.
            await Branch(r1, active: false);

            // Only the active branches of r1 and r2 come back, that is b1 and b2.
            Assert.Equal(new[] { b1, b2 }, Ids(New<MasterBranchService>().GetDataByRegionIds(new[] { r1, r2 })));
            // With a user id, both GetAllData and the paged list keep to the branches mapped to
            // that user's employee, here only b2.
            Assert.Equal(b2, Assert.Single(await New<MasterBranchService>().GetAllData(employee.UserId)).Id);
            Assert.Equal(b2, Assert.Single((await New<MasterBranchService>().GetAllDataByPagination(1, 10, employee.UserId)).Items).Id);
        }

        [Fact]
        public async Task MaintainsStates()
        {
            var country = (await Add(new MasterCountry { Name = Tag("Country") })).Id;
            await MaintainsMaster<MasterStateService, MasterState>(n => new CreateMasterStateVM { Name = n, MasterCountryId = country },
                (id, n) => new EditMasterStateVM { Id = id, Name = n, MasterCountryId = country }, x => x.Name);
        }

        [Fact]
        public async Task StatesOfACountryAreListedWithTheirSapCode()
        {
            int country = (await Add(new MasterCountry { Name = Tag("Country") })).Id, other = (await Add(new MasterCountry())).Id;
            // The SAP code is shown in brackets after the name only when present: Goa with code 30
            // becomes "Goa (30)", while Delhi without one stays "Delhi".
            await Add(new MasterState { Name = "Goa", SapCode = "30", MasterCountryId = country, IsActive = true });
            await Add(new MasterState { Name = "Delhi", MasterCountryId = country, IsActive = true });
            // The inactive state and the state of the other country are expected to be left out.
            await Add(new MasterState { Name = "Closed", MasterCountryId = country, IsActive = false });
            await Add(new MasterState { Name = "Elsewhere", MasterCountryId = other, IsActive = true });

            var states = New<MasterStateService>().GetDataByCountryId(country).Select(x => x.Value);
            // The values are sorted before comparing, so the service's order does not matter.
            Assert.Equal(new[] { "Delhi", "Goa (30)" }, states.Order());
        }

        /// <summary>
        /// Both services are expected to return null for an id that has no row.
        /// </summary>
        [Fact]
        public Task AMissingStateOrCategoryIsNull() => MissingIdIsNull(New<MasterStateService>(), New<MasterCategoryService>());

        [Fact]
        public Task MaintainsCountries() => MaintainsMaster<MasterCountryService, MasterCountry>(n => new CreateMasterCountryVM { Name = n },
            (id, n) => new EditMasterCountryVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public async Task MaintainsSalesOffices()
        {
            var branch = await Branch(await Region());
            await MaintainsMaster<MasterSalesOfficeService, MasterSalesOffice>(n => new CreateMasterSalesOfficeVM { Name = n, MasterBranchId = branch },
                (id, n) => new EditMasterSalesOfficeVM { Id = id, Name = n, MasterBranchId = branch }, x => x.Name);
        }

        [Fact]
        public async Task SalesOfficeModifyReplacesItsMailEmployeesAndBranchListsKeepToTheBranches()
        {
            // name is a counter that the local function increments, so each office in this test
            // gets its own tagged name.
            int branch = await Branch(await Region()), other = await Branch(await Region()), name = 0;
            async Task<int> Office(int branchId, params int[] employees)
            {
                var office = new CreateMasterSalesOfficeVM { Name = Tag("Office" + name++), MasterBranchId = branchId };
                // The employee ids passed in become the office's mail employee rows.
                office.EmployeeIds.AddRange(employees.Select(e => new SalesOfficeEmployeeEmail { MasterEmployeeId = e }));
                await New<MasterSalesOfficeService>().Create(office, 1);
                // The new office's id is found by its unique name in GetAllData.
                return (await New<MasterSalesOfficeService>().GetAllData()).First(x => x.Name == office.Name).Id;
            }
            int id = await Office(branch, 1, 2);
            int second = await Office(branch);
            await Office(other);

            var edit = new EditMasterSalesOfficeVM { Id = id, Name = "Pune", MasterBranchId = branch, IsActive = true };
            edit.EmployeeIds.Add(new SalesOfficeEmployeeEmail { MasterEmployeeId = 3 });
            // Modify replaces the mail employees 1 and 2 with 3 instead of adding 3 to them.
            await New<MasterSalesOfficeService>().Modify(edit, 2);

            var office = await New<MasterSalesOfficeService>().GetDataById(id);
            Assert.Equal(3, Assert.Single(office.EmployeeIds).MasterEmployeeId);
            // Only the offices of the given branch come back; the third office, under the other
            // branch, does not.
            Assert.Equal(new[] { id, second }, Ids(New<MasterSalesOfficeService>().GetDataByBranchIds(new[] { branch })).Order());
        }

        [Fact]
        public Task MaintainsDepartments() => MaintainsMaster<MasterDepartmentService, MasterDepartment>(n => new CreateMasterDepartmentVM { Name = n },
            (id, n) => new EditMasterDepartmentVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public async Task MaintainsSubDepartments()
        {
            var department = (await Add(new MasterDepartment { Name = Tag("Dept") })).Id;
            await MaintainsMaster<MasterSubDepartmentService, MasterSubDepartment>(n => new CreateMasterSubDepartment { Name = n, MasterDepartmentId = department },
                (id, n) => new EditMasterSubDepartment { Id = id, Name = n, MasterDepartmentId = department }, x => x.Name);
        }

        [Fact]
        public async Task SubDepartmentsAreListedForTheGivenDepartmentsOnly()
        {
            int d1 = (await Add(new MasterDepartment())).Id, d2 = (await Add(new MasterDepartment())).Id, d3 = (await Add(new MasterDepartment())).Id;
            int s1 = (await Add(new MasterSubDepartment { MasterDepartmentId = d1, IsActive = true })).Id;
            int s2 = (await Add(new MasterSubDepartment { MasterDepartmentId = d2, IsActive = true })).Id;
            await Add(new MasterSubDepartment { MasterDepartmentId = d3, IsActive = true });
            // The deleted sub-department under d1 is excluded, and so is the one under d3, which
            // was not asked for.
            await Add(new MasterSubDepartment { MasterDepartmentId = d1, IsActive = true, IsDelete = true });

            Assert.Equal(new[] { s1, s2 }, Ids(New<MasterSubDepartmentService>().GetDataByDepartmentIds(new[] { d1, d2 })));
        }

        [Fact]
        public async Task MaintainsDesignationsWithTheOrderOfTheirLevel()
        {
            string l1 = Tag("L"), l2 = Tag("L");
            // Two levels with orders 3 and 5 are seeded; the designation is created on the first
            // and edited onto the second.
            await Add(new SeedingDesignationLevel { Value = l1, Order = 3 });
            await Add(new SeedingDesignationLevel { Value = l2, Order = 5 });
            var id = await MaintainsMaster<MasterDesignationService, MasterDesignation>(n => new CreateMasterDesignationVM { Code = n, SeedingDesignationLevelValue = l1 },
                (id, n) => new EditMasterDesignationVM { Id = id, Code = n, SeedingDesignationLevelValue = l2 }, x => x.Code);
            // The stored designation carries the order of its current level, 5 and not 3, so the
            // order follows the level when the designation is modified.
            Assert.Equal(5, Stored<MasterDesignation>(id).SeedingDesignationLevelOrder);
        }

        [Fact]
        public Task MaintainsIndustryTypes() => MaintainsMaster<MasterIndustryTypeService, MasterIndustryType>(n => new CreateMasterIndustryTypeVM { Type = n },
            (id, n) => new EditMasterIndustryTypeVM { Id = id, Type = n }, x => x.Type);

        [Fact]
        public async Task IndustryTypesArePagedBySearch()
        {
            var tag = Tag("Steel");
            // The SapCode given at creation is expected back in the paged row.
            await New<MasterIndustryTypeService>().Create(new CreateMasterIndustryTypeVM { Type = tag, SapCode = "S1" }, 1);
            await New<MasterIndustryTypeService>().Create(new CreateMasterIndustryTypeVM { Type = Tag("Cement") }, 1);

            // The search is upper-cased, so matching is expected to ignore case; the other tagged
            // type holds a different word and stays out.
            var found = await New<MasterIndustryTypeService>().GetPaginated(new PaginationBy { CommonSearch = tag.ToUpper() });
            Assert.Equal("S1", Assert.Single(found.list).SapCode);
            Assert.Equal(1, found.RecordCount);
        }

        [Fact]
        public Task MaintainsApplications() => MaintainsMaster<MasterApplicationService, MasterApplication>(n => new CreateMasterApplicationVM { Name = n },
            (id, n) => new EditMasterApplicationVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public async Task ApplicationsArePagedBySearchAndFilter()
        {
            string crane = Tag("Crane"), hoist = Tag("Hoist");
            await New<MasterApplicationService>().Create(new CreateMasterApplicationVM { Name = crane }, 1);
            await New<MasterApplicationService>().Create(new CreateMasterApplicationVM { Name = hoist }, 1);

            // Here the search is lower-cased, and the Name filter picks out the second row by its
            // value.
            var found = await New<MasterApplicationService>().GetPaginated(new PaginationBy { CommonSearch = crane.ToLower() });
            Assert.Equal(crane, Assert.Single(found.list).Name);
            var filtered = await New<MasterApplicationService>().GetPaginated(new PaginationBy { Filters = new() { ["Name"] = hoist } });
            Assert.Equal(hoist, Assert.Single(filtered.list).Name);
        }

        [Fact]
        public Task MaintainsCategories() => MaintainsMaster<MasterCategoryService, MasterCategory>(n => new CreateMasterCategoryVM { Name = n },
            (id, n) => new EditMasterCategoryVM { Id = id, Name = n }, x => x.Name);
    }
}
