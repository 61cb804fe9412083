/*
 * Tests CopsService's COPS headers: creation with attachments and history, lookups by subject,
 * message id and e-mail, filtering and paging, and load counts by branch. It also covers choosing
 * the next handling user, transfer, accept, forced closing, and conversion of order numbers into
 * flows. A final test covers MailLogCOPSService. Each employee gets its own User and, optionally,
 * branch mappings. Some calls take the User id and others the employee Id, while WaitingUserId and
 * history rows hold employee ids. Every call uses a service on a fresh unit of work, and Stored
 * rereads the header with its history, order numbers and attachments.
 */
using DriveQuote.Services.Common;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.ViewModel;
using PeldaTec.Services;

namespace DriveQuote.Tests
{
    public class CopsServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;
        /// <summary>
        /// Created the first time Create needs a default priority and reused afterwards, so plain
        /// headers in one test share a single Normal priority.
        /// </summary>
        private int? _priority;

        public CopsServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private CopsService NewService() => new(_fixture.NewUnitOfWork(), _fixture.Mapper);

        private Task<T> Add<T>(T row) where T : class => _fixture.Add(row);

        /// <summary>An employee with its own sign-in user, mapped to the branches given.</summary>
        private async Task<MasterEmployee> Employee(MasterEmployee? employee = null, params int[] branches)
        {
            // A unique user name and e-mail per employee, so getEmpByEmail can match exactly one
            // user.
            var user = await Add(new User { UserName = "u" + Guid.NewGuid(), Email = Guid.NewGuid() + "@example.com" });
            employee ??= new MasterEmployee();
            employee.UserId = user.Id;
            // ??= keeps a name the caller set; otherwise the name includes the user id.
            employee.Name ??= "Employee " + user.Id;
            await Add(employee);
            foreach (var branch in branches)
            {
                // Branch mappings are added after the employee is saved, so its Id is known.
                await Add(new MappingEmployeeBranch { MasterEmployeeId = employee.Id, MasterBranchId = branch });
            }
            return employee;
        }

        private async Task<ViewCopsHeaderVM> Create(MasterEmployee creator, CreateCopsHeaderVM? cops = null, List<COPSAttachmentVM>? attachments = null)
        {
            // The GUID in the subject keeps subject lookups specific to this header. The _priority
            // ??= assigns the field and yields the id in one step.
            cops ??= new CreateCopsHeaderVM { Subject = "Gearbox " + Guid.NewGuid(), MasterPriorityId = _priority ??= (await Add(new MasterPriority { Name = "Normal" })).Id };
            // Set from the creator's User id; the read model below reports the employee Id
            // instead.
            cops.FlowCreatorId = creator.UserId!.Value;
            // The document number is COPS- plus eight hex characters, unique for each header.
            return await NewService().Create(cops, "COPS-" + Guid.NewGuid().ToString("N")[..8], attachments ?? new(), creator.UserId, creator.Name);
        }

        private COPSHeader Stored(int id) => _fixture.NewUnitOfWork().GetRepository<COPSHeader>().Query()
            .Include(x => x.History).Include(x => x.OrderNumberList).Include(x => x.Attachments).First(x => x.Id == id);

        /// <summary>
        /// Each call creates a new region and branch, so every branch id is distinct.
        /// </summary>
        private async Task<int> Branch() => (await Add(new MasterBranch { MasterRegionId = (await Add(new MasterRegion { Name = "Region" })).Id, Name = "Branch" })).Id;

