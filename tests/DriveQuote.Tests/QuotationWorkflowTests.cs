/*
 * Runs the quotation approval workflow end to end on the shared database, with each test rewriting
 * the approval configuration before it creates its quotation. Employees are made with a
 * designation, an optional approver and an optional out-of-office substitute. CreateQuote creates
 * a quotation through the service, and Quote reloads it with its details, history and discount
 * logs from a fresh context, so each assertion sees stored state. Act sends one approval event on
 * a given quotation type as a given employee's user. The order is fixed: Configure first, then
 * employees and the quotation, then events, each through a new service.
 */
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Microsoft.EntityFrameworkCore;
using Services.Common;

namespace DriveQuote.Tests
{
    /// <summary>The quotation's approval workflow as its configuration sets it, end to end.</summary>
    public class QuotationWorkflowTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public QuotationWorkflowTests(DatabaseFixture fixture) => _fixture = fixture;

        private QuotationHeaderService NewService()
        {
            // A new unit of work per call is shared by the service and by the configuration and
            // common services passed to it, so all three work on the same changes.
            var unitOfWork = _fixture.NewUnitOfWork();
            return new(unitOfWork, _fixture.Mapper, null, new ConfigureFinalApprovalService(unitOfWork, _fixture.Mapper), new CommonService(unitOfWork, _fixture.Mapper));
        }

        private Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// The module named Quotation is reused if it exists and added otherwise, so repeated calls
        /// return the same id.
        /// </summary>
        private async Task<int> ModuleId() =>
            _fixture.NewUnitOfWork().GetRepository<Modules>().Find(x => x.Name == "Quotation")?.Id ?? (await Add(new Modules { Name = "Quotation" })).Id;

        /// <summary>The configuration of this test only: (type, designation, limit, final approver, self-approval).</summary>
        private async Task Configure(params (string Type, int Designation, decimal? Limit, bool Final, bool Self)[] rows)
        {
            var moduleId = await ModuleId();
            var repository = _fixture.NewUnitOfWork().GetRepository<ConfigureFinalApproval>();
            // Every existing configuration row is removed before the given ones are added, so a
            // call with no rows leaves nothing configured.
            repository.DeleteRange(repository.GetAll().ToList());
            // Each row is active and belongs to the Quotation module; a null Limit means that row
            // sets no approval limit.
            foreach (var row in rows)
                await repository.AddAsync(new ConfigureFinalApproval { ModuleId = moduleId, SeedingTypeValue = row.Type, MasterDesignationId = row.Designation, ApprovalLimit = row.Limit, IsFinalApprover = row.Final, IsSelfApprovalNeeded = row.Self, IsActive = true });
            await repository.SaveAsync();
        }

        private async Task<MasterEmployee> Employee(int designation, MasterEmployee? approver = null, MasterEmployee? standIn = null)
        {
            var user = await Add(new User { UserName = "u" + Guid.NewGuid() });
            // QuotationApprovalUserId and OutOfOfficeUserId both hold employee ids, and
            // IsCOPSOutOfOffice marks the employee as away only when a substitute is given.
            return await Add(new MasterEmployee { Name = "Emp" + user.Id, UserId = user.Id, MasterDesignationId = designation, QuotationApprovalUserId = approver?.Id, IsCOPSOutOfOffice = standIn != null, OutOfOfficeUserId = standIn?.Id });
        }

        private async Task<QuotationHeader> CreateQuote(MasterEmployee creator, decimal amount = 5000, params string[] orderTypes)
        {
            // Each order type becomes one line of two items at 100 with a 12 percent discount;
            // with no types given, a single Parts line is used.
            var details = (orderTypes.Length == 0 ? new[] { "Parts" } : orderTypes).Select(o => new QuotationDetailVM { SeedingOrderTypeValue = o, ItemDescription = "Gear", Price = 100, Quantity = 2, DiscountPercentage = 12 }).ToList();
            // The header's type is Parts and its total is the given amount, 5000 by default, with
            // one attachment, customer 1 and a random quote number, created as the creator's user.
            var created = await NewService().CreateQuotationHeader(new CreateQuotationHeaderVM { SeedingQuotationTypeValue = "Parts", TotalAmount = amount, Validity = 30, MasterCustomerId = 1 },
                new() { new QuotationAttachmentVM { FileName = "offer.pdf", FilePath = "offer.pdf" } }, details, "Q-" + Guid.NewGuid().ToString("N")[..8], creator.UserId);
            return Quote(created.Id);
        }

