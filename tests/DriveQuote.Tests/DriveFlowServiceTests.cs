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
    public class DriveFlowServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public DriveFlowServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        private DriveFlowService NewService()
        {
            var unitOfWork = _fixture.NewUnitOfWork();
            return new(unitOfWork, _fixture.Mapper, new CommonService(unitOfWork, _fixture.Mapper));
        }

        private async Task<T> Add<T>(T entity) where T : class
        {
            var repository = _fixture.NewUnitOfWork().GetRepository<T>();
            await repository.AddAsync(entity);
            await repository.SaveAsync();
            return entity;
        }

        private T Get<T>(int id) where T : class => _fixture.NewUnitOfWork().GetRepository<T>().GetById(id);

        private List<DriveFlowDetail> Details(int headerId) =>
            _fixture.NewUnitOfWork().GetRepository<DriveFlowDetail>().FindAll(x => x.DriveFlowHeaderId == headerId).OrderBy(x => x.Id).ToList();

        /// <summary>A branch and sub-department with the flow statuses (1 pending, 2 closing, 3 open) and a priority.</summary>
        private async Task<(int Branch, int SubDepartment, int Department, int Priority)> Place()
        {
            if (Get<MasterStatus>(1) == null)
            {
                await Add(new MasterStatus { Id = 1, IsDefault = true });
                await Add(new MasterStatus { Id = 2, IsClosingStatus = true });
                await Add(new MasterStatus { Id = 3 });
            }
            var department = await Add(new MasterDepartment { Name = "Service" });
            var subDepartment = await Add(new MasterSubDepartment { Name = "Repairs", MasterDepartmentId = department.Id });
            var branch = await Add(new MasterBranch { Name = "Pune" });
            var priority = await Add(new MasterPriority { Name = "High" });
            return (branch.Id, subDepartment.Id, department.Id, priority.Id);
        }

        /// <summary>A user and his employee record under the same id, working at the place.</summary>
        private async Task<int> Person((int Branch, int SubDepartment, int Department, int Priority) place, string name, int? standIn = null, bool signatureAway = false)
        {
            var user = await Add(new User { UserName = name + Guid.NewGuid().ToString("N"), Email = name + "@example.com" });
            await Add(new MasterEmployee { Id = user.Id, UserId = user.Id, Name = name, IsCOPSOutOfOffice = standIn != null && !signatureAway, IsSignatureOutOfOffice = signatureAway, OutOfOfficeUserId = standIn });
            await Add(new MappingDriveFlowEmployee { MasterEmployeeId = user.Id, MasterBranchId = place.Branch, MasterSubDepartmentId = place.SubDepartment, MasterDepartmentId = place.Department, IsDefault = true, IsActive = true });
            return user.Id;
        }

        private static DriveFlowDetailVM Step(int toEmployeeId, (int Branch, int SubDepartment, int Department, int Priority) place, string comment = "please check") =>
            new() { ToEmployeeId = toEmployeeId, MasterPriorityId = place.Priority, Comment = comment, ToUserBranchId = place.Branch, ToUserSubDepartmentId = place.SubDepartment };

        private async Task<DriveFlowHeaderVM> CreateFlow((int Branch, int SubDepartment, int Department, int Priority) place, int creator, int to, string? module = null) =>
            await NewService().Create(new CreateDriveFlowHeaderVM { ModuleName = module, RefId = "R1", Description = "Gearbox noise", Details = new() { Step(to, place) } },
                new() { new DriveFlowAttachmentVM { FileName = "photo.jpg", Path = "flows/photo.jpg" } }, "DF-" + Guid.NewGuid().ToString("N")[..8], creator);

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
            Assert.Equal((creator, away, place.Branch, place.Department), (detail.FromEmployeeId, detail.ToEmployeeId, detail.FromUserBranchId, detail.FromUserDepartmentId));
            var attachment = Assert.Single(await NewService().GetAttachment(flow.Id));
            Assert.EndsWith(".jpg", attachment.FileName);
        }
        private static EditDriveFlowHeaderVM Forward(int id, int to, (int Branch, int SubDepartment, int Department, int Priority) place) =>
            new() { Id = id, Description = "Gearbox noise", MasterBranchId = place.Branch, MasterSubDepartmentId = place.SubDepartment, Details = new() { Step(to, place, "forwarded") } };

        [Fact]
        public async Task ModifyForwardsTheFlowAndClosesItWhenSentToNoOne()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var first = await Person(place, "Ravi");
            var second = await Person(place, "Meena");
            var flow = await CreateFlow(place, creator, first);

            var view = await NewService().GetDataById(flow.Id, first, true);
            await NewService().Modify(Forward(flow.Id, second, place), new(), first, view);

            Assert.Equal(second, Get<DriveFlowHeader>(flow.Id).WaitingUserId);
            var forwarded = Details(flow.Id).Last();
            Assert.Equal((first, second, "forwarded", "Module"), (forwarded.FromEmployeeId, forwarded.ToEmployeeId, forwarded.Comment, forwarded.Scope));

            await NewService().Modify(Forward(flow.Id, 0, place), new(), second, await NewService().GetDataById(flow.Id, second, true));

            var closed = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal((true, (int)FlowStatus.Close, (int?)null), (closed.IsClosed, closed.MasterStatusId, closed.WaitingUserId));
            Assert.Equal(3, Details(flow.Id).Count);
        }

        [Fact]
        public async Task GetDataByIdTakesTheEditingLockForTheCreatorUntilHeCancelsIt()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var flow = await CreateFlow(place, creator, await Person(place, "Ravi"));

            var view = await NewService().GetDataById(flow.Id, creator, false);

            Assert.Equal((flow.DocumentNo, "Pune", "Repairs", "Pending"), (view.DocumentNo, view.MasterBranchName, view.MasterSubDepartmentName, view.MasterStatusName));
            Assert.Single(view.Details);
            Assert.Single(view.Attachments);
            Assert.Equal(creator, Get<DriveFlowHeader>(flow.Id).EditingBy);
            Assert.Equal(flow.DocumentNo, Get<DriveFlowHeader>(flow.Id).DocumentNo);
            await NewService().CancelEditingById(flow.Id, creator);
            Assert.Null(Get<DriveFlowHeader>(flow.Id).EditingBy);
        }
    }
}
