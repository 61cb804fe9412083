/*
 * Checks the master-service methods beyond plain maintenance: lookups by criteria, parent or
 * module, filtered paging, selection lists, the single default closing remark, and reads of a
 * missing id. Each test adds its own rows straight through the fixture. It then reads them back
 * through a new service instance, so the service sees only committed data. Names and criteria
 * carry a Tag, so only this test's rows match, and lists shared with other tests are narrowed to
 * those rows before comparing.
 */
using DriveQuote.Services.Common;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using PeldaTec.Entities.Models;
using PeldaTec.Services;

namespace DriveQuote.Tests
{
    /// <summary>The rules of the extra methods of the service, complaint and document masters.</summary>
    public class ServiceMasterRuleTests : ServiceMasterTestBase
    {
        public ServiceMasterRuleTests(DatabaseFixture fixture) : base(fixture) { }

        [Fact]
        public async Task FOCReasonsOfACriteriaAreTheActiveOnesOfTheEmployeesDepartment()
        {
            // The criteria value is unique to this run, so only the four reasons added below can
            // match it.
            var criteria = "Within " + Tag();
            var service = await Add(new MasterDepartment { Name = "Service" });
            var sales = await Add(new MasterDepartment { Name = "Sales" });
            var user = await AddUser();
            // Linking the user to the Service department through an employee row is what lets the
            // lookup limit reasons to that department.
            await Add(new MasterEmployee { UserId = user.Id, MasterDepartmentId = service.Id });
            Task Reason(string name, int department, string criteria, bool active = true) => Add(new MasterFOCReason { Name = name, MasterDepartmentId = department, SeedingWarrantyCriteriaValue = criteria, IsActive = active });
            await Reason("Leak", service.Id, criteria);
            await Reason("Noise", sales.Id, criteria);
            await Reason("Heat", service.Id, "Beyond");
            await Reason("Old", service.Id, criteria, false);

            // With a user id, the lookup keeps only active reasons of the criteria in the user's
            // department. Noise is in another department, Heat has another criteria, and Old is
            // inactive, so only Leak remains.
            Assert.Equal(new[] { "Leak" }, New<MasterFOCReasonService>().GetDataByWarrantyCriteria(criteria, user.Id).Select(r => r.Value));
            // With no user, the department limit is dropped, so both active reasons of the
            // criteria come back. They are sorted because their order is not part of the rule.
            Assert.Equal(new[] { "Leak", "Noise" }, New<MasterFOCReasonService>().GetDataByWarrantyCriteria(criteria, null).Select(r => r.Value).Order());
        }

        [Fact]
        public async Task MaterialGroupsAreFilteredByPartOfTheirName()
        {
            var tag = Tag();
            await Add(new MasterMaterialGroup { MaterialGroup = "Gear " + tag, CreatedDate = new DateTime(2024, 5, 1, 9, 30, 0) });
            await Add(new MasterMaterialGroup { MaterialGroup = "Motor " + tag });
            await Add(new MasterMaterialGroup { MaterialGroup = "Spur gear " + tag, IsDelete = true });

            // The filter " EAR " plus the upper-cased tag is trimmed and compared without case as
            // part of the name. It matches "Gear " plus the tag and "Spur gear " plus the tag, but
            // the second is deleted, so one row remains.
            var page = await New<MasterMaterialGroupService>().GetByFilterPagination(1, 10, new ViewMaterialGroupByFilterVM { MaterialGroup = " EAR " + tag.ToUpper() });
            Assert.Equal(1, page.TotalItems);
            // CreatedDate comes back as the string DateFormatConverter makes from the stored
            // value.
            Assert.Equal(new DateFormatConverter().FormatDateTime(new DateTime(2024, 5, 1, 9, 30, 0)), Assert.Single(page.Items).CreatedDate);
        }