        /// <summary>
        /// A fresh context per call makes the values come from the database and not from an earlier
        /// tracked copy.
        /// </summary>
        private QuotationHeader Quote(int id) => _fixture.NewContext().Set<QuotationHeader>().Include(x => x.QuotationDetails).Include(x => x.approvalHistory)
            .Include(x => x.ApprovedDiscountLogs).ThenInclude(x => x.ApprovedDiscountLogDetails).Single(x => x.Id == id);

        /// <summary>
        /// The type defaults to PP, and the event is sent as the enum member's name.
        /// </summary>
        private Task<ApprovalResponseVM> Act(QuotationHeader quote, MasterEmployee by, ApprovalEvent approvalEvent, string type = "PP") =>
            NewService().ChangeStatusInQuotationApprovalProcess(new QuotationApprovalHistoryVM { QuotationHeaderId = quote.Id, SeedingQuotationTypeValue = type, SeedingApprovalEventValue = approvalEvent.ToString(), Remarks = "seen" }, by.UserId);

        [Fact]
        public async Task ACreatedQuotationWaitsOnTheCreatorsApprover()
        {
            await Configure(("Parts", 1, null, false, false));
            var approver = await Employee(2);
            var creator = await Employee(1, approver);

            var quote = await CreateQuote(creator);

            // With a configured row that does not ask for self-approval, the quote is marked
            // self-approved yet stays Pending on the creator's approver, with one Created history
            // row and no approved discount log.
            Assert.Equal(creator.Id, quote.DocumentCreatorId);
            Assert.True(quote.IsSelfApproved);
            Assert.Equal("Pending", quote.SeedingApprovalStatusPP);
            Assert.Equal(approver.Id, quote.WaitingEmployeePP);
            var history = Assert.Single(quote.approvalHistory);
            Assert.Equal(("Created", "Pending", "Parts"), (history.SeedingApprovalEventValue, history.SeedingApprovalStatusValue, history.SeedingQuotationTypeValue));
            Assert.Null(quote.ApprovedDiscountLog);
        }

        [Fact]
        public async Task AnOutOfOfficeApproverHandsOnToTheOneWhoIsIn()
        {
            await Configure(("Parts", 1, null, false, false));
            var standIn = await Employee(2);
            // The creator's approver is away and hands on to a second employee, who is away too
            // and hands on to the third; the quote is expected to wait on that third one, so the
            // hand-on is followed through more than one step.
            var creator = await Employee(1, await Employee(2, standIn: await Employee(2, standIn: standIn)));

            Assert.Equal(standIn.Id, (await CreateQuote(creator)).WaitingEmployeePP);
        }

        [Fact]
        public async Task SelfApprovalAsConfiguredAndApprovedAtOnceWhenNothingIsConfigured()
        {
            var creator = await Employee(1, await Employee(2));
            // A row that asks for self-approval leaves IsSelfApproved false and the quote Pending.
            await Configure(("Parts", 1, null, false, true));
            var firstSelf = await CreateQuote(creator);
            Assert.False(firstSelf.IsSelfApproved);
            Assert.Equal("Pending", firstSelf.SeedingApprovalStatusPP);

            // With nothing configured, the quote is approved at once and waits on its own creator.
            await Configure();
            var approved = await CreateQuote(creator);

            Assert.True(approved.IsSelfApproved);
            Assert.Equal(("Approved", (int?)creator.Id), (approved.SeedingApprovalStatusPP, approved.WaitingEmployeePP));
            // Expiry is today plus the Validity of 30 days; the approved percentage copies the
            // line's 12 percent discount, and the discount log holds that line.
            Assert.Equal(DateTime.Now.AddDays(30).Date, approved.ExpiryDate!.Value.Date);
            Assert.Equal(12, Assert.Single(approved.QuotationDetails).ApprovedPercentage);
            Assert.Equal("Gear", Assert.Single(approved.ApprovedDiscountLog!.ApprovedDiscountLogDetails).ItemDescription);

            await Configure(("Parts", 1, null, false, false));
            // A header of type Mixed with a Parts line, while a Parts row is configured, is
            // expected to stay Pending.
            var mixed = await NewService().CreateQuotationHeader(new CreateQuotationHeaderVM { SeedingQuotationTypeValue = "Mixed", Validity = 30 }, new(), new() { new() { SeedingOrderTypeValue = "Parts" } }, "Q-" + Guid.NewGuid().ToString("N")[..8], creator.UserId);
            Assert.Equal("Pending", Quote(mixed.Id).SeedingApprovalStatusPP);
        }