        [Fact]
        public async Task CreatesACopsWithTheDefaultPriorityAndListsIt()
        {
            var creator = await Employee();
            // The create below gives no MasterPriorityId, so the service has to pick a priority
            // flagged IsDefault.
            await Add(new MasterPriority { Name = "Default " + Guid.NewGuid(), IsDefault = true });
            var subject = "From mail " + Guid.NewGuid();
            // The subject is padded with spaces, and EmailServiceSubject comes back trimmed.
            var created = await Create(creator, new CreateCopsHeaderVM { Subject = " " + subject + " ", CreatedFromEmailService = true, MessageId = "MID-1" },
                new() { new() { FileName = "drawing.pdf", FilePath = "/files/drawing.pdf" } });

            var read = await NewService().GetDataById(created.Id);
            Assert.StartsWith("Default ", read.Priority);
            // The creator is both the flow creator and the first waiting user.
            Assert.Equal((creator.Id, creator.Id, subject), (read.FlowCreatorId, read.WaitingUserId, read.EmailServiceSubject));
            Assert.Equal(creator.UserId, read.CreatedBy);
            var stored = Stored(created.Id);
            Assert.Equal("drawing.pdf", Assert.Single(stored.Attachments).FileName);
            // Creation writes one history row from the creator to the creator.
            Assert.Equal((creator.Id, creator.Id), (Assert.Single(stored.History).FromEmployeeId, stored.History[0].ToEmployeeId));

            Assert.Contains(await NewService().GetAllData(null), x => x.Id == created.Id);
            // A lower-case document number still matches, and a date range of today includes the
            // header just created.
            var filter = new ViewCOPSByFilterVM { DocumentNo = read.DocumentNo.ToLower(), FromDate = DateTime.Today, ToDate = DateTime.Today };
            Assert.Equal(created.Id, Assert.Single(await NewService().GetByFilter(filter)).Id);
            Assert.Equal(created.Id, Assert.Single((await NewService().GetByFilterPagination(1, 5, filter, null)).Items).Id);
            // A ToDate of yesterday excludes a header created today.
            Assert.Empty(await NewService().GetByFilter(new ViewCOPSByFilterVM { DocumentNo = read.DocumentNo, ToDate = DateTime.Today.AddDays(-1) }));
            // A page size of 1 holds one item, while TotalItems equals the full unfiltered count.
            var page = await NewService().GetAllDataByPagination(1, 1, null, null);
            Assert.Single(page.Items);
            Assert.Equal((await NewService().GetAllData(null)).Count, page.TotalItems);
        }

        [Fact]
        public async Task FindsCopsBySubjectMessageIdAndUserByEmail()
        {
            var creator = await Employee();
            var subject = "RE: MOTOR " + Guid.NewGuid().ToString("N").ToUpper();
            // The message id reuses the subject's last six characters, so it is as unique as the
            // subject.
            var created = await Create(creator, new CreateCopsHeaderVM { Subject = subject, MessageId = "<ID-" + subject[^6..] + ">", CreatedFromEmailService = true, MasterPriorityId = (await Add(new MasterPriority())).Id });

            Assert.True(await NewService().GetCopsHeaderBySubject(subject));
            Assert.True(await NewService().GetCopsHeaderByMessageId("<ID-" + subject[^6..] + ">"));
            Assert.False(await NewService().GetCopsHeaderByMessageId("<ID-NONE>"));
            Assert.Equal(Stored(created.Id).DocumentNo, await NewService().GetDocNoBySubjectAndMessageId(subject, "<ID-" + subject[^6..] + ">"));
            var user = _fixture.NewUnitOfWork().GetRepository<User>().GetById(creator.UserId!.Value);
            Assert.Equal(user.Id, await NewService().getEmpByEmail(user.Email));
            // An e-mail that belongs to no user gives 0.
            Assert.Equal(0, await NewService().getEmpByEmail("nobody@example.com"));
        }

