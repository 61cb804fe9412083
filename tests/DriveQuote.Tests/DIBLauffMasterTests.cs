using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using DriveQuote.ViewModel;
using Entities.Models;
using Entities.ViewModel;
using Microsoft.AspNetCore.Http;

namespace DriveQuote.Tests
{
    /// <summary>Lauff master: its upkeep, the part lists a drive's options select, and the drive alignment suggestions.</summary>
    public class DIBLauffMasterTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public DIBLauffMasterTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// The tests in this class share one fixture database, so each test marks its keys with
        /// eight hex characters of a new GUID to keep its rows apart from other tests' rows.
        /// </summary>
        private static string Tag() => Guid.NewGuid().ToString("N")[..8];

        /// <summary>The service as a request of the logged-in user builds it.</summary>
        private DIBLauffMasterService Service(int? userId = null)
        {
            var context = new DefaultHttpContext();
            if (userId != null)
            {
                // The service finds the current user through this item, and the IsDelete checks
                // below depend on it. With no user id, no item is set.
                context.Items["LoginUser"] = new UserResponse { Id = userId.Value };
            }
            // Each call gets a new unit of work, so no two calls in a test share one.
            return new(_fixture.NewUnitOfWork(), _fixture.Mapper, new HttpContextAccessor { HttpContext = context });
        }

        private Task<DIBLauffMaster> Row(string frame, string type, string partNo, string lauffNo = null, string gearUnitType = null) =>
            _fixture.Add(new DIBLauffMaster { FrameSize = frame, Type = type, PartNO = partNo, LauffNo = lauffNo, GearUnitType = gearUnitType });

        [Fact]
        public async Task MaintainsLauffMasters()
        {
            var frame = "L" + Tag();
            await Service().Create(new CreateDIBLauffMasterVM { LauffNo = "1", PartNO = "P" + frame, FrameSize = frame, Type = "B" }, 7);
            var all = await Service().GetAllDIBLauffMaster();
            var id = all.Single(x => x.FramSize == frame).Id;
            // Page 1 of size 1 must hold the row just created, and TotalItems must count every
            // row, not just the page.
            var page = await Service().GetDIBLauffMasterPagination(1, 1);
            Assert.Equal((id, all.Count), (page.Items.Single().Id, page.TotalItems));
            // The filter ignores case: the lower-cased frame still finds the row.
            Assert.Equal(id, Assert.Single((await Service().GetDIBLauffMasterByFilter(new ViewDIBLauffMasterByFilterVM { FrameSize = frame.ToLower() }, 1, 10)).Items).Id);

            // Reading as user 5 takes the editing lock for 5 and leaves CreatedBy at the creator,
            // 7.
            var read = await Service().GetDIBLauffMasterById(id, 5);
            Assert.Equal((5, 7), (read.EditingBy, read.CreatedBy));
            await Service().CancelEditingById(id, 5);
            // After the lock is released, a read with a null user leaves it free.
            Assert.Null((await Service().GetDIBLauffMasterById(id, null)).EditingBy);

            // Modify keeps CreatedBy 7 and records 9 as ModifiedBy.
            await Service().Modify(new EditDIBLauffMasterVM { Id = id, LauffNo = "2", PartNO = "P" + frame, FrameSize = frame, Type = "B" }, 9);
            var modified = await Service().GetDIBLauffMasterById(id, null);
            Assert.Equal(("2", 7, 9), (modified.LauffNo, modified.CreatedBy, modified.ModifiedBy));
        }

        [Fact]
        public async Task GetDataByIdReadsTheRowsLauffDataAndTakesTheEditingLock()
        {
            var row = await Row("D" + Tag(), "B", "PD" + Tag());
            // Besides returning the row, the read stamps EditingBy and EditedDT on the stored
            // record.
            var result = await Service().GetDataById(row.Id, 5);
            Assert.Equal(row.PartNO, result.LauffMaster_None.PartNO);
            Assert.Equal(5, _fixture.Get<DIBLauffMaster>(row.Id).EditingBy);
            Assert.NotNull(_fixture.Get<DIBLauffMaster>(row.Id).EditedDT);
        }