        [Fact]
        public async Task WithoutAnApproverTheQuotationWaitsOnItsCreator()
        {
            await Configure(("Parts", 1, null, false, false));
            var creator = await Employee(1);
            var quote = await CreateQuote(creator);
            // With no approver set, the quote waits on its creator, both before and after an edit
            // that keeps its single line.
            Assert.Equal(creator.Id, quote.WaitingEmployeePP);

            var details = new List<QuotationDetailVM> { new() { Id = quote.QuotationDetails.Single().Id, SeedingOrderTypeValue = "PP" } };
            await NewService().EditAsync(new EditQuotationHeaderVM { Id = quote.Id, QuoteNumber = quote.QuoteNumber, SeedingQuotationTypeValue = "Parts", QuotationDetails = details }, creator.UserId!.Value, details, new());
            Assert.Equal(((int?)creator.Id, 1), (Quote(quote.Id).WaitingEmployeePP, Quote(quote.Id).QuotationDetails.Count));
        }

        [Fact]
        public async Task ApprovalInsideTheLimitIsFinalOutsideItMovesOnToTheNextApprover()
        {
            // Designation 20 may approve up to 1000 and designation 30 up to 10000, both limits
            // inclusive as the last test shows. For the 5000 quote the lead's limit is exceeded,
            // so the lead's approval passes it to the manager, whose limit covers it and whose
            // approval is final.
            await Configure(("Parts", 1, null, false, true), ("PP", 20, 1000, false, false), ("PP", 30, 10000, false, false));
            var manager = await Employee(30);
            var lead = await Employee(20, manager);
            var creator = await Employee(1, lead);
            var quote = await CreateQuote(creator, 5000);

            // The lead acting on the SD type is expected not to complete, and the PP steps that
            // follow are unaffected.
            Assert.False((await Act(quote, lead, ApprovalEvent.Approve, "SD")).IsEventCompleted);

            var moved = await Act(quote, lead, ApprovalEvent.Approve);
            Assert.True(moved.IsEventCompleted);
            Assert.Equal(manager.Id, moved.WaitingEmployeeId);
            // The message names the quote and the next approver.
            Assert.Equal($"{quote.QuoteNumber} will now go to {manager.Name} for next process.", moved.Message);
            Assert.Equal(("Pending", (int?)manager.Id), (Quote(quote.Id).SeedingApprovalStatusPP, Quote(quote.Id).WaitingEmployeePP));

            var final = await Act(quote, manager, ApprovalEvent.Approve);
            var approved = Quote(quote.Id);
            Assert.Equal("Approved", final.SeedingApprovalStatusValue);
            Assert.Equal(("Approved", (int?)creator.Id), (approved.SeedingApprovalStatusPP, approved.WaitingEmployeePP));
            // There are three history rows: the creation, the lead's approval and the manager's.
            Assert.Equal(3, approved.approvalHistory.Count);
            Assert.NotNull(approved.ExpiryDate);
            // The discount log records the PP type and the line's 12 percent, and one log detail
            // is read back by the log's id.
            Assert.Equal(12, Assert.Single(approved.ApprovedDiscountLog!.ApprovedDiscountLogDetails).DiscountPercentage);
            Assert.Equal("PP", approved.ApprovedDiscountLog.SeedingQuotationTypeValue);
            Assert.Single(await NewService().GetDisCountLogDetails(approved.ApprovedDiscountLog.Id));
        }

        [Fact]
        public async Task EachApprovedTypeKeepsItsDiscountLog()
        {
            // Both line types, Parts and Sublet, are configured with self-approval, and a 500
            // quote is within the lead's 1000 limit for both PP and SD.
            await Configure(("Parts", 1, null, false, true), ("Sublet", 1, null, false, true), ("PP", 20, 1000, false, false), ("SD", 20, 1000, false, false));
            var lead = await Employee(20);
            var quote = await CreateQuote(await Employee(1, lead), 500, "Parts", "Sublet");

            // PP is approved twice and SD once; exactly one log per type is still expected, each
            // holding both lines.
            await Act(quote, lead, ApprovalEvent.Approve);
            await Act(quote, lead, ApprovalEvent.Approve);
            await Act(quote, lead, ApprovalEvent.Approve, "SD");

            var logs = Quote(quote.Id).ApprovedDiscountLogs;
            Assert.Equal(new[] { "PP", "SD" }, logs.Select(x => x.SeedingQuotationTypeValue).OrderBy(x => x));
            Assert.All(logs, x => Assert.Equal(2, x.ApprovedDiscountLogDetails.Count));
        }

