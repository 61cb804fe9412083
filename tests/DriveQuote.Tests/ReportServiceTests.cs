/*
 * Integration tests for ReportService that seed rows through the shared DatabaseFixture, call a
 * report method with the fixture's connection string, and parse the JSON text it returns. Each
 * test makes a fresh tag and puts it inside document numbers, quote numbers or names. Its filters
 * then match that tag as part of a longer value, such as "-1", so rows left by other tests in the
 * same database stay out. Most reports are called twice: once as a list, checked by each row's Id
 * in order, and once with IsViewChart and ReportBy, read as ReportKey and Count pairs.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;
using Newtonsoft.Json.Linq;
using PeldaTec.Services;
using Services.Common;

namespace DriveQuote.Tests
{
    /// <summary>The reports run their procedures over rows made here; a tag in the document numbers keeps each test to its rows.</summary>
    public class ReportServiceTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class through IClassFixture, so the
        /// database and its rows persist between tests.
        /// </summary>
        private readonly DatabaseFixture _fixture;

        public ReportServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Builds a new service per call; the ReportService and its CommonService are handed the
        /// same unit of work instance.
        /// </summary>
        private ReportService Service()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            return new ReportService(unitOfWork, _fixture.Mapper, new CommonService(unitOfWork, _fixture.Mapper));
        }

        private string Db => _fixture.ConnectionString;

        /// <summary>
        /// Tests use the Id of the returned row to link later rows and to build the expected
        /// results.
        /// </summary>
        private Task<T> Add<T>(T row) where T : class => _fixture.Add(row);

        /// <summary>
        /// Keeps the first 8 of the 32 hex digits that GUID format "N" yields, which is short
        /// enough to prefix document numbers.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// Assert.Equal on these arrays compares element by element, so the tests also pin the
        /// order in which the report lists rows.
        /// </summary>
        private static int[] Ids(string json) => JArray.Parse(json).Select(x => (int)x["Id"]!).ToArray();

        /// <summary>
        /// ToDictionary throws if two chart rows share a ReportKey, so each chart must return one
        /// row per key.
        /// </summary>
        private static Dictionary<string, int> Counts(string json) => JArray.Parse(json).ToDictionary(x => (string)x["ReportKey"]!, x => (int)x["Count"]!);

        /// <summary>
        /// The inner Add runs first, so the region exists and has its Id before the branch that
        /// points to it is saved.
        /// </summary>
        private async Task<MasterBranch> Branch(string name) => await Add(new MasterBranch { Name = name, MasterRegionId = (await Add(new MasterRegion { Name = name })).Id });

        /// <summary>
        /// Builds a full region, branch and office chain that all carry the same name.
        /// </summary>
        private async Task<MasterSalesOffice> Office(string name) => await Add(new MasterSalesOffice { Name = name, MasterBranchId = (await Branch(name)).Id });

        /// <summary>
        /// With no arguments the employee has no branch mapping; the dashboard test relies on that
        /// to tell mapped and unmapped employees apart.
        /// </summary>
        private async Task<MasterEmployee> Employee(params int[] branches)
        {
            // The tag keeps user names distinct across calls.
            var user = await Add(new User { UserName = "u" + Tag() });
            var employee = await Add(new MasterEmployee { Name = "Employee " + user.Id, UserId = user.Id });
            foreach (var branch in branches)
            {
                await Add(new MappingEmployeeBranch { MasterEmployeeId = employee.Id, MasterBranchId = branch });
            }
            return employee;
        }

        [Fact]
        public async Task QuotationReportKeepsTheQuotationsOfTheCustomersBranchAndCountsThemByCustomer()
        {
            var tag = Tag();
            var office = await Office("North");
            var customer = await Add(new MasterCustomer { Name = "Near", MasterSalesOfficeId = office.Id });
            var elsewhere = await Add(new MasterCustomer { Name = "Far", MasterSalesOfficeId = (await Office("South")).Id });
            // The two kept quotes set different status fields: PP on this one and SD on the next.
            var approved = await Add(new QuotationHeader { QuoteNumber = tag + "-1", MasterCustomerId = customer.Id, SeedingApprovalStatusPP = "Approved" });
            var waiting = await Add(new QuotationHeader { QuoteNumber = tag + "-2", MasterCustomerId = customer.Id, SeedingApprovalStatusSD = "Waiting" });
            // Belongs to the South office's customer, so the BranchIds filter drops it, but it
            // still counts in the chart below, which has no branch filter.
            await Add(new QuotationHeader { QuoteNumber = tag + "-3", MasterCustomerId = elsewhere.Id, SeedingApprovalStatusPP = "Approved" });

            // office.MasterBranchId is the North branch created inside Office("North").
            var filter = new QuotationReportVM { QuoteNumber = tag, BranchIds = { office.MasterBranchId } };
            Assert.Equal(new[] { approved.Id, waiting.Id }, Ids(await Service().GetQuotationReport(filter, "", 1, Db)));
            // Expects the Status filter to match the "Waiting" value held in the SD field of the
            // second quote.
            filter.Status = "Waiting";
            Assert.Equal(new[] { waiting.Id }, Ids(await Service().GetQuotationReport(filter, "", 1, Db)));

            filter = new QuotationReportVM { QuoteNumber = tag, IsViewChart = true, ReportBy = "Customer" };
            // Keys are customer names: Near has the two tagged quotes and Far has one, giving
            // Near=2 and Far=1.
            Assert.Equal(new Dictionary<string, int> { ["Far"] = 1, ["Near"] = 2 }, Counts(await Service().GetQuotationReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task ComplaintReportKeepsTheComplaintsWaitingOnTheEmployeesAndCountsThemByStatus()
        {
            var tag = Tag();
            // Two fresh employees; the complaint on the third employee below falls outside
            // PendingUserIds.
            var (one, two) = (await Employee(), await Employee());
            var created = await Add(new Complaint { DocumentNo = tag + "-1", WaitingEmployeeId = one.Id, ComplaintStatusValue = "Created" });
            var approved = await Add(new Complaint { DocumentNo = tag + "-2", WaitingEmployeeId = two.Id, ComplaintStatusValue = "Approved" });
            await Add(new Complaint { DocumentNo = tag + "-3", WaitingEmployeeId = (await Employee()).Id, ComplaintStatusValue = "Created" });

            // PendingUserIds carries employee Ids, the same values stored in WaitingEmployeeId.
            var filter = new ComplaintMasterReport { ComplaintNo = tag, PendingUserIds = { one.Id, two.Id } };
            Assert.Equal(new[] { created.Id, approved.Id }, Ids(await Service().GetComplaintReport(filter, "", 1, Db)));
            filter.IsViewChart = true;
            filter.ReportBy = "Status";
            // The chart keeps PendingUserIds, so the third employee's "Created" complaint is left
            // out and each status counts 1.
            Assert.Equal(new Dictionary<string, int> { ["Approved"] = 1, ["Created"] = 1 }, Counts(await Service().GetComplaintReport(filter, "", 1, Db)));

            var unitOfWork = _fixture.NewUnitOfWork();
            var complaints = new ComplaintService(unitOfWork, _fixture.Mapper, new CommonService(unitOfWork, _fixture.Mapper), new MasterComplaintAdministratorService(unitOfWork));
            // The view model sets no ComplaintStatusValue; the later chart expects this complaint
            // to have the status "Created" after Create.
            var made = await complaints.Create(new CreateComplaintVM { DocumentNo = tag + "-4", SoNo = "SO-" + tag, CustomerName = tag + " Motors", ComplaintAcceptedStatusValue = "Accepted" }, (await Employee()).UserId, new());
            // CustomerName holds only the tag, so it must match the longer name tag + " Motors".
            filter = new ComplaintMasterReport { SoNo = "SO-" + tag, CustomerName = tag, ComplaintAcceptedStatusValue = "Accepted" };
            Assert.Equal(new[] { made.Id }, Ids(await Service().GetComplaintReport(filter, "", 1, Db)));
            filter.IsViewChart = true;
            filter.ReportBy = "Status";
            Assert.Equal(new Dictionary<string, int> { ["Created"] = 1 }, Counts(await Service().GetComplaintReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task AmendmentReportKeepsTheAmendmentsOfTheRegionAndCountsThemBySalesOffice()
        {
            var tag = Tag();
            var east = await Branch("East");
            // The office is built directly under the East branch, so east.MasterRegionId is the
            // region that holds it; Office("West") below gets its own region.
            var office = await Add(new MasterSalesOffice { Name = "East", MasterBranchId = east.Id });
            var kept = await Add(new AmendmentHeader { DocumentNo = tag + "-1", MasterSalesOfficeId = office.Id });
            await Add(new AmendmentHeader { DocumentNo = tag + "-2", MasterSalesOfficeId = (await Office("West")).Id });

            Assert.Equal(new[] { kept.Id }, Ids(await Service().GetAmendmentReport(new AmendmentReport { DocumentNo = tag, RegionIds = new() { east.MasterRegionId } }, "", 1, Db)));
            var chart = new AmendmentReport { DocumentNo = tag, IsViewChart = true, ReportBy = "SalesOffice" };
            // Without RegionIds both tagged amendments count, keyed by sales office name.
            Assert.Equal(new Dictionary<string, int> { ["East"] = 1, ["West"] = 1 }, Counts(await Service().GetAmendmentReport(chart, "", 1, Db)));
        }

        [Fact]
        public async Task DisassemblyReportKeepsTheCategoryAndOrderTypesAndCountsThemByOrderType()
        {
            var tag = Tag();
            // Adds the "Disassembly" module row only when none exists, so repeated runs against
            // the same database do not add another.
            if (!_fixture.NewContext().Set<Modules>().Any(x => x.Name == "Disassembly"))
                await Add(new Modules { Name = "Disassembly" });
            var maker = await Employee();
            var unitOfWork = _fixture.NewUnitOfWork();
            var disassemblies = new DisassemblyService(unitOfWork, _fixture.Mapper, new ConfigureFinalApprovalService(unitOfWork, _fixture.Mapper), new CommonService(unitOfWork, _fixture.Mapper));
            // The fourth argument is the document number, such as tag + "AMotor", which keeps each
            // row inside the tag filter.
            Task<ViewDisassemblyHeaderVM> Row(string orderType, string category) =>
                disassemblies.Create(new CreateDisassemblyHeaderVM { SeedingOrderTypeValue = orderType, SeedingDisassemblyCategoryValue = category }, maker.UserId, new(), tag + orderType + category);
            var a = await Row("A", "Motor");
            var b = await Row("B", "Motor");
            // Dropped from the list by its "Gear" category, but counted in the chart, where no
            // category is set.
            await Row("B", "Gear");
            // Order type C is outside the {A, B} list in both queries.
            await Row("C", "Motor");

            var filter = new DisassemblyReport { DocumentNo = tag, SeedingOrderTypeValue = { "A", "B" }, SeedingDisassemblyCategoryValue = "Motor" };
            Assert.Equal(new[] { a.Id, b.Id }, Ids(await Service().GetDisassemblyReport(filter, "", 1, Db)));
            filter = new DisassemblyReport { DocumentNo = tag, SeedingOrderTypeValue = { "A", "B" }, IsViewChart = true, ReportBy = "OrderType" };
            // B counts 2 because the chart filter has no category, so "B"/"Gear" joins
            // "B"/"Motor".
            Assert.Equal(new Dictionary<string, int> { ["A"] = 1, ["B"] = 2 }, Counts(await Service().GetDisassemblyReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task CustomerMasterReportKeepsTheStatusesListedAndCountsThemByStatus()
        {
            var tag = Tag();
            var approved = await Add(new MasterCustomer { Name = tag + " Steel", SeedingApprovalStatusValue = "Approved" });
            var waiting = await Add(new MasterCustomer { Name = tag + " Paper", SeedingApprovalStatusValue = "Waiting" });
            await Add(new MasterCustomer { Name = tag + " Glass", SeedingApprovalStatusValue = "Rejected" });

            var filter = new CustomerMasterReport { CustomerName = tag, Status = { "Approved", "Waiting" } };
            Assert.Equal(new[] { approved.Id, waiting.Id }, Ids(await Service().GetCustomerMasterReport(filter, "", 1, Db)));
            filter = new CustomerMasterReport { CustomerName = tag, IsViewChart = true, ReportBy = "Status" };
            // No Status list in the chart filter, so the Rejected customer counts too.
            Assert.Equal(new Dictionary<string, int> { ["Approved"] = 1, ["Rejected"] = 1, ["Waiting"] = 1 }, Counts(await Service().GetCustomerMasterReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task FOCReportKeepsTheInvoiceAndDepartmentAndCountsThemByDepartment()
        {
            var tag = Tag();
            var (sales, service) = (await Add(new MasterDepartment { Name = "Sales" }), await Add(new MasterDepartment { Name = "Service" }));
            // Matches on invoice, department and tag; the next row differs only in department and
            // the one after only in invoice.
            var kept = await Add(new FOCHeader { DocumentNo = tag + "-1", InvoiceNo = "INV-7", MasterDepartmentId = sales.Id });
            await Add(new FOCHeader { DocumentNo = tag + "-2", InvoiceNo = "INV-7", MasterDepartmentId = service.Id });
            await Add(new FOCHeader { DocumentNo = tag + "-3", InvoiceNo = "INV-8", MasterDepartmentId = sales.Id });

            var filter = new FOCReport { DocumentNo = tag, InvoiceNo = "INV-7", DepartmentIds = { sales.Id } };
            Assert.Equal(new[] { kept.Id }, Ids(await Service().GetFOCReport(filter, "", 1, Db)));
            filter = new FOCReport { DocumentNo = tag, IsViewChart = true, ReportBy = "Department" };
            // Sales counts the kept row and the INV-8 row, giving Sales=2 and Service=1.
            Assert.Equal(new Dictionary<string, int> { ["Sales"] = 2, ["Service"] = 1 }, Counts(await Service().GetFOCReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task CopsReportKeepsTheDaysAndOrderNumberAndCountsThemByMonth()
        {
            var tag = Tag();
            var employee = await Employee();
            // Builds an unsaved header created at 10:30 on the given day.
            COPSHeader Row(string day) => new() { DocumentNo = tag + day, WaitingUserId = employee.Id, CreatedDate = DateTime.Parse(day + " 10:30") };
            var (first, last) = (await Add(Row("2024-03-01")), await Add(Row("2024-03-05")));
            await Add(Row("2024-04-01"));
            await Add(new COPSOrderNumber { COPSHeaderId = last.Id, OrderNumber = "SO-" + tag });

            // ToDate is midnight on 2024-03-05, yet the row made at 10:30 that day is expected, so
            // the report has to include the whole end day.
            var filter = new COPSReport { DocumentNo = tag, FromDate = new DateTime(2024, 3, 1), ToDate = new DateTime(2024, 3, 5) };
            Assert.Equal(new[] { first.Id, last.Id }, Ids(await Service().GetCopsReport(filter, "", 1, Db)));
            // Filters by order number alone; only the header that has the COPSOrderNumber row
            // comes back.
            Assert.Equal(new[] { last.Id }, Ids(await Service().GetCopsReport(new COPSReport { OrderNumber = "SO-" + tag }, "", 1, Db)));
            var chart = new COPSReport { DocumentNo = tag, IsViewChart = true };
            // With no ReportBy the keys are year-month strings: two March rows and one April row.
            Assert.Equal(new Dictionary<string, int> { ["2024-03"] = 2, ["2024-04"] = 1 }, Counts(await Service().GetCopsReport(chart, "", 1, Db)));
        }

        [Fact]
        public async Task DriveFlowReportKeepsTheStatusAndBranchesAndCountsThemByStatus()
        {
            var tag = Tag();
            // Status names carry the tag, so the chart keys below belong to this test alone.
            var (open, done) = (await Add(new MasterStatus { Name = "Open " + tag }), await Add(new MasterStatus { Name = "Done " + tag }));
            var (north, south) = (await Branch("North"), await Branch("South"));
            var kept = await Add(new DriveFlowHeader { DocumentNo = tag + "-1", MasterStatusId = open.Id, MasterBranchId = north.Id });
            await Add(new DriveFlowHeader { DocumentNo = tag + "-2", MasterStatusId = open.Id, MasterBranchId = south.Id });
            await Add(new DriveFlowHeader { DocumentNo = tag + "-3", MasterStatusId = done.Id, MasterBranchId = north.Id });

            var filter = new DriveFlowReport { DocumentNo = tag, MasterStatusId = open.Id, BranchIds = { north.Id } };
            Assert.Equal(new[] { kept.Id }, Ids(await Service().GetDriveflowReport(filter, "", 1, Db)));
            filter = new DriveFlowReport { DocumentNo = tag, IsViewChart = true, ReportBy = "Status" };
            // Open counts the North and South rows (2), and Done counts its one row.
            Assert.Equal(new Dictionary<string, int> { [open.Name] = 2, [done.Name] = 1 }, Counts(await Service().GetDriveflowReport(filter, "", 1, Db)));
        }

        [Fact]
        public async Task CopsDashboardCountsTheOrdersOfEachEmployeeByStatus()
        {
            var branch = await Branch("Pune");
            // The rows below carry no tag; fresh employee Ids in MasterEmployeeIds alone separate
            // them from other data.
            var (mapped, other) = (await Employee(branch.Id), await Employee());
            foreach (var (employee, status) in new[] { (mapped, "Opened"), (mapped, "Closed"), (mapped, "Closed"), (other, "Pending") })
            {
                // CreatedDate is now, so the rows fall inside the From/To range of today.
                await Add(new COPSHeader { WaitingUserId = employee.Id, SeedingCopsStatusValue = status, CreatedDate = DateTime.Now });
            }

            var dashboard = new COPSDashboard { FromDate = DateTime.Today, ToDate = DateTime.Today, MasterEmployeeIds = new() { mapped.Id, other.Id } };
            // Indexes the dashboard by employee, which requires exactly one row per employee.
            var rows = JArray.Parse(await Service().GetCopsDashboard(dashboard, 1, Db)).ToDictionary(x => (int)x["MasterEmployeeId"]!);
            // Mapped employee: 1 Opened, 0 Pending, 2 Closed, and a Total of 3 over the three
            // statuses.
            Assert.Equal(new[] { 1, 0, 2, 3 }, new[] { "Opened", "Pending", "Closed", "Total" }.Select(x => (int)rows[mapped.Id][x]!));
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { "Opened", "Pending", "Closed", "Total" }.Select(x => (int)rows[other.Id][x]!));
            // Only the mapped employee has a MappingEmployeeBranch row for this branch, so the
            // other employee's row disappears.
            dashboard.MasterBranchIds = new() { branch.Id };
            Assert.Equal(new[] { mapped.Id }, JArray.Parse(await Service().GetCopsDashboard(dashboard, 1, Db)).Select(x => (int)x["MasterEmployeeId"]!));
        }

        [Fact]
        public async Task MyWorkingReportKeepsTheFlowsTheUsersEmployeeTookAStepIn()
        {
            var tag = Tag();
            var status = await Add(new MasterStatus { Name = "Open" });
            var (me, other) = (await Employee(), await Employee());
            // Each flow gets one detail step from one employee to another.
            async Task<DriveFlowHeader> Flow(int from, int to)
            {
                var flow = await Add(new DriveFlowHeader { DocumentNo = tag + "-" + from + "-" + to, MasterStatusId = status.Id });
                await Add(new DriveFlowDetail { DriveFlowHeaderId = flow.Id, FromEmployeeId = from, ToEmployeeId = to });
                return flow;
            }
            var (sent, received) = (await Flow(me.Id, other.Id), await Flow(other.Id, me.Id));
            // A flow that passes only between other employees must not appear.
            await Flow(other.Id, other.Id);

            // Given the user's Id rather than the employee Id, the report is expected to find the
            // flows where that user's employee sent or received a step.
            var report = await Service().GetMyWorkingReport(new DriveFlowWorkingReport { DocumentNo = tag }, me.UserId, Db);
            Assert.Equal(new[] { sent.Id, received.Id }, Ids(report));
        }
    }
}
