/*
 * Runs the disassembly service against the class's own PostgreSQL database. Each test seeds
 * employees, approval limits and company rows through the fixture, calls a service built on a new
 * unit of work, and reads the results back on a separate context. All tests of the class share one
 * database, so a static counter hands out unique designations, user ids and document numbers.
 * Because xUnit builds a new instance per test, each test also gets its own category string, which
 * keeps its approval configuration apart from the others. The tests cover self approval,
 * escalation by cost limit, rejection and closing, modification, conversion to a flow, listing and
 * paging, attachments and the editing lock.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Tests
{
    /// <summary>
    /// Through IClassFixture, xUnit makes one DatabaseFixture for all tests here and disposes it
    /// after the last test, which drops the database.
    /// </summary>
    public class DisassemblyServiceTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Interlocked.Increment returns the new value, so the first Next() gives 5001. The field
        /// is static, so the values never repeat across the per-test instances of this class.
        /// </summary>
        private static int _next = 5000;
        private readonly DatabaseFixture _fixture;
        /// <summary>
        /// This initializer runs once per test instance. Approval limits configured under this
        /// category therefore apply only to the current test.
        /// </summary>
        private readonly string _category = "Motor" + Next();

        public DisassemblyServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private static int Next() => Interlocked.Increment(ref _next);

        /// <summary>
        /// A new unit of work per service makes each call read what is stored rather than entities
        /// tracked by an earlier call. The approval and common services share that unit of work
        /// with the disassembly service.
        /// </summary>
        private DisassemblyService NewService()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            return new DisassemblyService(unitOfWork, _fixture.Mapper, new ConfigureFinalApprovalService(unitOfWork, _fixture.Mapper), new CommonService(unitOfWork, _fixture.Mapper));
        }

        private Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>The approval limit of a designation for this test's category; the module is made once.</summary>
        private async Task Configure(int designationId, decimal limit, bool selfApproval = false)
        {
            // The lookup runs on a new context and sees rows stored by other tests. The Add after
            // ?? runs only when no Disassembly module exists yet.
            var module = _fixture.NewContext().Set<Modules>().FirstOrDefault(x => x.Name == "Disassembly") ?? await Add(new Modules { Name = "Disassembly" });
            // The tests below treat ApprovalLimit as the largest total cost this designation may
            // approve in this category. For example, a lead with 100 cannot finish a 500 header,
            // but a head with 1000 can.
            await Add(new ConfigureFinalApproval { ModuleId = module.Id, SeedingTypeValue = _category, MasterDesignationId = designationId, ApprovalLimit = limit, IsSelfApprovalNeeded = selfApproval, IsActive = true });
        }

        /// <summary>
        /// The approver's employee Id goes into DisassemblyApprovalUserId, so calls such as
        /// Employee(x, lead) build the maker, lead, head chain. The role name reappears in the
        /// listed approval status text.
        /// </summary>
        private Task<MasterEmployee> Employee(int designationId, MasterEmployee? approver = null) =>
            Add(new MasterEmployee { Name = "E" + Next(), Email = "e@example.com", UserId = Next(), MasterDesignationId = designationId, DisassemblyApprovalUserId = approver?.Id, UserRole = new Role { RoleName = "Manager" } });

        /// <summary>
        /// Each header gets a new order company and two empty detail rows, and its document number
        /// defaults to "D-" plus the counter. The service receives the maker's UserId, not the
        /// employee Id.
        /// </summary>
        private async Task<int> Create(MasterEmployee maker, decimal cost, string? documentNo = null, List<DisassemblyAttachmentVM>? files = null)
        {
            var company = await Add(new MasterOrderCompany { AccountCode = "A1", AccountName = "Acme" });
            var vm = new CreateDisassemblyHeaderVM { SeedingDisassemblyCategoryValue = _category, TotalCost = cost, MasterOrderCompanyId = company.Id, OldSpqDate = new DateTime(2024, 3, 1), Details = new() { new(), new() } };
            return (await NewService().Create(vm, maker.UserId, files ?? new(), documentNo ?? "D-" + Next())).Id;
        }

        private Task<ApprovalResponseVM> Update(int id, MasterEmployee by, string approvalEvent) =>
            NewService().UpdateApprovalStatus(new DisassemblyApprovalHistoryVM { DisassemblyHeaderId = id, SeedingApprovalEventValue = approvalEvent }, by.UserId);

        /// <summary>
        /// Reads on a fresh context with history, details and attachments loaded, so the asserts
        /// check saved data.
        /// </summary>
        private DisassemblyHeader Stored(int id) => _fixture.NewContext().Set<DisassemblyHeader>().Include(x => x.ApproverHistory).Include(x => x.Details).Include(x => x.Attachments).Single(x => x.Id == id);

        /// <summary>
        /// Ordering by Id gives the history entries in the order they were written.
        /// </summary>
        private (int, int, string?, string?)[] History(int id) =>
            Stored(id).ApproverHistory.OrderBy(h => h.Id).Select(h => (h.FromEmployeeId, h.ToEmployeeId, h.SeedingApprovalEventValue, h.SeedingApprovalStatusValue)).ToArray();

        [Fact]
        public async Task WhereSelfApprovalIsConfiguredItsMakerApprovesIt()
        {
            var maker = await Employee(Next());
            await Configure(maker.MasterDesignationId, 1000, selfApproval: true);

            // With self approval configured, the header waits on its own maker, and IsSelfApproved
            // stays false until the maker approves.
            var id = await Create(maker, 500);
            Assert.Equal((maker.Id, false, "Waiting"), (Stored(id).WaitingEmployeeId!.Value, Stored(id).IsSelfApproved, Stored(id).SeedingApprovalStatusValue));

            var response = await NewService().ChangeApprovalStatus(id, maker.UserId, "Approve", "ok");

            Assert.True(response.IsEventCompleted);
            Assert.Equal(("Approved", true), (Stored(id).SeedingApprovalStatusValue, Stored(id).IsSelfApproved));
            Assert.Equal(new[] { (maker.Id, maker.Id, "Submit", "Waiting"), (maker.Id, maker.Id, "Approve", "Approved") }, History(id));
        }

        [Fact]
        public async Task OtherwiseItWaitsOnTheApproverAndEscalatesPastThatApproversLimit()
        {
            var head = await Employee(Next());
            var lead = await Employee(Next(), head);
            var maker = await Employee(Next(), lead);
            // Lead limit 100, head limit 1000, cost 500. The lead's approval exceeds his limit, so
            // the header moves on to the head. The head approves within his limit, and the final
            // history entry goes back to the maker.
            await Configure(lead.MasterDesignationId, 100);
            await Configure(head.MasterDesignationId, 1000);

            var id = await Create(maker, 500);
            Assert.Contains(await NewService().GetPendingApproval(lead.Id), x => x.Id == id);

            Assert.Equal(head.Id, (await Update(id, lead, "Approve")).WaitingEmployeeId);
            Assert.Equal("Approved", (await Update(id, head, "Approve")).SeedingApprovalStatusValue);
            Assert.Equal(new[] { (maker.Id, lead.Id, "Submit"), (lead.Id, head.Id, "Approve"), (head.Id, maker.Id, "Approve") }, History(id).Select(h => (h.Item1, h.Item2, h.Item3)));

            // At 5000 the head's limit is exceeded too, and the head has no approver, so the event
            // is not completed and the header keeps waiting on the head.
            var tooDear = await Create(maker, 5000);
            await Update(tooDear, lead, "Approve");
            Assert.False((await Update(tooDear, head, "Approve")).IsEventCompleted);
            Assert.Equal(head.Id, Stored(tooDear).WaitingEmployeeId);
        }

        [Fact]
        public async Task WithoutAnApproverOrOrderCompanyItWaitsOnItsMakerAndIsFoundBySearch()
        {
            var maker = await Employee(Next());
            await Configure(maker.MasterDesignationId, 1000);
            // This header has no details and no order company, and the maker has no approver.
            var vm = new CreateDisassemblyHeaderVM { SeedingDisassemblyCategoryValue = _category, TotalCost = 50 };

            var id = (await NewService().Create(vm, maker.UserId, new(), "N-" + Next())).Id;

            // With no approver, the header waits on its maker and is marked self approved even
            // though self approval was not configured.
            Assert.Equal((maker.Id, true), (Stored(id).WaitingEmployeeId!.Value, Stored(id).IsSelfApproved));
            // The lower-case search term is expected to find the header whose status is Waiting.
            Assert.Contains(await NewService().GetByFilter(new ViewDisassemblyByFilterVM { Search = "waiting" }), x => x.Id == id);
        }

        [Fact]
        public async Task RejectionSendsItBackToItsMakerWhoMayCloseIt()
        {
            var lead = await Employee(Next());
            var maker = await Employee(Next(), lead);
            await Configure(lead.MasterDesignationId, 100);
            var id = await Create(maker, 50, "R-" + Next());

            // A rejection returns the header to its maker. The response names the rejecting lead
            // as its recipient.
            var rejected = await Update(id, lead, "Reject");
            Assert.Equal((maker.Id, "Rejected", false), (Stored(id).WaitingEmployeeId!.Value, Stored(id).SeedingApprovalStatusValue, Stored(id).IsSelfApproved));
            Assert.Equal(new[] { lead.Id }, rejected.ToEmployeeIdList!.Select(x => x.ToEmployeeId));

            var closed = await NewService().ChangeApprovalStatus(id, maker.UserId, "Close", "Not needed");
            Assert.Equal(("Closed", "Not needed"), (Stored(id).SeedingApprovalStatusValue, Stored(id).ClosingRemark));
            // The closing message ends with a trailing space after "Closed".
            Assert.EndsWith("is Closed ", closed.Message);
        }

        [Fact]
        public async Task ModifyKeepsTheListedDetailsAndAttachmentsAndTheDocumentsOrigin()
        {
            var lead = await Employee(Next());
            var maker = await Employee(Next(), lead);
            await Configure(lead.MasterDesignationId, 100);
            var id = await Create(maker, 50, files: new() { new() { FileName = "a.pdf", IsActive = true } });
            var before = Stored(id);
            // Only the first existing detail is listed, so the second one is expected to be gone
            // after Modify.
            var edit = new EditDisassemblyHeaderVM { Id = id, SeedingDisassemblyCategoryValue = _category, MasterOrderCompanyId = before.MasterOrderCompanyId, TotalCost = 80, Details = new() { new() { Id = before.Details[0].Id } } };
            // The existing attachment is listed by Id with a new SystemName. The new file passed
            // to Modify is added beside it.
            edit.DisassemblyAttachmentList = new() { new() { Id = before.Attachments[0].Id, SystemName = "renamed" } };

            await NewService().Modify(edit, maker.UserId, new() { new() { FileName = "b.pdf", IsActive = true } });

            var after = Stored(id);
            // Modify keeps the document number and creator, sets the status back to Waiting on the
            // lead, and stores the new cost.
            Assert.Equal((before.DocumentNo, before.CreatedBy, "Waiting", lead.Id, 80m), (after.DocumentNo, after.CreatedBy, after.SeedingApprovalStatusValue, after.WaitingEmployeeId!.Value, after.TotalCost!.Value));
            Assert.Equal(before.Details[0].Id, after.Details.Single().Id);
            Assert.Equal(new[] { ("a.pdf", "renamed"), ("b.pdf", (string?)null) }, after.Attachments.OrderBy(a => a.FileName).Select(a => (a.FileName, a.SystemName)));
        }

        [Fact]
        public async Task ConvertToFlowClosesItUnderItsOrderNumber()
        {
            var maker = await Employee(Next());
            // No approval limit is configured; ConvertToFlow does not need one.
            var id = await Create(maker, 50);

            // In edit mode the order number is stored and the header is closed, but IsFlowAssigned
            // stays false. The later call without edit mode replaces the number and sets the flag.
            await NewService().ConvertToFlow(id, "OA-1", isEditMode: true);
            Assert.Equal(("OA-1", false, "Closed"), (Stored(id).OANo, Stored(id).IsFlowAssigned, Stored(id).SeedingApprovalStatusValue));
            await NewService().ConvertToFlow(id, "OA-2");

            Assert.Equal(("OA-2", true), (Stored(id).OANo, Stored(id).IsFlowAssigned));
            Assert.Equal((maker.Id, maker.Id, "Close", "Closed"), History(id).Last());
        }

        [Fact]
        public async Task ListsFiltersAndShowsItWithItsHistory()
        {
            var lead = await Employee(Next());
            var maker = await Employee(Next(), lead);
            await Configure(lead.MasterDesignationId, 100);
            var tag = "L" + Next();
            var first = await Create(maker, 50, tag + "-1");
            var second = await Create(maker, 50, tag + "-2");

            var listed = (await NewService().GetAllData(null)).Single(x => x.Id == first);
            Assert.Equal(("Waiting for approval from Manager - " + lead.Name, "A1 - Acme", "2024-03-01"), (listed.ApprovalStatus, listed.OrderToCompanyName, listed.OldSpqDate));
            Assert.Equal(first, (await NewService().GetByFilter(new ViewDisassemblyByFilterVM { DocumentNo = tag + "-1" })).Single().Id);
            // Search by tag returns the newest header first.
            Assert.Equal(new[] { second, first }, (await NewService().GetByFilter(new ViewDisassemblyByFilterVM { Search = tag })).Select(x => x.Id));
            // The date range compares against OldSpqDate. A range that begins and ends on the
            // following month excludes the header.
            var byDate = new ViewDisassemblyByFilterVM { DateFilterType = "OldSpqDate", FromDate = "2024-03-01", ToDate = "2024-03-02" };
            Assert.Contains(await NewService().GetByFilter(byDate), x => x.Id == first);
            byDate.ToDate = byDate.FromDate = "2024-04-01";
            Assert.DoesNotContain(await NewService().GetByFilter(byDate), x => x.Id == first);
            // Page 2 with page size 1 holds the older header, and the total counts both headers.
            var page = await NewService().GetByFilterPagination(2, 1, new ViewDisassemblyByFilterVM { Search = tag });
            Assert.Equal((2, first), (page.TotalItems, page.Items.Single().Id));
            Assert.Contains((await NewService().GetAllDataByPagination(1, 500, null)).Items, x => x.Id == second);

            // Seen by the lead it waits on, the header is in his inbox and not in his outbox.
            var shown = await NewService().GetDataById(first, lead.Id);
            Assert.Equal((true, false, maker.Name, lead.Name), (shown.Inbox!.Value, shown.Outbox!.Value, shown.ApproverHistory.Single().FromEmployeeName, shown.ApproverHistory.Single().ToEmployeeName));
            var pending = (await NewService().GetPendingApprovalForNotification(lead.Id)).Single(x => x.Id == first);
            Assert.Equal((lead.Name, "e@example.com"), (pending.WaitingEmployee, pending.WaitingEmployeeEmail));
            // The header was created moments earlier, so it has been waiting 0 or 1 days.
            Assert.InRange(pending.WaitingFromDays, 0, 1);
        }

        [Fact]
        public async Task ShowsAndDeletesAttachmentsAndReleasesTheEditingLockOnlyForItsHolder()
        {
            var subType = await Add(new MasterSubAttachmentType { Type = "Photo", MasterAttachmentType = new MasterAttachmentType { Type = "Evidence" } });
            var id = await Create(await Employee(Next()), 50, files: new() { new() { FileName = "a.jpg", IsActive = true, MasterSubAttachmentTypeId = subType.Id } });

            // The attachment type comes from the sub-type's parent, and the sub-type gives the
            // sub-attachment type. Deletion goes by the Id of the attachment's log entry.
            var attachment = (await NewService().GetAttachment(id)).Single();
            Assert.Equal(("Evidence", "Photo"), (attachment.AttachmentType, attachment.SubAttachmentType));
            Assert.True(await NewService().DeleteAttachmentById(attachment.Log!.Id));
            Assert.Empty(await NewService().GetAttachment(id));

            using (var context = _fixture.NewContext())
            {
                // Sets the lock directly on a separate context, so user 5 holds it without having
                // called the service.
                context.Set<DisassemblyHeader>().Find(id)!.EditingBy = 5;
                context.SaveChanges();
            }
            // A cancel from a user who does not hold the lock leaves it in place; only the
            // holder's cancel clears it.
            await NewService().CancelEditingById(id, 6);
            Assert.Equal(5, Stored(id).EditingBy);
            await NewService().CancelEditingById(id, 5);
            Assert.Null(Stored(id).EditingBy);
        }
    }
}