        [Fact]
        public async Task TheConfiguredFinalDesignationApprovesWhateverTheAmount()
        {
            // Designation 40 is the final approver with no limit, and the lead's designation 20
            // has no PP row.
            await Configure(("Parts", 1, null, false, true), ("PP", 40, null, true, false));
            var director = await Employee(40);
            var lead = await Employee(20, director);
            var quote = await CreateQuote(await Employee(1, lead), 900000);

            // The lead's approval of a 900000 quote passes it to the director, whose approval is
            // final despite the amount.
            Assert.Equal(director.Id, (await Act(quote, lead, ApprovalEvent.Approve)).WaitingEmployeeId);
            await Act(quote, director, ApprovalEvent.Approve);

            Assert.Equal("Approved", Quote(quote.Id).SeedingApprovalStatusPP);
        }

        [Fact]
        public async Task RejectionSendsTheQuotationBackToItsCreator()
        {
            await Configure(("Parts", 1, null, false, false), ("PP", 20, 1000, false, false));
            var lead = await Employee(20);
            var creator = await Employee(1, lead);
            var quote = await CreateQuote(creator);

            var rejected = await Act(quote, lead, ApprovalEvent.Reject);

            // A rejection notifies the creator and puts the quote back to Pending on the creator,
            // with Reject as the last history event.
            Assert.Equal($"{quote.QuoteNumber} has been rejected.", rejected.Message);
            Assert.Contains(rejected.ToEmployeeIdList, x => x.ToEmployeeId == creator.Id);
            var back = Quote(quote.Id);
            Assert.Equal(("Pending", (int?)creator.Id), (back.SeedingApprovalStatusPP, back.WaitingEmployeePP));
            Assert.Equal("Reject", back.approvalHistory.OrderBy(x => x.Id).Last().SeedingApprovalEventValue);
        }

        [Fact]
        public async Task ApproveQuotationSubmitsToTheApproverAndCloseClosesIt()
        {
            // The creator's designation 10 has a Parts limit of 100, below the 5000 total.
            await Configure(("Parts", 1, null, false, true), ("Parts", 10, 100, false, false));
            var lead = await Employee(20);
            var creator = await Employee(10, lead);
            // The line's order type is MainCatalog, and that is the type written on the Approve
            // history row.
            var quote = await CreateQuote(creator, 5000, "MainCatalog");

            // Approve from the creator submits the quote to the creator's approver, where it stays
            // Pending.
            var submitted = await NewService().ApproveQuotation(quote.Id, "Approve", creator.UserId, "please");

            Assert.Equal(lead.Id, submitted.WaitingEmployeeId);
            var waiting = Quote(quote.Id);
            Assert.True(waiting.IsSelfApproved);
            Assert.Equal(("Pending", (int?)lead.Id), (waiting.SeedingApprovalStatusPP, waiting.WaitingEmployeePP));
            Assert.Contains(waiting.approvalHistory, x => x.SeedingApprovalEventValue == "Approve" && x.SeedingQuotationTypeValue == "MainCatalog");

            // Close sets IsClosed and stores the remark but adds no history row, so the count
            // stays at creation plus Approve.
            await NewService().ApproveQuotation(quote.Id, "Close", creator.UserId, "lost");
            var closed = Quote(quote.Id);
            Assert.Equal((true, "lost"), (closed.IsClosed, closed.ClosingRemark));
            Assert.Equal(2, closed.approvalHistory.Count);
        }

        [Fact]
        public async Task FinalApprovalHandsTheQuotationToCops()
        {
            await Configure(("Parts", 1, null, false, false));
            var creator = await Employee(1, await Employee(2));
            var quote = await CreateQuote(creator);

            // Final approval marks the quote as assigned to COPS and closed, and writes a
            // FinalApproved history row addressed to the creator's employee and created by the
            // creator's user.
            await NewService().FinalApprovedQuotation(quote.Id);

            var handed = Quote(quote.Id);
            Assert.True(handed.IsCopsAssigned && handed.IsClosed);
            var final = handed.approvalHistory.Single(x => x.SeedingApprovalStatusValue == "FinalApproved");
            Assert.Equal((creator.Id, creator.UserId), (final.ToEmployeeId, final.CreatedBy));
        }

