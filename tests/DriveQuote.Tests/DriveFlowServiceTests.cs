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
        [Fact]
        public async Task UpdateStatusClosesTheFlowWithTheClosingStatusAndRemarkAndReturnsItToTheCreator()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var flow = await CreateFlow(place, creator, worker);

            var response = await NewService().UpdateStatus(flow.Id, "Closed", "Replaced the bearing", worker);

            var closed = Get<DriveFlowHeader>(flow.Id);
            Assert.Equal((2, "Replaced the bearing", (int?)creator), (closed.MasterStatusId, closed.ClosingRemark, closed.WaitingUserId));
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

            await NewService().ConvertToFlowHistory(flow.DocumentNo, " " + module.Name.ToUpper(), 11);
            await NewService().ConvertToFlowHistory(flow.DocumentNo, module.Name, 11);
            await NewService().AddToConversionLog(flow.DocumentNo, module.Name, 12);

            var history = _fixture.NewUnitOfWork().GetRepository<DriveFlowConversionHistory>().FindAll(x => x.DriveFlowHeaderId == flow.Id).OrderBy(x => x.Id).ToList();
            Assert.Equal(new int?[] { 11, 12 }, history.Select(x => x.ConvertedId));
            Assert.All(history, x => Assert.Equal(module.Id, x.MasterModuleId));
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
        public async Task AddAsyncOpensAFlowFromAnOemTransferWithItsAttachmentLog()
        {
            var place = await Place();
            var creator = await Person(place, "Asha");
            var worker = await Person(place, "Ravi");
            var vm = new CreateDriveFlowHeaderVM { OEMTransferId = 4, OEMTransferDocumentNo = "OEM-4", WaitingUserId = worker, MasterStatusId = 3, MasterPriorityId = place.Priority, DescriptionOfFault = "No output" };

            var flow = await ((DriveQuote.Contracts.IDriveFlowService)NewService()).AddAsync(vm, creator, "OEM-DF-4", new() { new DriveFlowAttachmentVM { FileName = "report.pdf", DisplayName = "Report" } });

            var stored = _fixture.NewUnitOfWork().GetRepository<DriveFlowHeader>().All(x => x.Id == flow.Id, null, "AttachmentLog, Details").Single();
            Assert.Equal(("OEM-4", (int?)worker, 3), (stored.OEMTransferDocumentNo, stored.WaitingUserId, stored.MasterStatusId));
            Assert.Equal(("From OEM Transfer", "Report"), (stored.AttachmentLog.Single().Comment, stored.AttachmentLog.Single().DisplayName));
            Assert.Equal((creator, worker, "No output"), (stored.Details.Single().FromEmployeeId, stored.Details.Single().ToEmployeeId, stored.Details.Single().Description));
        }
    }
}