        [Fact]
        public async Task ModifyKeepsTheHeaderAndEditsAddsAndDropsOrderNumbers()
        {
            var creator = await Employee();
            var editor = await Employee();
            var created = await Create(creator, new CreateCopsHeaderVM { Subject = "Pump", MessageId = "M-7", MasterPriorityId = (await Add(new MasterPriority())).Id });
            // The first modify adds two order numbers without ids as new rows.
            var edit = new EditCopsHeaderVM { Id = created.Id, Subject = "Pump, two stages", OrderNumberList = new() { new() { OrderNumber = "A" }, new() { OrderNumber = "B" } } };
            await NewService().Modify(edit, new(), editor.UserId, editor.Name);
            var first = Stored(created.Id).OrderNumberList;

            // In the second modify, A is edited to A2 through its Id and C is added. B is left out
            // of the list, so it is removed.
            edit.OrderNumberList = new() { new() { Id = first.Single(x => x.OrderNumber == "A").Id, OrderNumber = "A2" }, new() { OrderNumber = "C" } };
            await NewService().Modify(edit, new(), editor.UserId, editor.Name);

            var stored = Stored(created.Id);
            Assert.Equal(new[] { "A2", "C" }, stored.OrderNumberList.OrderBy(x => x.Id).Select(x => x.OrderNumber));
            // The subject changes, but MessageId, creator, document number and CreatedBy stay. The
            // editor becomes the waiting user.
            Assert.Equal(("Pump, two stages", "M-7", creator.Id, editor.Id), (stored.Subject, stored.MessageId, stored.FlowCreatorId, stored.WaitingUserId));
            Assert.Equal((created.DocumentNo, creator.UserId), (stored.DocumentNo, stored.CreatedBy));
            // One history row from the create plus one for each of the two modifies gives three.
            Assert.Equal(3, stored.History.Count);
        }

        [Fact]
        public async Task AttachmentsAreListedWithTheirTypesAndDeleted()
        {
            var created = await Create(await Employee());
            var type = await Add(new MasterAttachmentType { Type = "Drawing" });
            var subType = await Add(new MasterSubAttachmentType { Type = "Layout", MasterAttachmentTypeId = type.Id });
            // One active attachment with a sub-type and one inactive attachment; only the active
            // one is listed.
            var attachment = await Add(new COPSAttachment { COPSHeaderId = created.Id, FileName = "a.pdf", IsActive = true, Date = new DateTime(2024, 3, 5), MasterSubAttachmentTypeId = subType.Id });
            await Add(new COPSAttachment { COPSHeaderId = created.Id, FileName = "old.pdf", IsActive = false });

            var listed = Assert.Single(await NewService().GetAttachment(created.Id));
            // The date is formatted by DateFormatConverter, and the type id and name come from the
            // sub-type's parent type.
            Assert.Equal(("a.pdf", new DateFormatConverter().FormatDate(new DateTime(2024, 3, 5)), "Drawing", "Layout", type.Id), (listed.FileName, listed.Date, listed.AttachmentType, listed.SubAttachmentType, listed.MasterAttachmentTypeId));

            Assert.True(await NewService().DeleteAttachmentById(attachment.Id));
            Assert.Empty(await NewService().GetAttachment(created.Id));
            // Deleting the same attachment a second time returns false.
            Assert.False(await NewService().DeleteAttachmentById(attachment.Id));
        }

        [Fact]
        public async Task LoadCountsOnlyOpenCopsWaitingOnTheUserOwnAndOtherBranchApart()
        {
            var branch = await Branch();
            var user = await Employee(null, branch);
            var sameBranch = await Employee(null, branch, await Branch());
            var otherBranch = await Employee(null, await Branch());
            // Builds headers directly, bypassing Create, so status, waiting user and the deleted
            // flag can be set freely.
            Task<COPSHeader> Cops(MasterEmployee creator, int waiting, string status = "Opened", bool deleted = false) =>
                Add(new COPSHeader { FlowCreatorId = creator.Id, WaitingUserId = waiting, SeedingCopsStatusValue = status, IsDelete = deleted });
            // Own-branch load counts the opened header whose creator shares the user's branch and
            // leaves out the closed one, giving 1.
            await Cops(sameBranch, user.Id);
            await Cops(sameBranch, user.Id, CopsStatus.Closed.ToString());
            // Other-branch load counts the opened and the pending header but skips the deleted one
            // and the one waiting on someone else, giving 2.
            await Cops(otherBranch, user.Id);
            await Cops(otherBranch, user.Id, CopsStatus.Pending.ToString());
            await Cops(otherBranch, user.Id, deleted: true);
            await Cops(otherBranch, sameBranch.Id);

            Assert.Equal(1, await NewService().GetCurrentLoadOwnBranch(user.Id));
            Assert.Equal(2, await NewService().GetCurrentLoadOtherBranch(user.Id));
        }

