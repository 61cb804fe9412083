/*
 * Tests ComplaintService's workflow against the shared database: creating with or without
 * self-approval, approving, rejecting, modifying, listing and filtering. Each step is checked for
 * how it sets the waiting employee and which history rows (from employee, to employee, status) it
 * appends. Routing depends on a MasterComplaintAdministrator that matches both the complaint's
 * plant and its type. Each test instance draws fresh plant and type ids from a static counter, so
 * administrators added by other tests never match. Assertions reread the complaint through a new
 * context.
 */
using DriveQuote.Entities.Models;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.EntityFrameworkCore;
using PeldaTec.Entities.Models;
using PeldaTec.Services;
using Services.Common;

namespace DriveQuote.Tests
{
    public class ComplaintServiceTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Shared by all instances and incremented with Interlocked, so ids and names stay unique
        /// even when tests run in parallel.
        /// </summary>
        private static int _next = 1000;
        private readonly DatabaseFixture _fixture;
        /// <summary>
        /// Fresh for each test instance, so administrator lookups by plant and type see only the
        /// administrators added in this test.
        /// </summary>
        private readonly int _plant = Next(), _type = Next();

        public ComplaintServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private static int Next() => Interlocked.Increment(ref _next);

        private ComplaintService NewService()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            // The complaint service, its CommonService and the administrator service share one
            // unit of work, so their changes go through the same context.
            return new ComplaintService(unitOfWork, _fixture.Mapper, new CommonService(unitOfWork, _fixture.Mapper), new MasterComplaintAdministratorService(unitOfWork));
        }

        private Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// Service calls take the employee's UserId, while WaitingEmployeeId and history rows hold
        /// the employee's Id. The assertions compare against whichever applies.
        /// </summary>
        private Task<MasterEmployee> Employee() => Add(new MasterEmployee { Name = "E" + Next(), UserId = Next() });

        /// <summary>
        /// The type defaults to this test's type; passing another type creates an administrator
        /// that must not match.
        /// </summary>
        private Task<MasterComplaintAdministrator> Admin(MasterEmployee employee, int? type = null) =>
            Add(new MasterComplaintAdministrator { MasterPlantId = _plant, MasterComplaintTypeId = type ?? _type, MasterEmployeeId = employee.Id, IsActive = true });

        private CreateComplaintVM NewComplaint(bool selfApproved = false, string? documentNo = null) =>
            new() { MasterPlantId = _plant, MasterComplaintTypeId = _type, IsSelfApproved = selfApproved, DocumentNo = documentNo ?? "C-" + Next(), Creator = "Asha", ErrorCausedBy = "Supplier", SeedingOccuranceValue = "First" };

        /// <summary>
        /// DocumentDate is copied from the stored complaint so the edit carries it unchanged.
        /// DocumentNo gets a fresh value on each call.
        /// </summary>
        private EditComplaintVM Edit(int id, string status, int? toUserId = null, bool selfApproved = false) =>
            new() { Id = id, MasterPlantId = _plant, MasterComplaintTypeId = _type, DocumentNo = "E-" + Next(), Creator = "Asha", ErrorCausedBy = "Supplier", SeedingOccuranceValue = "First", ComplaintStatusValue = status, ToUserId = toUserId, IsSelfApproved = selfApproved,
                DocumentDate = Stored(id).DocumentDate };

        /// <summary>
        /// One active attachment, whose date later comes back as year-month-day text.
        /// </summary>
        private static List<ComplaintAttachmentVM> Files(string name) => new() { new() { FileName = name, FilePath = "/files/" + name, IsActive = true, Date = new DateTime(2024, 5, 6) } };

        /// <summary>
        /// Reads through a new context with History included, so assertions see committed rows
        /// rather than entities still tracked by the service.
        /// </summary>
        private Complaint Stored(int id) => _fixture.NewContext().Set<Complaint>().Include(x => x.History).Single(x => x.Id == id);

        /// <summary>
        /// History as (from, to, status) triples in the order the rows were inserted, by Id.
        /// </summary>
        private (int, int, string?)[] History(int id) => Stored(id).History.OrderBy(h => h.Id).Select(h => (h.FromEmployeeId, h.ToEmployeeId, h.SeedingComplaintStatus)).ToArray();

        [Fact]
        public async Task SelfApprovedComplaintGoesToTheAdministratorOfItsPlantAndType()
        {
            var (maker, other, admin) = (await Employee(), await Employee(), await Employee());
            // An administrator for the same plant but another type, which routing must ignore.
            await Admin(other, _type + 1000);
            await Admin(admin);

            // Create_V1 with self-approval sends the complaint straight to the matching
            // administrator and writes a single Created row from maker to administrator.
            var complaint = await NewService().Create_V1(NewComplaint(selfApproved: true), maker.UserId, Files("a.pdf"));
            // Without self-approval, Create_V1 leaves the complaint with its maker and writes no
            // history row.
            var draft = await NewService().Create_V1(NewComplaint(), maker.UserId, new());

            Assert.Equal(admin.Id, Stored(complaint.Id).WaitingEmployeeId);
            Assert.Equal(admin.Id, Stored(complaint.Id).MasterComplaintAdministratorId);
            Assert.Equal(new[] { (maker.Id, admin.Id, "Created") }, History(complaint.Id));
            Assert.Equal(maker.Id, Stored(draft.Id).WaitingEmployeeId);
            Assert.Empty(History(draft.Id));
        }

        [Fact]
        public async Task ApprovalMovesItToTheAdministratorAndRejectionClosesItKeepingTheHistory()
        {
            var (maker, admin) = (await Employee(), await Employee());
            await Admin(admin);
            // Create, unlike Create_V1, writes a Created row from maker to maker even without
            // self-approval, which is why the expected history below starts with one.
            var complaint = await NewService().Create(NewComplaint(), maker.UserId, new());

            // Approving marks the complaint self-approved, moves it to the administrator and
            // returns the administrator's name as ToEmployee.
            var approved = await NewService().ChangeApprovalStatus(complaint.Id, maker.UserId, "Approve", null);
            Assert.Equal(((int?)admin.Id, admin.Name), (approved.WaitingEmployeeId, approved.ToEmployee));
            Assert.True(Stored(complaint.Id).IsSelfApproved);

            // Rejection by the administrator closes the complaint, stores the remark, sets
            // ClosedDate and hands it back to the maker. It also adds a Closed row from
            // administrator to maker.
            var rejected = await NewService().ChangeApprovalStatus(complaint.Id, admin.UserId, "Reject", "Duplicate");
            var stored = Stored(complaint.Id);
            Assert.Equal(("Closed", "Closed", "Duplicate", (int?)maker.Id), (rejected.ComplaintStatus, stored.ComplaintStatusValue, stored.ClosingRemark, stored.WaitingEmployeeId));
            Assert.NotNull(stored.ClosedDate);
            Assert.Equal(new[] { (maker.Id, maker.Id, "Created"), (maker.Id, admin.Id, "Created"), (admin.Id, maker.Id, "Closed") }, History(complaint.Id));
        }

        [Fact]
        public async Task ModifyApprovedSendsItBackToItsCreatorAndUpdatesTheAttachments()
        {
            var (maker, admin) = (await Employee(), await Employee());
            var complaint = await NewService().Create(NewComplaint(), maker.UserId, Files("a.pdf"));
            // A remark on the complaint; the Approved modify below must delete it.
            await Add(new ComplaintRemark { ComplaintId = complaint.Id });
            var attachment = (await NewService().GetAttachment(complaint.Id)).Single();
            var edit = Edit(complaint.Id, "Approved");
            // The existing attachment is updated by its Id to get SystemName renamed, while b.pdf
            // arrives as a new file with no system name.
            edit.ComplaintAttachmentList = new() { new() { Id = attachment.Id, SystemName = "renamed", SeedingValidityTypeValue = "Valid" } };

            // The administrator modifies with status Approved. The complaint goes back to its
            // creator, CreatedBy and DocumentDate are kept, ClosedDate is set, and an Approved row
            // from administrator to maker is added.
            await NewService().Modify(edit, admin.UserId, Files("b.pdf"));

            var stored = Stored(complaint.Id);
            Assert.Equal(((int?)maker.Id, maker.UserId, edit.DocumentDate), (stored.WaitingEmployeeId, stored.CreatedBy, stored.DocumentDate));
            Assert.NotNull(stored.DocumentDate);
            Assert.NotNull(stored.ClosedDate);
            Assert.Equal((admin.Id, maker.Id, "Approved"), History(complaint.Id).Last());
            Assert.Empty(_fixture.NewContext().Set<ComplaintRemark>().Where(x => x.ComplaintId == complaint.Id));
            var files = await NewService().GetAttachment(complaint.Id);
            Assert.Equal(new[] { ("a.pdf", "renamed"), ("b.pdf", (string?)null) }, files.OrderBy(f => f.FileName).Select(f => (f.FileName, f.SystemName)));
        }

        [Fact]
        public async Task ModifyV1RoutesSelfApprovedComplaintsToTheAdministratorOnly()
        {
            var (maker, admin) = (await Employee(), await Employee());
            await Admin(admin);
            var complaint = await NewService().Create_V1(NewComplaint(), maker.UserId, new());

            // The date is captured before Modify_V1 so it can be shown unchanged afterwards.
            var documentDate = Stored(complaint.Id).DocumentDate;
            // Status Created without self-approval leaves the complaint with the maker and writes
            // no history.
            await NewService().Modify_V1(Edit(complaint.Id, "Created"), maker.UserId, new());
            Assert.Equal(maker.Id, Stored(complaint.Id).WaitingEmployeeId);
            Assert.Equal(documentDate, Stored(complaint.Id).DocumentDate);
            Assert.Empty(History(complaint.Id));

            // Submitted with self-approval routes the complaint to the administrator and adds one
            // Submitted row from maker to administrator.
            await NewService().Modify_V1(Edit(complaint.Id, "Submitted", selfApproved: true), maker.UserId, new());
            Assert.Equal(admin.Id, Stored(complaint.Id).WaitingEmployeeId);
            Assert.Equal(new[] { (maker.Id, admin.Id, "Submitted") }, History(complaint.Id));
        }

        [Fact]
        public async Task ListsTheComplaintInTheInboxOfItsReceiverAndTheOutboxOfItsSender()
        {
            var (maker, reviewer, admin) = (await Employee(), await Employee(), await Employee());
            await Admin(admin);
            var complaint = await NewService().Create(NewComplaint(), maker.UserId, new());
            // Submitted with a ToUserId and no self-approval sends the complaint to the reviewer;
            // the administrator never receives it.
            await NewService().Modify(Edit(complaint.Id, "Submitted", toUserId: reviewer.Id), maker.UserId, new());

            // GetAllData flags the complaint as inbox for its receiver and outbox for its sender.
            // The administrator, who was never involved, does not see it.
            Assert.Contains(await NewService().GetAllData(reviewer.UserId), x => x.Id == complaint.Id && x.IsInbox);
            Assert.Contains(await NewService().GetAllData(maker.UserId), x => x.Id == complaint.Id && x.IsOutbox);
            Assert.DoesNotContain(await NewService().GetAllData(admin.UserId), x => x.Id == complaint.Id);
            // The reviewer finds the complaint in the paged list only with the flag true. The
            // maker also finds it with the flag true.
            Assert.Contains((await NewService().GetAllDataByPagination(1, 50, reviewer.UserId, true)).Items, x => x.Id == complaint.Id);
            Assert.DoesNotContain((await NewService().GetAllDataByPagination(1, 50, reviewer.UserId, false)).Items, x => x.Id == complaint.Id);
            Assert.Contains((await NewService().GetAllDataByPagination(1, 50, maker.UserId, true)).Items, x => x.Id == complaint.Id);
        }

        [Fact]
        public async Task WithoutAnAdministratorForItsPlantAndTypeItStaysWithItsSenderOrReceiver()
        {
            var (maker, reviewer) = (await Employee(), await Employee());
            // No administrator exists for this plant and type, so self-approval has nowhere to
            // route.
            var complaint = await NewService().Create(NewComplaint(selfApproved: true), maker.UserId, new());
            await NewService().Modify(Edit(complaint.Id, "Submitted", toUserId: reviewer.Id), maker.UserId, new());
            // With no administrator, ToUserId decides the receiver.
            Assert.Equal(reviewer.Id, Stored(complaint.Id).WaitingEmployeeId);
            // Modify_V1 with Created and self-approval falls back to the sender, the maker.
            await NewService().Modify_V1(Edit(complaint.Id, "Created", selfApproved: true), maker.UserId, new());
            Assert.Equal(maker.Id, Stored(complaint.Id).WaitingEmployeeId);

            // Approval still completes the event, but with no administrator the complaint stays
            // waiting on the maker.
            var approved = await NewService().ChangeApprovalStatus(complaint.Id, maker.UserId, "Approve", null);
            Assert.Equal((true, (int?)maker.Id), (approved.IsEventCompleted, Stored(complaint.Id).WaitingEmployeeId));
        }

        [Fact]
        public async Task FiltersByStatusAndSearchText()
        {
            var (maker, admin) = (await Employee(), await Employee());
            await Admin(admin);
            var tag = "F" + Next();
            // Both document numbers carry the unique tag, so a search for it finds exactly these
            // two. Rejecting the second one closes it.
            var open = await NewService().Create(NewComplaint(documentNo: tag + "-1"), maker.UserId, new());
            var closed = await NewService().Create(NewComplaint(documentNo: tag + "-2"), maker.UserId, new());
            await NewService().ChangeApprovalStatus(closed.Id, maker.UserId, "Reject", null);

            var found = await NewService().GetByFilter(new ViewComplaintByFilterVM { SearchString = tag }, maker.UserId);
            // The complaint created later comes first in the results.
            Assert.Equal(new[] { closed.Id, open.Id }, found.Select(x => x.Id));
            var closedOnly = await NewService().GetByFilter(new ViewComplaintByFilterVM { SeedingComplaintStatusValue = "Closed", SearchString = tag }, maker.UserId);
            Assert.Equal(closed.Id, closedOnly.Single().Id);
            // Page 2 with a page size of 1 holds the second of the two matches, the open one,
            // while TotalItems counts both.
            var page = await NewService().GetByFilterPagination(2, 1, new ViewComplaintByFilterVM { SearchString = tag }, maker.UserId);
            Assert.Equal((2, open.Id), (page.TotalItems, page.Items.Single().Id));
        }

        [Fact]
        public async Task ShowsItsTypeAndAttachmentsAndReleasesTheEditingLockOnlyForItsHolder()
        {
            var maker = await Employee();
            var type = await Add(new MasterComplaintType { Type = "Noise" });
            // The sub-type is saved together with a new parent type, so the attachment can report
            // both type names.
            var subType = await Add(new MasterSubAttachmentType { Type = "Photo", MasterAttachmentType = new MasterAttachmentType { Type = "Evidence" } });
            var create = NewComplaint();
            create.MasterComplaintTypeId = type.Id;
            var files = Files("a.jpg");
            files[0].MasterSubAttachmentTypeId = subType.Id;
            var complaint = await NewService().Create(create, maker.UserId, files);

            Assert.Equal("Noise", (await NewService().GetDataById(complaint.Id, maker.UserId)).ComplaintType);
            var attachment = (await NewService().GetAttachment(complaint.Id)).Single();
            Assert.Equal(("Evidence", "Photo", "2024-05-06"), (attachment.AttachmentType, attachment.SubAttachmentType, attachment.Date));
            // After deletion, GetAttachment returns nothing for the complaint.
            Assert.True(await NewService().DeleteAttachmentById(attachment.Id));
            Assert.Empty(await NewService().GetAttachment(complaint.Id));

            using (var context = _fixture.NewContext())
            {
                // Sets the editing lock directly to user 5 so that cancelling can be tested.
                context.Set<Complaint>().Find(complaint.Id)!.EditingBy = 5;
                context.SaveChanges();
            }
            // Cancelling as user 6 leaves the lock in place; only the holder, user 5, releases it.
            await NewService().CancelEditingById(complaint.Id, 6);
            Assert.Equal(5, Stored(complaint.Id).EditingBy);
            await NewService().CancelEditingById(complaint.Id, 5);
            Assert.Null(Stored(complaint.Id).EditingBy);
        }
    }
}
