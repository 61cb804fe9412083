using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Services;
using Services.Common;

namespace DriveQuote.Tests
{
    /// <summary>The people, places and flows the drive flow tests make.</summary>
    public abstract class DriveFlowTestBase : IClassFixture<DatabaseFixture>
    {
        protected readonly DatabaseFixture _fixture;

        protected DriveFlowTestBase(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Holds only ids, so tests can pass a whole site into Person, Step and Forward.
        /// </summary>
        protected record Site(int Branch, int SubDepartment, int Department, int Priority);

        protected DriveFlowService NewService()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            return new(unitOfWork, _fixture.Mapper, new CommonService(unitOfWork, _fixture.Mapper));
        }

        protected Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// Reads by Id through a new unit of work, and returns null when the row is absent, which
        /// Place relies on.
        /// </summary>
        protected T Get<T>(int id) where T : class => _fixture.NewUnitOfWork().GetRepository<T>().GetById(id);

        /// <summary>
        /// Ordering by Id gives the steps in the order they were written: [0] is the creation step
        /// and Last() is the newest.
        /// </summary>
        protected List<DriveFlowDetail> Details(int headerId) =>
            _fixture.NewUnitOfWork().GetRepository<DriveFlowDetail>().FindAll(x => x.DriveFlowHeaderId == headerId).OrderBy(x => x.Id).ToList();

        /// <summary>A branch and sub-department with the flow statuses (1 pending, 2 closing, 3 open) and a priority.</summary>
        protected async Task<Site> Place()
        {
            // Every test calls Place, but the three statuses are added only once per database.
            // Their fixed ids 1, 2 and 3 are the values the asserts compare against.
            if (Get<MasterStatus>(1) == null)
            {
                await Add(new MasterStatus { Id = 1, IsDefault = true });
                await Add(new MasterStatus { Id = 2, IsClosingStatus = true });
                await Add(new MasterStatus { Id = 3 });
            }
            // Each call makes new department, sub-department, branch, region and priority rows, so
            // sites of different tests never share ids even though their names repeat.
            var department = await Add(new MasterDepartment { Name = "Service" });
            var subDepartment = await Add(new MasterSubDepartment { Name = "Repairs", MasterDepartmentId = department.Id });
            var branch = await Add(new MasterBranch { Name = "Pune", MasterRegion = new MasterRegion { Name = "West" } });
            var priority = await Add(new MasterPriority { Name = "High" });
            return new(branch.Id, subDepartment.Id, department.Id, priority.Id);
        }

        /// <summary>A user and his employee record under the same id, working at the place.</summary>
        protected async Task<int> Person(Site place, string name, int? standIn = null, bool signatureAway = false)
        {
            // A GUID suffix keeps user names unique.
            var user = await Add(new User { UserName = name + Guid.NewGuid().ToString("N"), Email = name + "@example.com" });
            await Add(new MasterEmployee { Id = user.Id, UserId = user.Id, Name = name, IsCOPSOutOfOffice = standIn != null && !signatureAway, IsSignatureOutOfOffice = signatureAway, OutOfOfficeUserId = standIn });
            // This default, active mapping is where the service finds the person's branch,
            // sub-department and department.
            await Add(new MappingDriveFlowEmployee { MasterEmployeeId = user.Id, MasterBranchId = place.Branch, MasterSubDepartmentId = place.SubDepartment, MasterDepartmentId = place.Department, IsDefault = true, IsActive = true });
            return user.Id;
        }

        protected static DriveFlowDetailVM Step(int toEmployeeId, Site place, string comment = "please check") =>
            new() { ToEmployeeId = toEmployeeId, MasterPriorityId = place.Priority, Comment = comment, ToUserBranchId = place.Branch, ToUserSubDepartmentId = place.SubDepartment };