        [Fact]
        public async Task NextUserIsTheFirstByPriorityWithRoomSkippingOneOutOfOffice()
        {
            var branch = await Branch();
            // The creator names next as its COPSNextUserId, and next can take only one own-branch
            // header.
            var next = await Employee(new MasterEmployee { MaxLoadOwnBranch = 1 }, branch);
            var creator = await Employee(new MasterEmployee { COPSNextUserId = next.Id }, branch);
            // Main users are active COPS main users ranked by PriorityOtherBranch, each capped by
            // MaxLoadOtherBranch.
            MasterEmployee Main(int priority, int maxLoad, bool outOfOffice = false) =>
                new() { IsCOPSMainUser = true, IsActive = true, PriorityOtherBranch = priority, MaxLoadOtherBranch = maxLoad, IsCOPSOutOfOffice = outOfOffice };
            await Employee(Main(1, 5, outOfOffice: true), await Branch());
            var second = await Employee(Main(2, 1), await Branch());
            var third = await Employee(Main(3, 5), await Branch());

            // The first header goes to next, which is then full. The second skips priority 1, who
            // is out of office, and lands on second, whose cap is 1. The third then goes to third.
            Assert.Equal(next.Id, (await Create(creator)).WaitingUserId);
            Assert.Equal(second.Id, (await Create(creator)).WaitingUserId);
            Assert.Equal(third.Id, (await Create(creator)).WaitingUserId);

            // An out-of-office next user is skipped even though it has room, so the choice falls
            // to the main users, where third still has room.
            var away = await Employee(new MasterEmployee { IsCOPSOutOfOffice = true, MaxLoadOwnBranch = 9 }, branch);
            var stranger = await Employee(new MasterEmployee { MaxLoadOtherBranch = 1 }, await Branch());
            Assert.Equal(third.Id, (await Create(await Employee(new MasterEmployee { COPSNextUserId = away.Id }, branch))).WaitingUserId);
            // A next user from another branch is chosen while it stays under its
            // MaxLoadOtherBranch.
            Assert.Equal(stranger.Id, (await Create(await Employee(new MasterEmployee { COPSNextUserId = stranger.Id }, branch))).WaitingUserId);
        }

        [Fact]
        public async Task TransferAndAcceptMoveTheCopsAndKeepItsHistory()
        {
            var creator = await Employee();
            var manager = await Employee();
            var engineer = await Employee();
            var created = await Create(creator);

            // The manager's transfer moves the header to the engineer and logs a row from manager
            // to engineer.
            var moved = Assert.Single(await NewService().TransferCops(new TransferCopsVM { TransferToUserId = engineer.Id, copsHeaderIdVMs = new() { new() { CopsHeaderId = created.Id } } }, manager.UserId));
            Assert.Equal(engineer.Id, moved.WaitingUserId);

            // Accepting with the engineer's User id opens the header and logs a row from engineer
            // to engineer.
            var accepted = await NewService().AcceptCops(new AcceptrCopsVM { CopsHeaderId = created.Id }, engineer.UserId!.Value);
            Assert.Equal((true, "Opened", engineer.Id), (accepted.IsEventCompleted, accepted.CopsStatus, accepted.WaitingEmployeeId));

            var stored = Stored(created.Id);
            Assert.Equal((engineer.Id, "Opened"), (stored.WaitingUserId, stored.SeedingCopsStatusValue));
            Assert.Equal(new[] { (creator.Id, creator.Id), (manager.Id, engineer.Id), (engineer.Id, engineer.Id) },
                stored.History.OrderBy(x => x.Id).Select(x => (x.FromEmployeeId, x.ToEmployeeId)));
            // Paging by employee Id: with true the engineer, now waiting on the header, finds it;
            // with false the manager who sent it finds it.
            Assert.Equal(created.Id, Assert.Single((await NewService().GetAllDataByPagination(1, 50, engineer.Id, true)).Items).Id);
            Assert.Equal(created.Id, Assert.Single((await NewService().GetAllDataByPagination(1, 50, manager.Id, false)).Items).Id);
        }