        [Fact]
        public async Task CreateAndModifyRunTheirApprovalEventThroughTheConfiguration()
        {
            await Configure(("STD", 1, null, false, false));
            var lead = await Employee(20);
            var creator = await Employee(1, lead);
            // Create with the STD type is expected to open both the PP and SD sides on the
            // creator's approver, copy IsProto onto the line, set an approval template and record
            // one PendingApproval history row from the creator to the lead.
            var created = await NewService().Create(new CreateQuotationHeaderVM { SeedingQuotationTypeValue = "STD", IsProto = true, TotalAmount = 800, Validity = 10, MasterCustomerId = 1,
                QuotationXMLTechDataVMs = new() { new() { AttributeName = "Power", AttributeValue = "5 kW" } } }, new(), new() { new() { SeedingOrderTypeValue = "STD", DiscountPercentage = 5 } }, "Q-STD-" + Guid.NewGuid().ToString("N")[..6], creator.UserId);

            var quote = Quote(created.Id);
            Assert.Equal(("Pending", "PendingApproval"), (quote.SeedingApprovalStatusSD, quote.SeedingApprovalEventValuePP));
            Assert.Equal((true, (int?)lead.Id, (int?)lead.Id), (quote.IsActive, quote.WaitingEmployeePP, quote.WaitingEmployeeSD));
            Assert.True(Assert.Single(quote.QuotationDetails).IsProto);
            Assert.NotNull(quote.ApprovalTemplateId);
            var history = Assert.Single(quote.approvalHistory);
            Assert.Equal((creator.Id, lead.Id, "PendingApproval"), (history.FromEmployeeId, history.ToEmployeeId, history.SeedingApprovalEventValue));

            var edit = new EditQuotationHeaderVM { Id = quote.Id, QuoteNumber = quote.QuoteNumber, SeedingQuotationTypeValue = "STD", TotalAmount = 700, SeedingApprovalStatusPP = "Approved", SeedingApprovalStatusSD = "Approved",
                QuotationDetails = new() { new() { Id = quote.QuotationDetails.Single().Id, SeedingOrderTypeValue = "STD", DiscountPercentage = 7 } } };
            // Modify with both statuses Approved updates the total to 700, moves the PP event to
            // Approved and writes a discount log at the new 7 percent.
            await NewService().Modify(edit, new(), edit.QuotationDetails, creator.UserId);

            var modified = Quote(quote.Id);
            Assert.Equal((700m, "Approved"), (modified.TotalAmount!.Value, modified.SeedingApprovalEventValuePP));
            Assert.Equal(7, Assert.Single(modified.ApprovedDiscountLog!.ApprovedDiscountLogDetails).DiscountPercentage);
            Assert.Equal("Approved", modified.approvalHistory.OrderBy(x => x.Id).Last().SeedingApprovalEventValue);

            // UpdateApprovalStatus takes the quote id from the nested QuotationHeader, and its
            // response carries the quote's approval template id.
            var updated = await NewService().UpdateApprovalStatus(new QuotationApprovalHistoryVM { QuotationHeader = new() { Id = quote.Id }, SeedingApprovalEventValuePP = "PendingApproval", Remarks = "again" }, lead.UserId);
            Assert.Equal((true, quote.ApprovalTemplateId!.Value, "Approved"), (updated.IsEventCompleted, updated.approvalResponseVM.Id, updated.SeedingApprovalEventValue));
        }