        [Fact]
        public async Task PartsListedAreActiveAndBrakeFlangePartsOnlyForLIAFlangesOfMotorsWithBoth()
        {
            var tag = Tag();
            await _fixture.Add(new DIBR { DIBES = "DRS", DIBESNo = tag, BreakAccessory = "SR", LIAFlange = 250 });
            await _fixture.Add(new DIBR { DIBES = "DRS", DIBESNo = tag, BreakAccessory = "BM" });
            // PI shares frame and type with PB, but its part master is inactive, so it must not be
            // listed.
            await Row(tag, "B", "PB" + tag);
            await Row(tag, "B", "PI" + tag);
            // Brake-flange rows carry no frame. PS matches the SR motor's LIA flange 250. PX at
            // 300 matches no motor and must stay out. The BM motor has no LIA flange.
            await _fixture.Add(new DIBLauffMaster { Type = "SR", Flange = 250, PartNO = "PS" + tag });
            await _fixture.Add(new DIBLauffMaster { Type = "SR", Flange = 300, PartNO = "PX" + tag });
            foreach (var part in new[] { "PB", "PS", "PX" })
            {
                await _fixture.Add(new DIBPartMaster { PartNumber = part + tag, IsActive = true });
            }
            await _fixture.Add(new DIBPartMaster { PartNumber = "PI" + tag, IsActive = false });

            // Other tests' rows share the table, so only rows ending in this test's tag are
            // compared.
            Assert.Equal(new[] { "PB" + tag, "PS" + tag }, (await Service().GetAllData()).Select(x => x.PartNo).Where(x => x.EndsWith(tag)).Order());
            Assert.Equal("PS" + tag, Assert.Single((await Service().GetByFilterPagination(1, 10, new ViewDIBLauffMasterByFilterVM { PartNo = "PS" + tag })).Items).PartNo);

            var admin = await _fixture.Add(new User { UserName = "admin" + tag, IsSuperAdmin = true });
            var clerk = await _fixture.Add(new User { UserName = "clerk" + tag });
            // A page of 1000 takes all of this test's rows at once.
            var forAdmin = (await Service(admin.Id).GetAllDataByPagination(1, 1000)).Items.Where(x => x.PartNo.EndsWith(tag)).ToList();
            Assert.Equal(2, forAdmin.Count);
            // With page size 1, TotalItems still counts all rows.
            Assert.True((await Service(admin.Id).GetAllDataByPagination(1, 1)).TotalItems > 1);
            // The IsDelete flag on listed items is false for a super admin and true for any other
            // user.
            Assert.All(forAdmin, x => Assert.False(x.IsDelete));
            Assert.All((await Service(clerk.Id).GetAllDataByPagination(1, 1000)).Items, x => Assert.True(x.IsDelete));
        }

        [Fact]
        public async Task PartListGroupsTheFramesPartsOfTheTypeAndGearUnit()
        {
            var frame = "F" + Tag();
            // P1 appears under two gear unit types, and with no gear unit given it must be listed
            // once. The B row is of another type.
            await Row(frame, "TB", "P1", "1", "G1");
            await Row(frame, "TB", "P1", "1", "G2");
            await Row(frame, "TB", "P2", "2", "G2");
            await Row(frame, "B", "P3", "3", "G1");
            var vm = new DIBViewDetailsPartListVM { FrameSize = frame, PartType = "TB" };
            Assert.Equal(new[] { "1 P1", "2 P2" }, (await Service().GetPartList(vm)).Select(x => $"{x.LauffNo} {x.PartNO}").Order());

            // The padded value must still match gear unit type G1, which leaves only the first P1
            // row.
            vm.MainGroup3 = " G1 ";
            var part = Assert.Single(await Service().GetPartList(vm));
            // GetFramSize returns that part's id as a string.
            Assert.Equal(part.Id.ToString(), await Service().GetFramSize(vm));
        }