        [Fact]
        public async Task SparePartsAreFilteredByPartNumberAndMaterialGroup()
        {
            var tag = Tag();
            await Add(new MasterSparePartList { PartNumber = "P1" + tag, PartNumber1 = "P1" + tag, MaterialGroup = "Gear" + tag });
            await Add(new MasterSparePartList { PartNumber = "P2" + tag, PartNumber1 = "P2" + tag, MaterialGroup = "Gear" + tag });
            await Add(new MasterSparePartList { PartNumber = "P3" + tag, PartNumber1 = "P3" + tag, MaterialGroup = "Motor" + tag });
            // Returns the part numbers of the first page of up to ten, sorted, so results can be
            // compared whatever the paging order.
            async Task<IEnumerable<string?>> Find(ViewSparePartByFilterVM filter) => (await New<MasterSparePartListService>().GetByFilterPagination(1, 10, filter)).Items.Select(p => p.PartNumber).Order();

            // A material group filter with a leading space and in upper case still matches both
            // gear parts, so it is trimmed and compared without case.
            Assert.Equal(new[] { "P1" + tag, "P2" + tag }, await Find(new ViewSparePartByFilterVM { MaterialGroup = " GEAR" + tag.ToUpper() }));
            // Both filters apply together: the part number picks P2 out of the two gear parts.
            Assert.Equal(new[] { "P2" + tag }, await Find(new ViewSparePartByFilterVM { PartNumber = "p2" + tag, MaterialGroup = "gear" + tag }));
            await Add(new MasterSparePartList { PartNumber = "P4" + tag, PartNumber1 = "Q4" + tag, MaterialGroup = "Motor" + tag });
            // P4 has a PartNumber1 that differs from its PartNumber, so this search and the next
            // show that either column matches.
            Assert.Equal(new[] { "P4" + tag }, await Find(new ViewSparePartByFilterVM { PartNumber = "P4" + tag }));
            Assert.Equal(new[] { "P4" + tag }, await Find(new ViewSparePartByFilterVM { PartNumber = "Q4" + tag }));
        }

        [Theory]
        [InlineData(typeof(MasterCodeofNatureService))]
        [InlineData(typeof(ConfigureTagContentService))]
        [InlineData(typeof(MasterSEWFOCSupplyService))]
        [InlineData(typeof(MasterRejectionService))]
        [InlineData(typeof(MasterClosingRemarkService))]
        [InlineData(typeof(MasterSubAttachmentTypeService))]
        public async Task AMissingIdHasNoDataAndNoLockToCancel(Type type)
        {
            // Each service is built directly from its type with the fixture's unit of work and
            // mapper. int.MaxValue serves as an id that no row is expected to have.
            object Call(string method, int? user) => type.GetMethod(method)!.Invoke(Activator.CreateInstance(type, _fixture.NewUnitOfWork(), _fixture.Mapper), new object?[] { int.MaxValue, user })!;
            // The task types differ between services, so the result is awaited through dynamic.
            object? data = await (dynamic)Call("GetDataById", 7);
            Assert.Null(data);
            // The cancel on a missing id only has to complete without throwing.
            await (Task)Call("CancelEditingById", 7);
        }

        /// <summary>A selection list holds the active rows not deleted, by name.</summary>
        private async Task ListsActiveRowsByName<TService>(Func<string, bool, bool, object> row, Func<TService, Task<List<SelectionDataVM>>> list)
        {
            // Rows are added with B before A, and C is inactive while D is deleted, so the
            // expected result tests order, activity and deletion at once.
            var tag = Tag();
            foreach (var (name, active, deleted) in new[] { ("B", true, false), ("A", true, false), ("C", false, false), ("D", true, true) })
            {
                // The row is typed dynamic so Add binds to the entity's own type at run time.
                await Add((dynamic)row(name + tag, active, deleted));
            }
            // Only values ending in the tag are compared, because the list also holds rows from
            // other tests.
            Assert.Equal(new[] { "A" + tag, "B" + tag }, (await list(New<TService>())).Select(r => r.Value).Where(v => v!.EndsWith(tag)));
        }

        [Fact]
        public Task BoxTypeListHoldsActiveRowsByName() => ListsActiveRowsByName<MasterBoxTypeService>((n, a, d) => new MasterBoxType { Name = n, IsActive = a, IsDelete = d }, s => s.GetAllBoxTypeList());

        [Fact]
        public Task ComplaintDocumentTypeListHoldsActiveRowsByName() => ListsActiveRowsByName<MasterComplaintDocumentTypeService>((n, a, d) => new MasterComplaintDocumentType { Name = n, IsActive = a, IsDelete = d }, s => s.GetAllComplaintDocumentTypeList());

        [Fact]
        public Task CodeOfNatureListHoldsActiveRowsByName() => ListsActiveRowsByName<MasterCodeofNatureService>((n, a, d) => new MasterCodeofNature { Name = n, IsActive = a, IsDelete = d }, s => s.GetAllCodeofNatureList());

        [Fact]
        public Task NatureRootCauseListHoldsActiveRowsByName() => ListsActiveRowsByName<MasterNatureRootCauseService>((n, a, d) => new MasterNatureRootCause { Name = n, IsActive = a, IsDelete = d }, s => s.GetAllNatureRootCauseList());