        [Fact]
        public async Task EditAsyncReplacesTheDetailsAndSendsThemForApprovalAgain()
        {
            await Configure(("Parts", 1, null, false, false));
            var lead = await Employee(20);
            var creator = await Employee(1, lead);
            var quote = await CreateQuote(creator, 5000, "Parts", "Drive");
            // Reading with a user id takes the editing lock; this GetDataById is synchronous.
            var read = NewService().GetDataById(quote.Id, creator.UserId);
            Assert.Equal(creator.UserId, read.EditingBy);
            // A cancel by another user, or a read as the lead, keeps the creator's lock; only the
            // creator's cancel releases it.
            await NewService().CancelEditingById(quote.Id, creator.UserId!.Value + 1);
            Assert.Equal(creator.UserId, NewService().GetDataById(quote.Id, lead.UserId).EditingBy);
            await NewService().CancelEditingById(quote.Id, creator.UserId.Value);
            Assert.Null(NewService().GetDataById(quote.Id).EditingBy);

            var kept = quote.QuotationDetails.Single(x => x.SeedingOrderTypeValue == "Parts");
            // The Parts line is kept by its id and retyped as PP, a new Kit line is added, and the
            // Drive line, missing from the list, is removed.
            var details = new List<QuotationDetailVM> { new() { Id = kept.Id, SeedingOrderTypeValue = "PP", Price = 50 }, new() { SeedingOrderTypeValue = "Kit" } };
            await NewService().EditAsync(new EditQuotationHeaderVM { Id = quote.Id, QuoteNumber = quote.QuoteNumber, SeedingQuotationTypeValue = "Parts", QuotationDetails = details }, creator.UserId!.Value, details, new());

            var edited = Quote(quote.Id);
            Assert.Equal(new[] { "Kit", "PP" }, edited.QuotationDetails.Select(x => x.SeedingOrderTypeValue).OrderBy(x => x));
            Assert.Equal((creator.Id, creator.UserId), (edited.DocumentCreatorId, edited.CreatedBy));
            // The creator fields survive the edit, the quote goes back to Pending on the lead with
            // SD cleared, and the editing lock is released.
            Assert.Equal(("Pending", (int?)lead.Id, (string?)null), (edited.SeedingApprovalStatusPP, edited.WaitingEmployeePP, edited.SeedingApprovalStatusSD));
            Assert.Null(edited.EditingBy);
        }

        [Fact]
        public async Task PendingApprovalsAreListedForTheEmployeeTheyWaitOn()
        {
            await Configure(("Parts", 1, null, false, false));
            var lead = await Employee(20);
            var creator = await Employee(1, lead);
            var quote = await CreateQuote(creator, 5000, "Parts", "PP");

            // A quote with two lines still gives one pending row for the lead; it was just
            // created, so it has waited under a day.
            var pending = Assert.Single(await NewService().GetPendingApprovalQuotationDetail(lead.Id));
            Assert.Equal((quote.QuoteNumber, (int?)lead.Id), (pending.DocumentNo, pending.WaitingEmployeePP));
            Assert.True(pending.WaitingFromDays < 1);
            Assert.Empty(await NewService().GetPendingApprovalQuotationDetail(creator.Id));

            var context = _fixture.NewContext();
            (await context.Set<User>().FindAsync(creator.UserId!.Value))!.EmployeeId = creator.Id;
            await context.SaveChangesAsync();
            Assert.Single(await NewService().GetPendingApprovalForNotification(creator.Id));
        }

        [Fact]
        public async Task ListsShowTheUsersOwnQuotationsAndFilter()
        {
            await Configure(("Parts", 1, null, false, false));
            var creator = await Employee(1, await Employee(2));
            var mine = await CreateQuote(creator);
            await CreateQuote(await Employee(1, await Employee(2)));

            var page = await NewService().GetAllDataByPagination(1, 10, creator.UserId);
            var listed = Assert.Single(page.Items);
            // The list keeps to the user's own quotations, and this one is expected as Approved,
            // self-approved and approved.
            Assert.Equal((mine.QuoteNumber, "Approved", true, true), (listed.QuoteNumber, listed.ApprovalStatus, listed.IsSelfApproved, listed.IsApproved));
            using (var context = _fixture.NewContext())
            {
                // The PP and SD statuses are written directly in another context to check how the
                // listing combines them.
                var stored = context.Set<QuotationHeader>().Find(mine.Id)!;
                (stored.SeedingApprovalStatusPP, stored.SeedingApprovalStatusSD) = ("Approved", "Rejected");
                context.SaveChanges();
            }
            var rejected = Assert.Single((await NewService().GetAllDataByPagination(1, 10, creator.UserId)).Items);
            // An approved PP side with a rejected SD side is listed as Rejected and not approved.
            Assert.Equal(("Rejected", true, false), (rejected.ApprovalStatus, rejected.IsRejected, rejected.IsApproved));

            var filter = new ViewQuotationByFilterVM { QuoteNumber = mine.QuoteNumber };
            Assert.Equal(mine.Id, Assert.Single(await NewService().GetByFilter(filter)).Id);
            var filtered = await NewService().GetByFilterPagination(1, 5, new ViewQuotationByFilterVM { SeedingQuotationTypeValue = "Parts" });
            // At least two are expected, since Parts quotations from other tests share the
            // database.
            Assert.True(filtered.TotalItems >= 2);

            // The quote is made inactive first; deleting then succeeds and removes it from the
            // user's list.
            await NewService().ToogleStatus(mine.Id, false);
            Assert.True(await NewService().Delete(mine.Id));
            Assert.Empty((await NewService().GetAllDataByPagination(1, 10, creator.UserId)).Items);
        }

