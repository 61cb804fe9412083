/*
 * Drives each DIB master service, plus currencies and DIB tags, through one shared round trip. The
 * round trip is written with dynamic so a single helper fits services whose models differ in type.
 * The file also checks reads of missing ids and which currency is in effect. Every step builds a
 * new service over a new unit of work from the fixture. Each read therefore goes through a
 * separate unit of work from the write before it.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.ViewModel;

namespace DriveQuote.Tests
{
    public static class DIBTestData
    {
        /// <summary>
        /// Reads a row by id through a fresh unit of work, for checks on what a service stored; the
        /// ! only suppresses the nullable warning.
        /// </summary>
        public static T Get<T>(this DatabaseFixture fixture, int id) where T : class => fixture.NewUnitOfWork().GetRepository<T>().GetById(id)!;
    }

    /// <summary>The DIB masters' upkeep: create, list, page, filter, read under the editing lock, modify, release.</summary>
    public class DIBMastersTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public DIBMastersTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// service is a factory called anew for each step; value picks the field the edit changes;
        /// filter, when given, must find only the new row; pagedByUser switches to the pagination
        /// call that takes a third argument, passed null.
        /// </summary>
        private async Task Maintain(Func<dynamic> service, object create, Func<int, object> edit, Func<dynamic, object> value, object filter = null, bool paged = true, bool pagedByUser = false)
        {
            // Casting to dynamic lets the runtime bind Create to the model's actual type; the
            // audit user here is 7.
            await service().Create((dynamic)create, 7);
            var all = ((IEnumerable<dynamic>)await service().GetAllData()).ToList();
            // The largest id is taken as the row just created, which the paging check below also
            // expects to see first.
            int id = all.Max(x => (int)x.Id);

            if (paged)
            {
                // A page of size one must report the full row count as TotalItems and hold the
                // newest row, so pagination is expected to order by descending id.
                var page = pagedByUser ? await service().GetAllDataByPagination(1, 1, null) : await service().GetAllDataByPagination(1, 1);
                Assert.Equal(all.Count, (int)page.TotalItems);
                Assert.Equal(id, (int)page.Items[0].Id);
                if (filter != null)
                {
                    // The filter values in the tests are partial and differ in case from the
                    // stored ones (the part filter even starts with a space), so this checks
                    // case-insensitive partial matching.
                    var found = await service().GetByFilterPagination(1, 10, (dynamic)filter);
                    Assert.Equal(id, (int)Assert.Single((IEnumerable<dynamic>)found.Items).Id);
                }
            }

            // Reading with a user id takes the editing lock for user 5, while the creating user 7
            // stays in CreatedBy.
            var read = await service().GetDataById(id, 5);
            Assert.Equal(5, (int?)read.EditingBy);
            Assert.Equal(7, (int?)read.CreatedBy);
            await service().CancelEditingById(id, 5);
            // A read with a null user takes no lock, so a null EditingBy here shows the cancel
            // cleared it.
            Assert.Null((int?)(await service().GetDataById(id, null)).EditingBy);

            await service().Modify((dynamic)edit(id), 9);
            var modified = await service().GetDataById(id, null);
            // Comparing against the create value as well proves the edit actually changed the
            // stored field.
            Assert.Equal(value(edit(id)), value(modified));
            Assert.NotEqual(value(create), value(modified));
            // Modify keeps the original creator 7 and records user 9 as modifier.
            Assert.Equal(7, (int?)modified.CreatedBy);
            Assert.Equal(9, (int?)modified.ModifiedBy);
        }

        /// <summary>
        /// The part filter " drn7" has a leading space, lower case and a missing final digit, yet
        /// must match "DRN71".
        /// </summary>
        [Fact]
        public Task MaintainsPartMasters() => Maintain(() => new DIBPartMasterService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBPartMasterVM { Motor = "DRN71", PartNumber = "P1" }, id => new EditDIBPartMasterVM { Id = id, Motor = "DRN71", PartNumber = "P2" },
            x => x.PartNumber, new ViewDIBPartMasterByFilterVM { Motor = " drn7" });

        [Fact]
        public Task MaintainsGearUnits() => Maintain(() => new DIBORService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBORVM { GBRR = "R37", Paint = "Blue" }, id => new EditDIBORVM { Id = id, GBRR = "R37", Paint = "Grey" },
            x => x.Paint, new ViewDIBORByFilterVM { GBRR = "r3" });

        [Fact]
        public Task MaintainsMotorOptions() => Maintain(() => new DIBMOService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBMOVM { FrameSize = "DRN80", TFPrice = 10 }, id => new EditDIBMOVM { Id = id, FrameSize = "DRN80", TFPrice = 12 },
            x => x.TFPrice, new ViewDIBMOByFilterVM { FrameSize = "n80" });

        [Fact]
        public Task MaintainsMotorData() => Maintain(() => new DIBMotorDataService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBMotorDataVM { MotorType = "DRN90L4", RatedCurrent = "3.1" }, id => new EditDIBMotorDataVM { Id = id, MotorType = "DRN90L4", RatedCurrent = "3.3" },
            x => x.RatedCurrent, new ViewDIBMotorDataByFilterVM { MotorType = "90l" });

        [Fact]
        public Task MaintainsMotorPrices() => Maintain(() => new DIBMotorPriceService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBMotorPriceVM { FrameSize = "DRN100", NonBrake = 300 }, id => new EditDIBMotorPriceVM { Id = id, FrameSize = "DRN100", NonBrake = 320 },
            x => x.NonBrake, new DIBMotorPriceByFilterVM { FrameSize = "100" });

        [Fact]
        public Task MaintainsFlangePrices() => Maintain(() => new DIBFlangePriceService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBFlangePriceVM { FrameSize = "DRN112", B5FlangeRingTanNo = 4711, NonBrakePrice = 80 },
            id => new EditDIBFlangePriceVM { Id = id, FrameSize = "DRN112", B5FlangeRingTanNo = 4711, NonBrakePrice = 90 },
            x => x.NonBrakePrice, new DIBFlangePriceByFilterVM { FrameSize = "112", B5FlangeRingTanNo = 4711 });

        [Fact]
        public Task MaintainsGearStagePrices() => Maintain(() => new DIBGBRRAndStageService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBGBRRAndStageVM { GBCombination = "R572", Price = 40 }, id => new EditDIBGBRRAndStageVM { Id = id, GBCombination = "R572", Price = 45 },
            x => x.Price, new DIBGBRRAndStageByFilterVM { GBCombination = "r57" });

        [Fact]
        public Task MaintainsCombos() => Maintain(() => new DIBComboRPMAndRatioService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBComboRPMAndRatioVM { Combo = "R77 DRN132", Motor = "none", Brake = "Y" }, id => new EditDIBComboRPMAndRatioVM { Id = id, Combo = "R77 DRN132", Motor = "none", Brake = "N" },
            x => x.Brake, new DIBComboRPMAndRatioByFilterVM { Combo = "drn13" });

        [Fact]
        public Task MaintainsRatios() => Maintain(() => new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateDIBRVM { DIBES = "DRX", DIBESNo = "63", Description = "R37" }, id => new EditDIBRVM { Id = id, DIBES = "DRX", DIBESNo = "63", Description = "R47" },
            x => x.Description, new ViewDIBRByFilterVM { DIBES = "drx" });

        /// <summary>
        /// Currencies page through the three-argument call and have no filter step.
        /// </summary>
        [Fact]
        public Task MaintainsCurrencies() => Maintain(() => new MasterCurrencyService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateMasterCurrencyVM { EffectiveFrom = DateTime.Today.AddYears(1), Euro = 90 }, id => new EditMasterCurrencyVM { Id = id, EffectiveFrom = DateTime.Today.AddYears(1), Euro = 92 },
            x => x.Euro, pagedByUser: true);

        /// <summary>
        /// DIB tags skip the paging and filter checks entirely.
        /// </summary>
        [Fact]
        public Task MaintainsDIBTags() => Maintain(() => new ConfigureDIBTagService(_fixture.NewUnitOfWork(), _fixture.Mapper),
            new CreateConfigureDIBTagVM { Key = "Paint", Value = "RAL 7031" }, id => new EditConfigureDIBTagVM { Id = id, Key = "Paint", Value = "RAL 5010" },
            x => x.Value, paged: false);

        [Fact]
        public async Task MissingIdsReadAsNothing()
        {
            // Each read of id 0, treated here as missing, must return null rather than throw.
            Assert.Null(await new DIBORService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetDataById(0, 5));
            Assert.Null(await new DIBMotorPriceService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetDataById(0, 5));
            Assert.Null(await new ConfigureDIBTagService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetDataById(0, 5));
            Assert.Null(await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetDataById(0, 5));
        }

        [Fact]
        public async Task TheCurrencyInEffectIsTheLatestNotInTheFuture()
        {
            var service = new MasterCurrencyService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            // The three rates take effect at the end of last year, today and three days ahead;
            // GetByEffectiveDate must skip the future one and prefer today's over the older one.
            await service.Create(new CreateMasterCurrencyVM { EffectiveFrom = new DateTime(DateTime.Today.Year - 1, 12, 31), Euro = 80 }, 1);
            await service.Create(new CreateMasterCurrencyVM { EffectiveFrom = DateTime.Today, Euro = 95, EuroPP = 96, Dollar = 85, RevisedEuroPer = 2 }, 1);
            await service.Create(new CreateMasterCurrencyVM { EffectiveFrom = DateTime.Today.AddDays(3), Euro = 99 }, 1);

            // A new service over a fresh unit of work reads what the three creates saved.
            var current = await new MasterCurrencyService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetByEffectiveDate();
            // All four values come from today's row (95, 96, 85, 2), and the RevisedEuroPer given
            // on create is read back as SurchargePer.
            Assert.Equal((95m, 96m, 85m, 2m), (current.Euro, current.EuroPP, current.Dollar, current.SurchargePer));
        }
    }
}