        /// <summary>
        /// The document number is "DF-" plus the first eight hex digits of a GUID. Module and
        /// application are linked only when given.
        /// </summary>
        protected async Task<DriveFlowHeaderVM> CreateFlow(Site place, int creator, int to, string? module = null, int? application = null) =>
            await NewService().Create(new CreateDriveFlowHeaderVM { ModuleName = module, RefId = "R1", Description = "Gearbox noise", MasterApplicationId = application, Details = new() { Step(to, place) } },
                new() { new DriveFlowAttachmentVM { FileName = "photo.jpg", Path = "flows/photo.jpg" } }, "DF-" + Guid.NewGuid().ToString("N")[..8], creator);

        /// <summary>
        /// Builds an edit carrying one new step addressed to `to`. The tests pass 0 to send the
        /// flow to no one.
        /// </summary>
        protected static EditDriveFlowHeaderVM Forward(int id, int to, Site place) =>
            new() { Id = id, Description = "Gearbox noise", MasterBranchId = place.Branch, MasterSubDepartmentId = place.SubDepartment, Details = new() { Step(to, place, "forwarded") } };
    }

    public class DriveFlowServiceTests : DriveFlowTestBase
    {
        public DriveFlowServiceTests(DatabaseFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public async Task CreateSendsTheFlowToTheStandInOfAnAbsentEmployee()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var standIn = await Person(place, "Ravi");
            var away = await Person(place, "Meena", standIn);

            var flow = await CreateFlow(place, creator, away);

            var stored = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal(standIn, stored.WaitingUserId);
            Assert.Equal((int)FlowStatus.Pending, stored.MasterStatusId);
            var detail = Assert.Single(Details(flow.Id));
            // The From branch and department come from the creator's mapping in Place.
            Assert.Equal((creator, away, place.Branch, place.Department), (detail.FromEmployeeId, detail.ToEmployeeId, detail.FromUserBranchId, detail.FromUserDepartmentId));
            Assert.Equal(((int?)place.Branch, (int?)place.SubDepartment), (detail.ToUserBranchId, detail.ToUserSubDepartmentId));
            var attachment = Assert.Single(await NewService().GetAttachment(flow.Id));
            // Only the extension is checked, so the stored file name may differ from the uploaded
            // one.
            Assert.EndsWith(".jpg", attachment.FileName);
        }
        [Fact]
        public async Task ModifyForwardsTheFlowAndClosesItWhenSentToNoOne()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var first = await Person(place, "Ravi");
            var standIn = await Person(place, "Kiran");
            var second = await Person(place, "Meena", standIn);
            var flow = await CreateFlow(place, creator, first);

            var view = await NewService().GetDataById(flow.Id, first, true);
            // The view read just before is passed into Modify together with the forwarding edit.
            await NewService().Modify(Forward(flow.Id, second, place), new(), first, view);

            Assert.Equal(standIn, Get<DriveFlowHeader>(flow.Id).WaitingUserId);
            var forwarded = Details(flow.Id).Last();
            Assert.Equal((first, second, "forwarded", "Module"), (forwarded.FromEmployeeId, forwarded.ToEmployeeId, forwarded.Comment, forwarded.Scope));

            // Forwarding to 0 closes the flow and clears its waiting user. This adds a third step
            // after the creation and forward steps.
            await NewService().Modify(Forward(flow.Id, 0, place), new(), second, await NewService().GetDataById(flow.Id, second, true));

            var closed = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal((true, (int)FlowStatus.Close, (int?)null), (closed.IsClosed, closed.MasterStatusId, closed.WaitingUserId));
            Assert.Equal(3, Details(flow.Id).Count);
        }

        [Fact]
        public async Task GetDataByIdTakesTheEditingLockForTheCreatorOrTheWaitingUserUntilHeCancelsIt()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var flow = await CreateFlow(place, creator, worker);

            // A read with false by the creator takes the editing lock.
            var view = await NewService().GetDataById(flow.Id, creator, false);