        [Fact]
        public async Task BrakeAtFlangePartHasTheLargerOfMotorFlangePlusBrakeAndTheLIAFlange()
        {
            var tag = Tag();
            await _fixture.Add(new DIBOR { DIBES = "DRF", DIBESNo = tag, MotorFlange = 120 });
            await _fixture.Add(new DIBLauffMaster { Type = "RS", Flange = 135, PartNO = "R135" + tag });
            var at160 = await _fixture.Add(new DIBLauffMaster { Type = "RS", Flange = 160, PartNO = "R160" + tag });
            // Motor flange plus brake flange thickness is 120 + 15 = 135. The larger of that and
            // LIA flange 130 is 135.
            var vm = new DIBViewDetailsPartListVM { BreakAccessory = "SR", DIBES = "DRF", DIBESNo = tag, BreakFlangeThickness = "15", LIAFlange = "130" };
            Assert.Equal("R135" + tag, Assert.Single(await Service().GetPartList(vm)).PartNO);

            // With LIA flange 160, the larger value is 160, which picks the other row.
            vm.LIAFlange = "160";
            Assert.Equal("R160" + tag, Assert.Single(await Service().GetPartList(vm)).PartNO);
            Assert.Equal(at160.Id.ToString(), await Service().GetFramSize(vm));
        }

        [Fact]
        public async Task FilterAndBrakePartsKeepToTheRequestedFrameSize()
        {
            var tag = Tag();
            await _fixture.Add(new DIBOR { DIBES = "DRK", DIBESNo = tag, MotorFlange = 120 });
            // Both rows fit 120 + 15 = 135, but only the K row matches the requested frame.
            await _fixture.Add(new DIBLauffMaster { FrameSize = "O" + tag, Type = "RS", Flange = 135, PartNO = "O" + tag });
            var rs = await _fixture.Add(new DIBLauffMaster { FrameSize = "K" + tag, Type = "RS", Flange = 135, PartNO = "K" + tag });
            var vm = new DIBViewDetailsPartListVM { FrameSize = "K" + tag, BreakAccessory = "SR", DIBES = "DRK", DIBESNo = tag, BreakFlangeThickness = "15" };
            Assert.Equal(rs.PartNO, Assert.Single(await Service().GetPartList(vm)).PartNO);
            Assert.Equal(rs.Id.ToString(), await Service().GetFramSize(vm));

            await _fixture.Add(new DIBLauffMaster { FrameSize = "K" + tag, Type = "TB", Flange = 90, PartNO = "T" + tag });
            await _fixture.Add(new DIBPartMaster { PartNumber = "T" + tag, IsActive = true });
            // Frame, type and flange must all match together. The K-frame RS row differs in type.
            var filter = new ViewDIBLauffMasterByFilterVM { FrameSize = "K" + tag, Type = "TB", Flange = 90 };
            Assert.Equal("T" + tag, Assert.Single((await Service().GetByFilterPagination(1, 10, filter)).Items).PartNo);
        }

        [Fact]
        public async Task MissingRecordsReadAsNothing()
        {
            var tag = Tag();
            // Id 0 matches no row, and each reader answers null.
            Assert.Null(await Service().GetDIBLauffMasterById(0, 5));
            Assert.Null((await Service().GetDataById(0, 5)).LauffMaster_None);
            // A row marked IsDelete reads as missing.
            var gone = await _fixture.Add(new DIBLauffMaster { PartNO = "G" + tag, IsDelete = true });
            Assert.Null((await Service().GetDataById(gone.Id, 5)).LauffMaster_None);
            // With no gear unit and no motor, the parts around R37 are empty, yet both separating
            // spaces stay.
            Assert.Equal(" R37 ", await Service().GetDIBGroupIdWeek(new DIBViewDetailsPartListVM { ParamMainGroup2 = "R37" }));
            var vm = new DIBViewDetailsPartListVM { FrameSize = "N" + tag };
            // A frame without rows yields null.
            Assert.Null(await Service().GetFramSize(vm));
            (vm.BreakAccessory, vm.DIBES, vm.DIBESNo) = ("SR", "DRN", tag);
            // There is no DIBOR for DRN with this tag, so there is no brake part and no id.
            Assert.Empty(await Service().GetPartList(vm));
            Assert.Null(await Service().GetFramSize(vm));
        }