        [Fact]
        public async Task SubAttachmentTypesOfAnAttachmentTypeAreItsActiveOnes()
        {
            var drawing = await Add(new MasterAttachmentType { Type = "Drawing" });
            var invoice = await Add(new MasterAttachmentType { Type = "Invoice" });
            await Add(new MasterSubAttachmentType { MasterAttachmentTypeId = drawing.Id, Type = "GA", IsActive = true });
            await Add(new MasterSubAttachmentType { MasterAttachmentTypeId = drawing.Id, Type = "Old", IsActive = false });
            await Add(new MasterSubAttachmentType { MasterAttachmentTypeId = invoice.Id, Type = "Copy", IsActive = true });

            // Old is inactive and Copy belongs to the other attachment type, so only GA remains.
            Assert.Equal(new[] { "GA" }, New<MasterSubAttachmentTypeService>().GetDataByAttachmentTypeId(drawing.Id).Select(r => r.Value));
        }

        [Fact]
        public async Task AmendmentTypeDetailsOfAnAmendmentTypeAreItsActiveOnes()
        {
            var price = await Add(new MasterAmendmentType { Type = "Price" });
            var terms = await Add(new MasterAmendmentType { Type = "Terms" });
            await Add(new MasterAmendmentTypeDetail { MasterAmendmentTypeId = price.Id, Type = "Discount", IsActive = true });
            // This detail is active but deleted, and the lookup leaves it out.
            await Add(new MasterAmendmentTypeDetail { MasterAmendmentTypeId = price.Id, Type = "Old", IsActive = true, IsDelete = true });
            await Add(new MasterAmendmentTypeDetail { MasterAmendmentTypeId = terms.Id, Type = "Payment", IsActive = true });

            Assert.Equal(new[] { "Discount" }, New<MasterAmendmentTypeDetailService>().GetDataByAmendmentTypeId(price.Id).Select(r => r.Value));
        }

        [Fact]
        public async Task OnlyOneClosingRemarkOfAModuleIsTheDefault()
        {
            var module = await Add(new Modules { Name = "COPS" });
            async Task<IEnumerable<string?>> Defaults() => (await New<MasterClosingRemarkService>().GetAllData()).Where(r => r.ModulesId == module.Id && r.IsDefault).Select(r => r.Remarks);
            await New<MasterClosingRemarkService>().Create(new CreateMasterClosingRemarkVM { ModulesId = module.Id, Remarks = "First", IsDefault = true }, 1);
            await New<MasterClosingRemarkService>().Create(new CreateMasterClosingRemarkVM { ModulesId = module.Id, Remarks = "Second", IsDefault = true }, 1);
            // Creating a second default for the module clears the first, so only Second is
            // default.
            Assert.Equal(new[] { "Second" }, await Defaults());

            var first = (await New<MasterClosingRemarkService>().GetAllData()).Single(r => r.ModulesId == module.Id && r.Remarks == "First").Id;
            // Modifying First to be the default clears Second in turn.
            await New<MasterClosingRemarkService>().Modify(new EditMasterClosingRemarkVM { Id = first, ModulesId = module.Id, Remarks = "First", IsDefault = true }, 2);
            Assert.Equal(new[] { "First" }, await Defaults());
        }

        [Fact]
        public async Task ClosingRemarksAreListedByModuleName()
        {
            var tag = Tag();
            var cops = await Add(new Modules { Name = "COPS" + tag });
            var flow = await Add(new Modules { Name = "DriveFlow" + tag });
            await Add(new MasterClosingRemark { ModulesId = cops.Id, Remarks = "Delivered" });
            await Add(new MasterClosingRemark { ModulesId = cops.Id, Remarks = "Gone", IsDelete = true });
            await Add(new MasterClosingRemark { ModulesId = flow.Id, Remarks = "Closed" });

            // The lookup takes the module's name, not its id, and leaves out the deleted remark.
            Assert.Equal(new[] { "Delivered" }, (await New<MasterClosingRemarkService>().GetDataByModule("COPS" + tag)).Select(r => r.Remarks));
            // The modules list is expected to contain the Quotation member of
            // ClosingRemarkModuleEnum, with its name as the value.
            Assert.Contains(await New<MasterClosingRemarkService>().GetModulesList(), m => m.Id == (int)ClosingRemarkModuleEnum.Quotation && m.Value == "Quotation");
        }
    }
}