        [Fact]
        public async Task AttachmentsContactsAndSparePartsOfAQuotation()
        {
            await Configure(("Parts", 1, null, false, false));
            var quote = await CreateQuote(await Employee(1, await Employee(2)));
            var attachment = Assert.Single(await NewService().GetAttachment(quote.Id));
            Assert.Equal("offer.pdf", attachment.FileName);
            // Deleting the attachment by its id leaves the quotation with none.
            Assert.True(await NewService().DeleteAttachmentById(attachment.Id));
            Assert.Empty(await NewService().GetAttachment(quote.Id));
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "pdf");
            // The file's bytes are expected back exactly as written.
            Assert.Equal("pdf"u8.ToArray(), await NewService().GetFileByPath(file));

            // A random customer id keeps these contacts apart from other rows.
            var customer = Random.Shared.Next(1000, int.MaxValue);
            await NewService().CreateCustomerContact(new CreateCustomerContactInformation { MasterCustomerId = customer, Name = "Ravi" }, 1);
            await NewService().CreateCustomerContact(new CreateCustomerContactInformation { MasterCustomerId = customer, Name = "Mira", IsPrimaryContact = true }, 1);
            // The contact flagged as primary is listed first, though it was added second.
            Assert.Equal(new[] { "Mira", "Ravi" }, (await NewService().GetContactPerson(customer)).Select(x => x.Name));

            var part = "ZZ-" + Guid.NewGuid().ToString("N")[..8];
            await Add(new MasterSparePartList { PartNumber = part, ItemDescription = "Seal", Price = 4.5m });
            await Add(new MasterSparePartList { PartNumber = part + "'", IsDelete = true });
            // The deleted part number is ignored, and the group id and quantity given for the part
            // come back in its arrays.
            var spare = Assert.Single(await NewService().GetSparePartData(new() { new() { PartNumber = part, groupID = 3, quantity = 2 }, new() { PartNumber = part + "'" } }));
            Assert.Equal(("Seal", 4.5m), (spare.ItemDescription, spare.Price!.Value));
            Assert.Equal(new[] { 3 }, spare.SpareGroupsIDs);
            Assert.Equal(new[] { 2 }, spare.QuantityForPartItems);
        }

        [Fact]
        public async Task ConfigurationAnswersFinalDesignationLimitAndSelfApproval()
        {
            // LIM is designation 5 with a limit of 1000, not final and without self-approval; FIN
            // is designation 9, final, with no limit and with self-approval.
            await Configure(("LIM", 5, 1000, false, false), ("FIN", 9, null, true, true));
            var service = new ConfigureFinalApprovalService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            var module = await ModuleId();

            // A configured type that is not final gives 0, a final one gives its designation, and
            // an unknown type gives null.
            Assert.Equal(((int?)0, (int?)9, (int?)null), (await service.GetFinalDesignationId(module, "LIM"), await service.GetFinalDesignationId(module, "FIN"), await service.GetFinalDesignationId(module, "NONE")));
            // 1000 is within a limit of 1000 but 1000.01 is not, and a designation with no row for
            // the type gives null.
            Assert.Equal(((bool?)true, (bool?)false, (bool?)null), (await service.IsValidApprovalLimit(module, "LIM", 5, 1000), await service.IsValidApprovalLimit(module, "LIM", 5, 1000.01m), await service.IsValidApprovalLimit(module, "LIM", 6, 1)));
            // Self-approval follows the row's flag, and a module with no rows gives null.
            Assert.Equal(((bool?)false, (bool?)true, (bool?)null), (await service.IsSelfAprovalNeeded(module, "LIM"), await service.IsSelfAprovalNeeded(module, "FIN"), await service.IsSelfAprovalNeeded(module + 1, "LIM")));
        }
    }
}