            Assert.Equal((flow.DocumentNo, "Pune", "Repairs", "Pending", "Asha"), (view.DocumentNo, view.MasterBranchName, view.MasterSubDepartmentName, view.MasterStatusName, view.CreatedUserName));
            Assert.Single(view.Details);
            Assert.Single(view.Attachments);
            Assert.Equal(creator, Get<DriveFlowHeader>(flow.Id).EditingBy);
            Assert.Equal(flow.DocumentNo, Get<DriveFlowHeader>(flow.Id).DocumentNo);
            // A second read by the lock holder succeeds.
            await NewService().GetDataById(flow.Id, creator, false);
            // Another user's read throws while the lock is held. ThrowsAsync checks the exact
            // exception type.
            await Assert.ThrowsAsync<PeldaTec.Services.Common.AppValidationException>(() => NewService().GetDataById(flow.Id, worker, false));
            await NewService().CancelEditingById(flow.Id, creator);
            // Cancelling on an unknown id is expected to complete without throwing.
            await NewService().CancelEditingById(-1, creator);
            Assert.Null(Get<DriveFlowHeader>(flow.Id).EditingBy);

            // Once the lock is released, the waiting user can read the flow and takes the lock
            // himself.
            Assert.Equal(worker, (await NewService().GetDataById(flow.Id, worker, false)).WaitingUserId);
            Assert.Equal(worker, Get<DriveFlowHeader>(flow.Id).EditingBy);
        }
        [Fact]
        public async Task UpdateStatusClosesTheFlowWithTheClosingStatusAndRemarkAndReturnsItToTheCreator()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var flow = await CreateFlow(place, creator, worker);

            // Closing by status name sets the closing status 2 made in Place, stores the remark
            // and hands the flow back to its creator.
            var response = await NewService().UpdateStatus(flow.Id, "Closed", "Replaced the bearing", worker);

            var closed = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal((2, "Replaced the bearing", (int?)creator), (closed.MasterStatusId, closed.ClosingRemark, closed.WaitingUserId));
            // The message is the document number followed by " is Closed ", with a trailing space.
            Assert.Equal((true, "Asha", flow.DocumentNo + " is Closed "), (response.IsEventCompleted, response.ToEmployee, response.Message));
            var last = Details(flow.Id).Last();
            Assert.Equal((worker, creator, "Replaced the bearing", place.Department), (last.FromEmployeeId, last.ToEmployeeId, last.Comment, last.FromUserDepartmentId));
        }

        [Fact]
        public async Task ConversionsOfAFlowAreKeptInItsHistoryOnceEach()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var module = await Add(new Modules { Name = "Quotation" + Guid.NewGuid().ToString("N")[..6] });
            var flow = await CreateFlow(place, creator, await Person(place, "Ravi"));

            // The first call passes the module name padded and upper-cased; the second repeats
            // converted id 11 with the exact name. The test expects just one row for 11 across the
            // two calls, plus one for 12 from AddToConversionLog.
            await NewService().ConvertToFlowHistory(flow.DocumentNo, " " + module.Name.ToUpper(), 11);
            await NewService().ConvertToFlowHistory(flow.DocumentNo, module.Name, 11);
            await NewService().AddToConversionLog(flow.DocumentNo, module.Name, 12);

            var history = _fixture.NewUnitOfWork().GetRepository<DriveFlowConversionHistory>().FindAll(x => x.DriveFlowHeaderId == flow.Id).OrderBy(x => x.Id).ToList();
            Assert.Equal(new int?[] { 11, 12 }, history.Select(x => x.ConvertedId));
            Assert.All(history, x => Assert.Equal(module.Id, x.MasterModuleId));
            // Once the flow is converted, reading it reports the module's Id.
            Assert.Equal(module.Id, (await NewService().GetDataById(flow.Id, creator, true)).ModuleId);
        }

        [Fact]
        public async Task FlowsOpenedFromTheApiAndUpdatedThereKeepTheirTrail()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var standIn = await Person(place, "Ravi");
            var away = await Person(place, "Meena", standIn);
            var vm = new CreateDriveFlowHeaderVM { ToUserId = away, Priority = place.Priority, Comment = "look", Description = "Oil leak", MasterBranchId = place.Branch, MasterSubDepartmentId = place.SubDepartment };

            var flow = await NewService().AddDriveFlowAsync(vm, creator, "API-1", new() { new DriveFlowAttachmentVM { FileName = "a.pdf" } });

            var stored = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal((1, (int?)standIn, "API-1"), (stored.MasterStatusId, stored.WaitingUserId, stored.DocumentNo));
            Assert.Equal((creator, standIn, place.SubDepartment), (Details(flow.Id)[0].FromEmployeeId, Details(flow.Id)[0].ToEmployeeId, Details(flow.Id)[0].FromUserSubDepartmentId));
            var attachment = _fixture.NewUnitOfWork().GetRepository<DriveFlowAttachment>().Find(x => x.DriveFlowHeaderId == flow.Id);

            var view = await NewService().GetDataById(flow.Id, standIn, true);
            var edit = new EditDriveFlowHeaderVM { Id = flow.Id, ToUserId = creator, Priority = place.Priority, Comment = "done", DocumentNo = "API-1", MasterStatusId = 1, DriveFlowAttachmentList = new() { new() { Id = attachment.Id, SystemName = "scan" } } };
            await NewService().UpdateDriveFlowHeader(edit, standIn, new(), view);

            var updated = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal(((int?)creator, (int?)creator, (int?)standIn), (updated.WaitingUserId, updated.CreatedBy, updated.ModifiedBy));
            Assert.Equal((standIn, creator, "done"), (Details(flow.Id)[1].FromEmployeeId, Details(flow.Id)[1].ToEmployeeId, Details(flow.Id)[1].Comment));
            Assert.Equal("scan", Get<DriveFlowAttachment>(attachment.Id).SystemName);
        }

        [Fact]
        public async Task AnEmployeeWithoutAFlowMappingOpensAndUpdatesAFlowWithoutABranch()
        {
            var place = await Place();
            // This user has an employee row but no flow mapping.
            var user = await Add(new User { UserName = "Nina" + Guid.NewGuid().ToString("N") });
            await Add(new MasterEmployee { Id = user.Id, UserId = user.Id, Name = "Nina" });
            var flow = await NewService().AddDriveFlowAsync(new CreateDriveFlowHeaderVM { ToUserId = await Person(place, "Ravi"), Priority = place.Priority }, user.Id, "API-2", new());

            // The edit names no addressee.
            var edit = new EditDriveFlowHeaderVM { Id = flow.Id, Priority = place.Priority, Comment = "mine", DocumentNo = "API-2", MasterStatusId = 1 };
            await NewService().UpdateDriveFlowHeader(edit, user.Id, new(), await NewService().GetDataById(flow.Id, user.Id, true));

            var updated = Get<DriveFlowHeader>(flow.Id);
            // With no mapping there is no branch to copy, so MasterBranchId stays null. With no
            // addressee, the flow waits on the user himself.
            Assert.Equal(((int?)user.Id, (int?)null), (updated.WaitingUserId, updated.MasterBranchId));
            Assert.Null(Details(flow.Id)[0].FromUserBranchId);
        }

        [Fact]
        public async Task AddAsyncOpensAFlowFromAnOemTransferWithItsAttachmentLog()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var vm = new CreateDriveFlowHeaderVM { OEMTransferId = 4, OEMTransferDocumentNo = "OEM-4", WaitingUserId = worker, MasterStatusId = 3, MasterPriorityId = place.Priority, DescriptionOfFault = "No output" };

            // AddAsync is reached through IDriveFlowService. Here the status and waiting user come
            // straight from the view model.
            var flow = await ((DriveQuote.Contracts.IDriveFlowService)NewService()).AddAsync(vm, creator, "OEM-DF-4", new() { new DriveFlowAttachmentVM { FileName = "report.pdf", DisplayName = "Report" } });

            // The string names the navigation properties to load.
            var stored = _fixture.NewUnitOfWork().GetRepository<DriveFlowHeader>().All(x => x.Id == flow.Id, null, "AttachmentLog, Details").Single();
            Assert.Equal(("OEM-4", (int?)worker, 3), (stored.OEMTransferDocumentNo, stored.WaitingUserId, stored.MasterStatusId));
            // The attachment log gets a fixed comment and keeps the display name.
            // DescriptionOfFault becomes the step's description.
            Assert.Equal(("From OEM Transfer", "Report"), (stored.AttachmentLog.Single().Comment, stored.AttachmentLog.Single().DisplayName));
            Assert.Equal((creator, worker, "No output"), (stored.Details.Single().FromEmployeeId, stored.Details.Single().ToEmployeeId, stored.Details.Single().Description));
        }
        [Fact]
        public async Task ListsShowTheFlowsAndFiltersPutThemInTheWaitingUsersInbox()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var flow = await CreateFlow(place, creator, worker);
            // Filters on status 1 from today onward, as a date string.
            var filter = new ViewFlowByFilterVM { Status = 1, FromDate = DateTime.Today.ToString("yyyy-MM-dd") };

            Assert.Contains(await NewService().GetAllData(0, creator), x => x.Id == flow.Id && x.DocumentNo == flow.DocumentNo);
            Assert.Contains((await NewService().GetAllDataByPagination(0, 1, 10, creator, true)).Items, x => x.Id == flow.Id && !x.IsInbox);
            // Filters show flows in the waiting user's inbox: the worker sees the flow, and the
            // creator does not.
            var inbox = Assert.Single(await NewService().GetByFilter(filter, 0, worker), x => x.Id == flow.Id);
            Assert.Equal(("Pune", "Repairs", "Ravi", "Pending", place.Priority), (inbox.Branch, inbox.SubDepartment, inbox.ToUser, inbox.Status, inbox.Priority));
            Assert.DoesNotContain(await NewService().GetByFilter(filter, 0, creator), x => x.Id == flow.Id);
            Assert.DoesNotContain(await NewService().GetByFilter(new ViewFlowByFilterVM { Status = 2 }, 0, worker), x => x.Id == flow.Id);
            // The worker's paged filter result marks the flow as a reassignment.
            Assert.Contains((await NewService().GetByFilterPagination(1, 10, filter, 0, worker)).Items, x => x.Id == flow.Id && x.IsReassignment);
            // A second flow for the same pair lets the page-size-1 calls below prove that the
            // paging returns a single item.
            await CreateFlow(place, creator, worker);
            Assert.Single((await NewService().GetAllDataByPagination(0, 2, 1, creator, true)).Items);
            Assert.Single((await NewService().GetByFilterPagination(2, 1, filter, 0, worker)).Items);
        }

        [Fact]
        public async Task WorkAssignedHandsTheFlowsToTheEmployeeOrHisStandIn()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var standIn = await Person(place, "Ravi");
            var away = await Person(place, "Meena", standIn);
            // The flow starts addressed to its own creator.
            var flow = await CreateFlow(place, creator, creator);

            var assigned = await NewService().WorkAssigned(new WorkAssignVM { MasterEmployeeId = away, MasterBranchId = place.Branch, FlowId = new() { new() { Id = flow.Id } } }, creator);

            Assert.Equal(standIn, Assert.Single(assigned).WaitingUserId);
            Assert.Equal((int?)standIn, Get<DriveFlowHeader>(flow.Id).WaitingUserId);
            Assert.Equal((creator, standIn, place.Department), (Details(flow.Id)[1].FromEmployeeId, Details(flow.Id)[1].ToEmployeeId, Details(flow.Id)[1].FromUserDepartmentId));
        }

        [Fact]
        public async Task ChangeApprovalStatusNamesTheNextApproverOrSendsARejectionBack()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var approver = await Person(place, "Ravi");
            var flow = await CreateFlow(place, creator, approver);
            var approval = Forward(flow.Id, approver, place);
            // The forwarded step carries an Approved event.
            approval.Details[0].ApprovalEvent = ApprovalEvent.Approved;
            await NewService().Modify(approval, new(), creator, await NewService().GetDataById(flow.Id, creator, true));

            // The event name is given in lower case here.
            var approved = await NewService().ChangeApprovalStatus(flow.Id, creator, "approved", "ok");
            var rejected = await NewService().ChangeApprovalStatus(flow.Id, approver, "Rejected", "no");

            // After approval the flow waits on the approver, the final approval count is 2, and
            // the creator is named as next approver. The rejection by the approver leaves it
            // waiting on him.
            Assert.Equal(((int?)approver, 2, (int?)creator), (approved.WaitingUserId, approved.FinalApprovalCount, approved.NextApprover));
            Assert.Equal((int?)approver, rejected.WaitingUserId);
            // An unknown id must throw exactly Exception, since ThrowsAsync does not accept
            // derived types.
            await Assert.ThrowsAsync<Exception>(() => NewService().ChangeApprovalStatus(-1, creator, "Approved", ""));
        }

        [Fact]
        public async Task PendingFlowForNotificationListsTheOpenModuleFlowsWaitingOnTheEmployee()
        {
            var place = await Place();
            var worker = await Person(place, "Ravi");
            // The worker opens this flow to himself with status 3 and the Quotation module.
            var vm = new CreateDriveFlowHeaderVM { ToUserId = worker, MasterStatusId = 3, ModuleName = "Quotation", Priority = place.Priority, Description = "Quote check" };
            var open = await NewService().AddDriveFlowAsync(vm, worker, "N-1", new());
            var context = _fixture.NewContext();
            (await context.Set<DriveFlowHeader>().FindAsync(open.Id))!.Customer = new MasterCustomer { Name = "Acme" };
            await context.SaveChangesAsync();
            // This second Quotation flow to the same worker, made through Create, must not appear
            // in the notification list.
            await CreateFlow(place, await Person(place, "Asha"), worker, "Quotation");

            var pending = Assert.Single(await NewService().PendingFlowForNotification(worker));

            // The priority name, sub-department name and customer name are all resolved in the
            // notification row.
            Assert.Equal((open.Id, "High", "Ravi", "Repairs", "Quote check", "Acme"), (pending.Id, pending.Priority, pending.WaitingFor, pending.FromUserSubDepartmentName, pending.Description, pending.CustomerName));
        }

        [Fact]
        public async Task EmployeesAndAttachmentsOfAFlow()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var flow = await CreateFlow(place, creator, creator);
            var conversion = new FlowConversionAttachmentVM { HeaderId = flow.Id, moduleId = 4, FileName = "quote.pdf", FilePath = "flows/quote.pdf" };

            // Only the creator is mapped to this new site, and his name is returned in Value.
            Assert.Equal("Asha", Assert.Single(await NewService().GetEmployee(place.Branch, place.SubDepartment)).Value);
            await NewService().CreateFlowConversionAttchament(conversion);
            Assert.Equal(4, _fixture.NewUnitOfWork().GetRepository<DriveFlowConversionAttachments>().Find(x => x.HeaderId == flow.Id).ModuleId);
            var attachment = Assert.Single(await NewService().GetAttachment(flow.Id));
            // Deleting returns true, and deleting the same attachment again returns false.
            Assert.True(await NewService().DeleteAttachmentById(attachment.Id));
            Assert.Empty(await NewService().GetAttachment(flow.Id));
            Assert.False(await NewService().DeleteAttachmentById(attachment.Id));
        }

        [Fact]
        public async Task AttachmentsByHeaderTakeTheTemplatesAndTheSignedDocument()
        {
            var place = await Place();
            // The temporary folder is registered as the DocSigning folder so the service looks for
            // documents there.
            var folder = Directory.CreateTempSubdirectory("drivequote-flow-").FullName;
            await Add(new MasterFolder { Name = "DocSigning", RelativePath = folder });
            // This person's UserId equals the employee Id that Person returned.
            var flow = await NewService().AddDriveFlowAsync(new CreateDriveFlowHeaderVM { ToUserId = await Person(place, "Ravi") }, Get<MasterEmployee>(await Person(place, "Asha")).UserId, "S-1", new());
            var headers = _fixture.NewUnitOfWork().GetRepository<DriveFlowHeader>();
            var header = headers.GetById(flow.Id);
            header.FolderName = "S-1";
            // One template attachment and one plain attachment are added. Only the template is
            // expected in the result below.
            header.Attachments.Add(new DriveFlowAttachment { IsTemplate = true, DocumentPath = "t/offer.docx", MasterTemplate = new MasterTemplate { TemplateName = "Offer" } });
            header.Attachments.Add(new DriveFlowAttachment { FileName = "plain.pdf" });
            await headers.SaveAsync();
            // The unsigned and signed PDFs are named after the header's FolderName.
            File.WriteAllText(Path.Combine(folder, "S-1.pdf"), "to sign");
            Directory.CreateDirectory(Path.Combine(folder, "Signed"));
            File.WriteAllText(Path.Combine(folder, "Signed", "S-1.pdf"), "signed");

            var attachments = await NewService().GetAttachmentsByHeaderId(flow.Id);

            // The expected order is the template path, then the unsigned document, then the signed
            // one. Names are the template name, then the folder name twice.
            Assert.Equal(new[] { "t/offer.docx", Path.Combine(folder, "S-1.pdf"), Path.Combine(folder, "Signed", "S-1.pdf") }, attachments.Select(x => x.DocumentPath));
            Assert.Equal(new[] { "Offer", "S-1", "S-1" }, attachments.Select(x => x.DocumentName));
            Directory.Delete(folder, true);
        }
        [Fact]
        public async Task AReminderDueTodayIsSentOnceAndMarkedSent()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var flow = await CreateFlow(place, creator, await Person(place, "Ravi"));
            var neverModified = await CreateFlow(place, creator, await Person(place, "Meena"));
            var headers = _fixture.NewUnitOfWork().GetRepository<DriveFlowHeader>();
            // The flow was last modified three days ago, which the notification reports as
            // WaitingNumberOfDays 3.
            headers.GetById(flow.Id).ModifiedDate = DateTime.Today.AddDays(-3);
            await headers.SaveAsync();
            var reminders = new DriveFlowReminderService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            // This reminder is due today, with FollowUpCount 2 and an end date nine days out.
            var due = new CreateDriveFlowReminderVM { DriveFlowHeaderId = flow.Id, UserId = Details(flow.Id)[0].ToEmployeeId.Value, IsActive = true, Message = "any news?", NextReminderDate = DateTime.Today, EndByDate = DateTime.Today.AddDays(9), FollowUpCount = 2 };
            await reminders.Create(due, creator);
            // This reminder is due tomorrow, so sending today must skip it.
            await reminders.Create(new CreateDriveFlowReminderVM { DriveFlowHeaderId = flow.Id, UserId = due.UserId, IsActive = true, Message = "later", NextReminderDate = DateTime.Today.AddDays(1) }, creator);
            // This reminder is due today, ends after 3 sends and repeats every day. It is set on a
            // flow that was never modified.
            await reminders.Create(new CreateDriveFlowReminderVM { DriveFlowHeaderId = neverModified.Id, UserId = Details(neverModified.Id)[0].ToEmployeeId.Value, IsActive = true, Message = "new", NextReminderDate = DateTime.Today, EndAfterCount = 3, FollowUpCount = 1 }, creator);

            var notifications = await NewService().SendFlowReminderNotification();
            var sent = Assert.Single(notifications, x => x.FlowHeaderId == flow.Id);

            Assert.Equal(("Ravi", "Asha@example.com", 3, "any news?", "Pending"), (sent.WaitingFor, sent.CreatorEmail, sent.WaitingNumberOfDays, sent.Description, sent.Status));
            var fresh = Assert.Single(notifications, x => x.FlowHeaderId == neverModified.Id);
            // The never-modified flow reports 0 waiting days.
            Assert.Equal(("Meena", 0), (fresh.WaitingFor, fresh.WaitingNumberOfDays));
            // A second send on the same day no longer lists the flow.
            Assert.DoesNotContain(await NewService().SendFlowReminderNotification(), x => x.FlowHeaderId == flow.Id);
            var stored = _fixture.NewUnitOfWork().GetRepository<DriveFlowReminder>().Find(x => x.DriveFlowHeaderId == flow.Id && x.Message == "any news?");
            // After sending, the next date moves forward by FollowUpCount (today + 2), and
            // IsReminderSent is still false.
            Assert.True(stored.NextReminderDate == DateTime.Today.AddDays(2) && !stored.IsReminderSent && stored.CreatedBy == creator);
            var counted = _fixture.NewUnitOfWork().GetRepository<DriveFlowReminder>().Find(x => x.DriveFlowHeaderId == neverModified.Id);
            // EndAfterCount drops from 3 to 2, and the next date moves to today + 1.
            Assert.Equal((true, (int?)2, DateTime.Today.AddDays(1)), (counted.IsActive, counted.EndAfterCount, counted.NextReminderDate));
            await reminders.UpdateReminderSentById(stored.Id);
            Assert.True(Get<DriveFlowReminder>(stored.Id).IsReminderSent);
        }
    }

    /// <summary>Pending flows belong to applications: every flow of this class's database has one.</summary>
    public class DriveFlowPendingTests : DriveFlowTestBase
    {
        public DriveFlowPendingTests(DatabaseFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Creates a flow tied to a new application with the given status, then sets its
        /// ModifiedDate to now through another unit of work.
        /// </summary>
        private async Task<int> ApplicationFlow(Site place, int creator, int to, int status = 1)
        {
            var id = (await CreateFlow(place, creator, to, application: (await Add(new MasterApplication { MasterStatusId = status })).Id)).Id;
            var headers = _fixture.NewUnitOfWork().GetRepository<DriveFlowHeader>();
            var header = headers.GetById(id);
            header.ModifiedDate = DateTime.Now;
            await headers.SaveAsync();
            return id;
        }

        [Fact]
        public async Task PendingFlowsListOnlyTheWaitingUsersAndThoseHeSignsForAnAbsentColleague()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var standIn = await Person(place, "Ravi");
            var colleague = await Person(place, "Meena");
            var signer = await Person(place, "Kiran", standIn, signatureAway: true);
            var own = await ApplicationFlow(place, creator, standIn);
            var signers = await ApplicationFlow(place, creator, signer);
            var others = await ApplicationFlow(place, creator, colleague);
            var application = await Add(new MasterApplication { MasterStatusId = 1 });
            var oem = await ((DriveQuote.Contracts.IDriveFlowService)NewService()).AddAsync(new CreateDriveFlowHeaderVM { OEMTransferId = 5, WaitingUserId = standIn, MasterStatusId = 1, MasterPriorityId = place.Priority, MasterApplicationId = application.Id }, creator, "OEM-DF-5", null);
            Assert.Equal(application.Id, Get<DriveFlowHeader>(oem.Id).MasterApplicationId);

            Assert.Equal(new[] { own }, (await NewService().GetPendingFlowsAsync(standIn, 1)).Select(x => x.Id));
            Assert.Equal(new[] { others }, (await NewService().GetPendingFlowsAsync(colleague, 1)).Select(x => x.Id));
            var page = await NewService().GetPendingFlowsWithPaginationAsync(standIn, 1, false, 1, 10);
            // The paged query adds the flows he signs for and the OEM flow, so three ids come
            // back, sorted here for comparison.
            Assert.Equal(new[] { own, signers, oem.Id }, page.Items.Select(x => x.Id).Order());
            Assert.Equal(3, page.TotalItems);
            Assert.Single((await NewService().GetPendingFlowsWithPaginationAsync(standIn, 1, false, 2, 1)).Items);
            await ApplicationFlow(place, creator, creator, 2);
            Assert.Equal(new[] { own, signers, oem.Id }, (await NewService().GetPendingFlowsWithPaginationAsync(standIn, 1, true, 1, 10)).Items.Select(x => x.Id).Order());
            var common = new CommonService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            Assert.Equal((0, signer), (common.GetOutOfOfficeUserWithType(standIn, 1), common.GetOutOfOfficeUserWithType(standIn, 2)));
        }
    }
}
