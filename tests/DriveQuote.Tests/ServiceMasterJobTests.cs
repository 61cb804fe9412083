/*
 * Checks, for each service, complaint and document master service, the same create, list, page,
 * edit and edit-lock cycle through one generic helper, Maintains. The helper reaches each service
 * by reflection and dynamic calls, because the services and their create and edit view models
 * share no common type. Each service instance comes from New, so every step runs on its own unit
 * of work. Rows carry a fresh Tag, so they can be found among rows left by other tests in the
 * shared database. The id it returns lets a test check more of the stored row afterwards.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;

namespace DriveQuote.Tests
{
    /// <summary>The master-data job of each service, complaint and document master.</summary>
    public class ServiceMasterJobTests : ServiceMasterTestBase
    {
        public ServiceMasterJobTests(DatabaseFixture fixture) : base(fixture) { }

        /// <summary>
        /// Creates two rows, lists them (newest first, or by <paramref name="field"/> when
        /// <paramref name="byField"/>), pages, modifies one and takes and releases its editing lock.
        /// <paramref name="extra"/> is the last argument of Create and Modify where they take one.
        /// </summary>
        private async Task<int> Maintains<TService>(Func<string, object> create, Func<int, string, object> edit, string field = "Name", bool byField = false, object? extra = null)
        {
            // Builds a new service on each call, typed as dynamic, so GetAllData, GetById,
            // GetDataById and CancelEditingById bind by name on any master service.
            dynamic Service() => New<TService>()!;
            // Create and Modify take a different view model type on each service, so they are
            // found by name and invoked by reflection. The arguments are the view model and the
            // user id, with extra appended as a third argument only when it is given. The result
            // is cast to Task so the caller can await it.
            Task Call(string method, object vm, int user) => (Task)typeof(TService).GetMethod(method)!.Invoke(New<TService>(), extra == null ? new object?[] { vm, user } : new[] { vm, user, extra })!;
            // Tag is a Guid in its 32-digit form, so names such as "A" plus the tag belong to this
            // run only.
            var tag = Tag();
            // Both rows are created as user 7, and the later CreatedBy checks expect that value.
            await Call("Create", create("A" + tag), 7);
            await Call("Create", create("B" + tag), 7);

            // The list is copied to a List of object so FindIndex can search it and Get can read
            // its properties by reflection.
            var all = ((IEnumerable<object>)await Service().GetAllData()).ToList();
            // Returns -1 when no row has the value, which makes the order assertion below fail.
            int Index(string value) => all.FindIndex(r => (string?)Get(r, field) == value);
            // By default the newest row comes first, so B, created second, comes before A. With
            // byField, rows come by field in ascending order: "A" plus the tag sorts before "B"
            // plus the tag.
            Assert.True(byField ? Index("A" + tag) < Index("B" + tag) : Index("B" + tag) < Index("A" + tag));
            var id = (int)Get(all[Index("A" + tag)], "Id")!;
            var created = await Service().GetById(id);
            Assert.Equal(7, (int?)created.CreatedBy);
            // Only the day is compared, and Convert.ToDateTime accepts the list's CreatedDate
            // whether it is a DateTime or a string.
            Assert.Equal(((DateTime)created.CreatedDate).Date, Convert.ToDateTime(Get(all[Index("A" + tag)], "CreatedDate")).Date);

            // Not every service has GetAllDataByPagination, so this step runs only where
            // reflection finds the method.
            var paging = typeof(TService).GetMethod("GetAllDataByPagination");
            if (paging != null)
            {
                // Page 1 with a page size of 1. A three-parameter overload gets null as its third
                // argument.
                dynamic page = await (dynamic)paging.Invoke(New<TService>(), paging.GetParameters().Length == 3 ? new object?[] { 1, 1, null } : new object[] { 1, 1 })!;
                Assert.Equal(1, (int)page.Items.Count);
                // TotalItems counts every row, not just the page, so it must equal the length of
                // the full list read above.
                Assert.Equal(all.Count, (int)page.TotalItems);
            }

            // User 9 renames row A to "C" plus the tag. The checks below show that an edit keeps
            // the creation fields and records the editor.
            await Call("Modify", edit(id, "C" + tag), 9);
            var stored = await Service().GetById(id);
            Assert.Equal("C" + tag, (string?)Get(stored, field));
            Assert.Equal(7, (int?)stored.CreatedBy);
            Assert.Equal((DateTime?)created.CreatedDate, (DateTime?)stored.CreatedDate);
            Assert.Equal(9, (int?)stored.ModifiedBy);

            // AddUser gives a unique user name each time, so its id belongs to this test alone.
            var user = await AddUser();
            // Passing a user id to GetDataById takes the edit lock for that user. The lock is
            // filled in with the user's id and the full name AddUser gives.
            var locked = await Service().GetDataById(id, (int?)user.Id);
            Assert.Equal(user.Id, (int?)locked.EditingBy);
            Assert.Equal("Asha Rao", (string)locked.EditingByName);
            // A second user id, one higher, reads the row while it is locked, and the first user
            // still holds the lock.
            Assert.Equal(user.Id, (int?)(await Service().GetDataById(id, (int?)user.Id + 1)).EditingBy);
            // A cancel by a user who does not hold the lock leaves the lock in place.
            await Service().CancelEditingById(id, user.Id + 1);
            // Reading without a user id does not take or change the lock.
            Assert.Equal(user.Id, (int?)(await Service().GetDataById(id)).EditingBy);
            await Service().CancelEditingById(id, user.Id);
            Assert.Null((int?)(await Service().GetDataById(id)).EditingBy);
            // Returns the id of the edited row so a caller can check fields that Maintains does
            // not read.
            return id;
        }

        /// <summary>
        /// Warranty types are keyed on Type. The warranty days differ between create and edit only
        /// to give the edit real data.
        /// </summary>
        [Fact]
        public Task MaintainsWarrantyTypes() => Maintains<MasterWarrantyTypeService>(n => new CreateMasterWarrantyTypeVM { Type = n, WarrantyDays = 365 }, (id, n) => new EditMasterWarrantyTypeVM { Id = id, Type = n, WarrantyDays = 730 }, "Type");

        [Fact]
        public Task MaintainsSEWFOCSupplies() => Maintains<MasterSEWFOCSupplyService>(n => new CreateMasterSEWFOCSupplyVM { Name = n }, (id, n) => new EditMasterSEWFOCSupplyVM { Id = id, Name = n });

        [Fact]
        public async Task MaintainsFOCReasons()
        {
            // A FOC reason needs a department row, so one is added first and used in both the
            // create and edit models.
            var department = await Add(new MasterDepartment { Name = "Service" });
            await Maintains<MasterFOCReasonService>(n => new CreateMasterFOCReasonVM { Name = n, MasterDepartmentId = department.Id, SeedingWarrantyCriteriaValue = "In" }, (id, n) => new EditMasterFOCReasonVM { Id = id, Name = n, MasterDepartmentId = department.Id, SeedingWarrantyCriteriaValue = "Out" });
            // Every listed reason is expected to carry the department name joined from its
            // department row.
            Assert.All((await New<MasterFOCReasonService>().GetAllData()), r => Assert.Equal("Service", r.DepartmentName));
        }

        [Fact]
        public Task MaintainsOAFailures() => Maintains<MasterOAFailureService>(n => new CreateMasterOAFailureVM { Type = n }, (id, n) => new EditMasterOAFailureVM { Id = id, Type = n }, "Type");

        [Fact]
        public Task MaintainsRejections() => Maintains<MasterRejectionService>(n => new CreateMasterRejectionVM { Name = n }, (id, n) => new EditMasterRejectionVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsUnitDamages() => Maintains<MasterUnitDamageService>(n => new CreateMasterUnitDamageVM { Name = n }, (id, n) => new EditMasterUnitDamageVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsCostsOfDisassembly() => Maintains<MasterCostOfDisassemblyService>(n => new CreateMasterCostOfDisassemblyVM { Name = n }, (id, n) => new EditMasterCostOfDisassemblyVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsMaterialGroups() => Maintains<MasterMaterialGroupService>(n => new CreateMasterMaterialGroupVM { MaterialGroup = n }, (id, n) => new EditMasterMaterialGroupVM { Id = id, MaterialGroup = n }, "MaterialGroup");

        [Fact]
        public Task MaintainsMaterialTypes() => Maintains<MasterMaterialTypeService>(n => new CreateMasterMaterialTypeVM { Type = n, CommonTermFactor = 1.2m }, (id, n) => new EditMasterMaterialTypeVM { Id = id, Type = n, CommonTermFactor = 1.5m }, "Type");

        [Fact]
        public Task MaintainsSparePartLists() => Maintains<MasterSparePartListService>(n => new CreateMasterSparePartListVM { PartNumber = n, MaterialGroup = "Gear" }, (id, n) => new EditMasterSparePartListVM { Id = id, PartNumber = n, MaterialGroup = "Gear" }, "PartNumber");

        [Fact]
        public Task MaintainsBoxTypes() => Maintains<MasterBoxTypeService>(n => new CreateMasterBoxTypeVM { Name = n }, (id, n) => new EditMasterBoxTypeVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsBackupTypes() => Maintains<MasterBackupTypeService>(n => new CreateMasterBackupTypeVM { Type = n, ShortName = "BT" }, (id, n) => new EditMasterBackupTypeVM { Id = id, Type = n, ShortName = "BT" }, "Type");

        [Fact]
        public Task MaintainsAttachmentTypes() => Maintains<MasterAttachmentTypeService>(n => new CreateMasterAttachmentTypeVM { Type = n }, (id, n) => new EditMasterAttachmentTypeVM { Id = id, Type = n }, "Type");

        [Fact]
        public async Task MaintainsSubAttachmentTypes()
        {
            var parent = await Add(new MasterAttachmentType { Type = "Drawing" });
            // A sub attachment type points at a parent attachment type added just before.
            await Maintains<MasterSubAttachmentTypeService>(n => new CreateMasterSubAttachmentTypeVM { Type = n, MasterAttachmentTypeId = parent.Id }, (id, n) => new EditMasterSubAttachmentTypeVM { Id = id, Type = n, MasterAttachmentTypeId = parent.Id }, "Type");
            // The listing joins the parent's Type into AttachmentType.
            Assert.All((await New<MasterSubAttachmentTypeService>().GetAllData()), r => Assert.Equal("Drawing", r.AttachmentType));
        }

        [Fact]
        public Task MaintainsDocumentTypes() => Maintains<MasterDocumentTypeService>(n => new CreateMasterDocumentTypeVM { Type = n }, (id, n) => new EditMasterDocumentTypeVM { Id = id, Type = n }, "Type");

        /// <summary>
        /// The document type is the same in both models, so only FinalApprover tells the rows
        /// apart.
        /// </summary>
        [Fact]
        public Task MaintainsDocumentFinalApprovers() => Maintains<MasterDocumentFinalApproverService>(n => new CreateMasterDocumentFinalApproverVM { DocumentType = "COPS", FinalApprover = n }, (id, n) => new EditMasterDocumentFinalApproverVM { Id = id, DocumentType = "COPS", FinalApprover = n }, "FinalApprover");

        /// <summary>
        /// Only the edit model sets IsAttachmentVerify.
        /// </summary>
        [Fact]
        public Task MaintainsAmendmentTypes() => Maintains<MasterAmendmentTypeService>(n => new CreateMasterAmendmentTypeVM { Type = n, ShortName = "AT" }, (id, n) => new EditMasterAmendmentTypeVM { Id = id, Type = n, ShortName = "AT", IsAttachmentVerify = true }, "Type");

        [Fact]
        public async Task MaintainsAmendmentTypeDetails()
        {
            var parent = await Add(new MasterAmendmentType { Type = "Price" });
            // An amendment type detail points at its parent amendment type, whose Type the listing
            // shows as AmendmentType.
            await Maintains<MasterAmendmentTypeDetailService>(n => new CreateMasterAmendmentTypeDetailVM { Type = n, MasterAmendmentTypeId = parent.Id }, (id, n) => new EditMasterAmendmentTypeDetailVM { Id = id, Type = n, MasterAmendmentTypeId = parent.Id }, "Type");
            Assert.All((await New<MasterAmendmentTypeDetailService>().GetAllData()), r => Assert.Equal("Price", r.AmendmentType));
        }

        [Fact]
        public async Task MaintainsClosingRemarks()
        {
            var module = await Add(new Modules { Name = "Quotation" });
            // A closing remark belongs to a module row and is keyed on Remarks.
            await Maintains<MasterClosingRemarkService>(n => new CreateMasterClosingRemarkVM { Remarks = n, ModulesId = module.Id }, (id, n) => new EditMasterClosingRemarkVM { Id = id, Remarks = n, ModulesId = module.Id }, "Remarks");
            Assert.All((await New<MasterClosingRemarkService>().GetAllData()), r => Assert.Equal("Quotation", r.ModuleName));
        }

        /// <summary>
        /// Complaint types are the only master here listed by field instead of newest first, so
        /// byField is set.
        /// </summary>
        [Fact]
        public Task MaintainsComplaintTypes() => Maintains<MasterComplaintTypeService>(n => new CreateMasterComplaintTypeVM { Type = n }, (id, n) => new EditMasterComplaintTypeVM { Id = id, Type = n }, "Type", byField: true);

        [Fact]
        public Task MaintainsComplaintCodesForCause() => Maintains<MasterComplaintCodeForCauseService>(n => new CreateMasterComplaintCodeForCauseVM { Code = n }, (id, n) => new EditMasterComplaintCodeForCauseVM { Id = id, Code = n }, "Code");

        [Fact]
        public Task MaintainsComplaintDocumentTypes() => Maintains<MasterComplaintDocumentTypeService>(n => new CreateMasterComplaintDocumentTypeVM { Name = n }, (id, n) => new EditMasterComplaintDocumentTypeVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsCodesOfNature() => Maintains<MasterCodeofNatureService>(n => new CreateMasterCodeofNatureVM { Name = n }, (id, n) => new EditMasterCodeofNatureVM { Id = id, Name = n });

        [Fact]
        public Task MaintainsNatureRootCauses() => Maintains<MasterNatureRootCauseService>(n => new CreateMasterNatureRootCauseVM { Name = n }, (id, n) => new EditMasterNatureRootCauseVM { Id = id, Name = n });

        [Fact]
        public async Task MaintainsLinksWithTheirFile()
        {
            // Creating and modifying a link take a file view model as a third argument, passed
            // through extra.
            var id = await Maintains<MasterLinkService>(n => new CreateMasterLinkVM { Name = n, ReferenceLink = "https://example.org" }, (id, n) => new EditMasterLinkVM { Id = id, Name = n }, extra: new MasterLinkFileVM { FileName = "guide.pdf", FilePath = "links/guide.pdf" });
            // The stored link's FilePath comes from the file view model passed as extra.
            Assert.Equal("links/guide.pdf", (await New<MasterLinkService>().GetById(id)).FilePath);
        }
    }
}