        [Fact]
        public async Task GroupIdWeekJoinsGearUnitMainGroup2AndMotor()
        {
            var tag = Tag();
            var gearUnit = await _fixture.Add(new DIBOR { GBRR = "R" + tag });
            var motor = await _fixture.Add(new DIBR { DIBES = "DRW", DIBESNo = "12" });
            // The week group id is gear unit GBRR, main group 2, then motor DIBES and DIBESNo run
            // together: R{tag} R37 DRW12.
            Assert.Equal($"R{tag} R37 DRW12", await Service().GetDIBGroupIdWeek(new DIBViewDetailsPartListVM { ParamMainGroup1 = gearUnit.Id, ParamMainGroup2 = "R37", ParamMainGroup3 = motor.Id }));
        }

        [Fact]
        public async Task DriveAlignmentsSuggestTheFramesPartsForTheDrivesOptions()
        {
            var frame = "A" + Tag();
            // Every row shares the frame. Rows of one type differ only in the column a drive
            // option selects on.
            foreach (var row in new DIBLauffMaster[] {
                new() { Type = "BR", Rectifier136 = "BGE" }, new() { Type = "BR", Rectifier136 = "BG", PartNO = "BR-BG" }, new() { Type = "FC", TerminalBox = "0", HRPosition = 33 },
                new() { Type = "TB", TerminalBox = "0", CableEntry = "Normal" }, new() { Type = "TB", TerminalBox = "90", CableEntry = "Normal", PartNO = "TB-90" },
                new() { Type = "BFC" }, new() { Type = "B" }, new() { Type = "B", PartNO = "B-gone", IsDelete = true }, new() { Type = "/HR" }, new() { Type = "BV", Voltage550 = 230 }, new() { Type = "NFC" },
                new() { Type = "BM", Flange = 120, TF = "NA", TW = "NA", IP = "NA", PartNO = "BM-NA" }, new() { Type = "BM", Flange = 120, TF = "TF", TW = "NA", IP = "NA", PartNO = "BM-TF" },
                new() { Type = "NBM", Flange = 120, TF = "NA", TW = "NA", IP = "NA" } })
            {
                row.FrameSize = frame;
                // A row without a part number is reported under its type, so the expected strings
                // read as types.
                row.PartNO ??= row.Type;
                await _fixture.Add(row);
            }
            // TbCableEntry "0/Normal" selects terminal box 0 with cable entry Normal, so TB-90
            // stays out. Rectifier BGE drops BR-BG.
            var vm = new DIBViewDetailsPartListVM { DIBRFramSize = frame, DIBRFlange = "120", DIBMotorDataBrakeVoltage = "230", Break_rectifier = "BGE", TbCableEntry = "0/Normal", HrPosition = "33", HRHF = "/HR" };

            // Ordinal order puts "/HR" first regardless of culture. The full list takes BM-NA and
            // FC, and skips NFC, NBM and the deleted B row.
            Assert.Equal("/HR B BFC BM-NA BR BV FC TB", string.Join(" ", (await Service().GetAllDriveAlignment(vm)).Select(x => x.PartNO).Order(StringComparer.Ordinal)));
            // This list takes BM-TF in place of BM-NA and drops FC.
            Assert.Equal("/HR B BFC BM-TF BR BV TB", string.Join(" ", (await Service().GetFDriveAlignment(vm)).Select(x => x.PartNO).Order(StringComparer.Ordinal)));
            // This list repeats rows, NBM four times and NFC twice, and has no /HR, BFC, BV or BM.
            // The counts are part of the expectation.
            Assert.Equal("B BR FC NBM NBM NBM NBM NFC NFC TB", string.Join(" ", (await Service().GetNFDriveAlignment(vm)).Select(x => x.PartNO).Order(StringComparer.Ordinal)));
        }
    }
}
