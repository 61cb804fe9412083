/*
 * Checks that the notification count reports, per module, only the open items waiting on the
 * employee linked to the asking user. Two employees each get one open item in seven modules, so a
 * count that ignored the waiting employee would report two. Finished copies for the first
 * employee, whether closed, approved or in a closed status, check that only open items are
 * counted. The expected result is one in every module.
 */
using DriveQuote.Entities.Models;
using Entities.Models;
using Services.Common;

namespace DriveQuote.Tests
{
    public class NotificationServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public NotificationServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private Task<T> Add<T>(T row) where T : class => _fixture.Add(row);

        [Fact]
        public async Task CountsTheItemsWaitingOnTheUsersEmployeeInEachModule()
        {
            var user = await Add(new User { UserName = "approver" });
            // The user reaches its employee through MasterEmployee.UserId; the second employee has
            // no user, so its items belong to nobody who asks.
            var me = await Add(new MasterEmployee { Name = "Approver", UserId = user.Id });
            var other = await Add(new MasterEmployee { Name = "Other" });
            var open = await Add(new MasterStatus { Name = "Pending" });
            foreach (var employee in new[] { me, other })
            {
                // A quotation is counted on its PP side, so its waiting PP employee and PP status
                // are set, and a detail of order type PP goes with it.
                var quotation = await Add(new QuotationHeader { IsSelfApproved = true, WaitingEmployeePP = employee.Id, SeedingApprovalStatusPP = "Waiting" });
                await Add(new QuotationDetail { QuotationHeaderId = quotation.Id, SeedingOrderTypeValue = "PP" });
                await Add(new MasterCustomer { WaitingEmployeeId = employee.Id, SeedingApprovalStatusValue = "Waiting" });
                await Add(new DisassemblyHeader { IsSelfApproved = true, WaitingEmployeeId = employee.Id, SeedingApprovalStatusValue = "Waiting" });
                await Add(new FOCHeader { WaitingEmployeeId = employee.Id, SeedingApprovalStatusValue = "Waiting" });
                await Add(new Complaint { WaitingEmployeeId = employee.Id, ComplaintStatusValue = "Created" });
                // COPS and drive flow rows are keyed by WaitingUserId, and here they are given the
                // employee's id like the other modules.
                await Add(new COPSHeader { WaitingUserId = employee.Id, SeedingCopsStatusValue = "Opened" });
                await Add(new DriveFlowHeader { WaitingUserId = employee.Id, MasterStatusId = open.Id });
            }
            // Finished items are not pending.
            await Add(new QuotationHeader { IsSelfApproved = true, WaitingEmployeePP = me.Id, SeedingApprovalStatusPP = "Waiting", IsClosed = true });
            await Add(new DisassemblyHeader { IsSelfApproved = true, WaitingEmployeeId = me.Id, SeedingApprovalStatusValue = "Approved" });
            await Add(new FOCHeader { WaitingEmployeeId = me.Id, SeedingApprovalStatusValue = "Closed" });
            await Add(new Complaint { WaitingEmployeeId = me.Id, ComplaintStatusValue = "Closed" });
            await Add(new COPSHeader { WaitingUserId = me.Id, SeedingCopsStatusValue = "Closed" });
            await Add(new DriveFlowHeader { WaitingUserId = me.Id, MasterStatusId = open.Id, IsClosed = true });

            var unitOfWork = _fixture.NewUnitOfWork();
            // Only the unit of work, the mapper and a CommonService sharing that unit of work are
            // supplied; the remaining constructor arguments are null, and GetNotifyCount is
            // expected to work without them.
            var service = new NotificationService(unitOfWork, _fixture.Mapper, null, new CommonService(unitOfWork, _fixture.Mapper), null, null, null, null, null, null);
            // The count takes the database connection string in addition to the user's id.
            var count = await service.GetNotifyCount(user.Id, _fixture.ConnectionString);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { count.QuotationCount, count.CustomerCount, count.DisassemblyCount, count.FOCCount, count.ComplaintCount, count.COPSCount, count.DriveFlowCount });
        }
    }
}