        [Fact]
        public async Task ForceClosingClosesTheCopsAndHandsItBackToItsCreator()
        {
            var creator = await Employee();
            var engineer = await Employee();
            var created = await Create(creator);
            await NewService().TransferCops(new TransferCopsVM { TransferToUserId = engineer.Id, copsHeaderIdVMs = new() { new() { CopsHeaderId = created.Id } } }, creator.UserId);

            // Approved does not complete the event.
            Assert.False((await NewService().ChangeApprovalStatus(created.Id, engineer.UserId, "Approved", "no")).IsEventCompleted);
            // The status is matched with spaces and case ignored, so " forceclosed " counts as
            // force closing.
            var closed = await NewService().ChangeApprovalStatus(created.Id, engineer.UserId, " forceclosed ", "Duplicate");

            // The message is the document number followed by " is Closed ", trailing space
            // included.
            Assert.Equal((true, creator.Name, created.DocumentNo + " is Closed "), (closed.IsEventCompleted, closed.ToEmployee, closed.Message));
            var stored = Stored(created.Id);
            Assert.Equal(("Closed", "Duplicate", creator.Id), (stored.SeedingCopsStatusValue, stored.ClosingRemark, stored.WaitingUserId));
            Assert.True((await NewService().GetDataById(created.Id)).IsClosedCops);
            // The closed header, now waiting on its creator, counts in neither of the creator's
            // loads.
            Assert.Equal(0, await NewService().GetCurrentLoadOwnBranch(creator.Id) + await NewService().GetCurrentLoadOtherBranch(creator.Id));
        }

        [Fact]
        public async Task ConvertsOrderNumbersToFlowsAndTheHeaderOnceAllAreConverted()
        {
            var creator = await Employee();
            var created = await Create(creator);
            var edit = new EditCopsHeaderVM { Id = created.Id, OrderNumberList = new() { new() { OrderNumber = "A" }, new() { OrderNumber = "B" } } };
            await NewService().Modify(edit, new(), creator.UserId, creator.Name);

            // Converting only A marks that order number but leaves the header itself unassigned.
            await NewService().ConvertToFlow(created.Id, new() { "A" });
            Assert.Equal((false, true), (Stored(created.Id).IsFlowAssigned, Stored(created.Id).OrderNumberList.Single(x => x.OrderNumber == "A").IsFlowAssigned == true));
            // Once B is converted as well, the header becomes flow-assigned and Pending, with a
            // Pending row from creator to creator.
            await NewService().ConvertToFlow(created.Id, new() { "B" });
            Assert.Equal((true, "Pending"), (Stored(created.Id).IsFlowAssigned, Stored(created.Id).SeedingCopsStatusValue));
            Assert.Equal((creator.Id, creator.Id, "Pending"), Stored(created.Id).History.OrderBy(x => x.Id).Select(x => (x.FromEmployeeId, x.ToEmployeeId, x.SeedingCopsStatusValue)).Last());

            var module = await Add(new Modules { Name = "Drive Flow " + Guid.NewGuid() });
            // The module name, passed padded and in upper case, still matches the module, and
            // ModuleConversion reports its stored name.
            await NewService().ConvertToCopsHistory(created.DocumentNo, " " + module.Name.ToUpper(), 42);
            Assert.Equal(module.Name, (await NewService().GetDataById(created.Id)).ModuleConversion);
        }

        [Fact]
        public async Task MailLogIsFoundByItsMailUid()
        {
            // Each check below uses a new service on a new unit of work, so lookups read saved
            // rows. CreatedBy records the 3 passed to Create.
            var service = new MailLogCOPSService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            var uid = "UID-" + Guid.NewGuid();
            await service.Create(new CreateMailLogCOPSVM { MailUID = uid }, 3);

            Assert.True(await new MailLogCOPSService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetMailLogCOPSByMailUid(uid));
            Assert.False(await new MailLogCOPSService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetMailLogCOPSByMailUid("UID-other"));
            Assert.Equal(3, (await new MailLogCOPSService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.MailUID == uid).CreatedBy);
        }
    }
}
