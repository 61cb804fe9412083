/*
 * Checks DIB pricing in two ways: as pure calculations, and as prices stored when combos,
 * currencies and gear-stage increases are saved. Currency adds a currency dated after every
 * earlier one from this class. Drive seeds a motor, its two flange prices and a gear stage under a
 * random tag, and returns a combo model that names them. Combos are either created through the
 * service or added straight to the database, then repriced by a later currency or percentage
 * change. The expected values follow the class summary's formula, traced case by case below.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;

namespace DriveQuote.Tests
{
    /// <summary>Prices: (flange + non-brake motor + extra) x multiplication factor / exchange rate + the gear stage's final price.</summary>
    public class DIBPriceTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Static, so the counters survive across the instances xUnit creates per test; Currency
        /// dates each rate the incremented _days minus 400 days from today (first call 399 days
        /// ago, each later one a day after), and _parts hands out flange part numbers from 1001
        /// upward.
        /// </summary>
        private static int _days, _parts = 1000;
        private readonly DatabaseFixture _fixture;

        public DIBPriceTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>Each test's currency takes effect after every earlier one, and before today.</summary>
        private Task Currency(decimal factor, decimal rate) => new MasterCurrencyService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(
            new CreateMasterCurrencyVM { EffectiveFrom = DateTime.Today.AddDays(Interlocked.Increment(ref _days) - 400), MultiplicationFactor = factor, LocalExchangeRate = rate }, 1);

        /// <summary>A motor whose flange 120 costs 100 and flange 160 costs 150; motor 200, extra 50, brake option 10; gear stage 50, final 60.</summary>
        private async Task<CreateDIBComboRPMAndRatioVM> Drive()
        {
            // The random tag keeps each drive's frame size, gear unit and combo names apart from
            // other tests' rows.
            var tag = Guid.NewGuid().ToString("N")[..8];
            int part120 = Interlocked.Increment(ref _parts), part160 = Interlocked.Increment(ref _parts);
            await _fixture.Add(new DIBMotorPrice { FrameSize = "M" + tag, NonBrake = 200, ExtraPrice = 50, BrakeOption = 10, MotorFlange120 = part120, MotorFlange160 = part160 });
            await _fixture.Add(new DIBFlangePrice { B5FlangeRingTanNo = part120, NonBrakePrice = 100 });
            await _fixture.Add(new DIBFlangePrice { B5FlangeRingTanNo = part160, NonBrakePrice = 150 });
            // The gear stage's combination is the gear unit name followed by the stage count "2",
            // as the percentage test's lookup of vm.GBRR + "2" also assumes.
            await _fixture.Add(new DIBGBRRAndStage { GBCombination = "R" + tag + "2", Price = 50, FinalPrice = 60 });
            // MotorFlange 120 selects the motor's MotorFlange120 part number, whose flange price
            // is 100.
            return new CreateDIBComboRPMAndRatioVM { Combo = "C" + tag, GBRR = "R" + tag, Stages = "2", Motor = "M" + tag, MotorFlange = 120 };
        }

        /// <summary>
        /// Adds the combo directly, bypassing the service, so no price is computed when it is
        /// stored.
        /// </summary>
        private async Task<DIBComboRPMAndRatio> AddCombo(CreateDIBComboRPMAndRatioVM vm) =>
            await _fixture.Add(new DIBComboRPMAndRatio { Combo = vm.Combo, GBRR = vm.GBRR, Stages = vm.Stages, Motor = vm.Motor, MotorFlange = vm.MotorFlange });

        /// <summary>
        /// Reads the stored price through a fresh unit of work, showing what a repricing wrote.
        /// </summary>
        private decimal? ComboPrice(int id) => _fixture.Get<DIBComboRPMAndRatio>(id).Price;

        [Fact]
        public void PartNumberIsTheMotorsForItsFlangeAndPriceIsComputedFromTheParts()
        {
            var motor = new DIBMotorPrice { MotorFlange105 = 1, MotorFlange120 = 2, MotorFlange160 = 3, MotorFlange200 = 4, MotorFlange250 = 5,
                MotorFlange300 = 6, MotorFlange350 = 7, MotorFlange400 = 8, MotorFlange450 = 9, MotorFlange550 = 10 };
            int?[] flanges = { 105, 120, 160, 200, 250, 300, 350, 400, 450, 550, 130 };
            for (var i = 0; i < flanges.Length; i++)
            {
                // The flange sizes map in order to part numbers 1 to 10; 130 has no flange column
                // and must yield null.
                int? expected = i < 10 ? i + 1 : null;
                Assert.Equal(expected, DIBGBRRAndStageService.FindPartNumber(motor, flanges[i]));
                Assert.Equal(expected, DIBComboRPMAndRatioService.FindPartNumber(motor, flanges[i]));
                Assert.Equal(expected, MasterCurrencyService.FindPartNumber(motor, flanges[i]));
            }

            var currency = new MasterCurrency { MultiplicationFactor = 1.2m, LocalExchangeRate = 0.5m };
            // Traced: (100 + 200 + 50) x 1.2 = 420, divided by 0.5 = 840, plus the final price 60
            // gives 900; all three services must agree.
            Assert.Equal(900m, DIBGBRRAndStageService.CalculatePrice(100, 200, 50, 60, 1.2m, 0.5m));
            Assert.Equal(900m, DIBComboRPMAndRatioService.CalculatePrice(100, 200, 50, currency, 60));
            Assert.Equal(900m, MasterCurrencyService.CalculatePrice(100, 200, 50, 60, 1.2m, 0.5m));
            // A missing flange price, currency or final price makes the result null instead of a
            // partial sum.
            Assert.Null(DIBGBRRAndStageService.CalculatePrice(null, 200, 50, 60, 1.2m, 0.5m));
            Assert.Null(DIBComboRPMAndRatioService.CalculatePrice(100, 200, 50, null, 60));
            Assert.Null(MasterCurrencyService.CalculatePrice(100, 200, 50, null, 1.2m, 0.5m));
        }

        [Fact]
        public async Task ComboIsPricedFromItsPartsAtTheCurrentCurrency()
        {
            await Currency(1.2m, 0.5m);
            var vm = await Drive();
            await new DIBComboRPMAndRatioService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(vm, 1);
            var combo = (await new DIBComboRPMAndRatioService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.Combo == vm.Combo);
            // Created at factor 1.2 and rate 0.5, the combo is stored at 900, as traced in the
            // first test.
            Assert.Equal(900m, combo.Price);

            await new DIBComboRPMAndRatioService(_fixture.NewUnitOfWork(), _fixture.Mapper).Modify(new EditDIBComboRPMAndRatioVM
                { Id = combo.Id, Combo = vm.Combo, GBRR = vm.GBRR, Stages = vm.Stages, Motor = vm.Motor, MotorFlange = 160 }, 1);
            // Switching to flange 160 picks its part at 150: (150 + 200 + 50) x 1.2 / 0.5 + 60 =
            // 1020.
            Assert.Equal(1020m, ComboPrice(combo.Id));
        }

        [Fact]
        public async Task NewCurrencyRepricesMotorBrakeOptionsAndCombos()
        {
            var vm = await Drive();
            var combo = await AddCombo(vm);
            // Adding the currency after the combo exists must reprice it: 350 x 2 / 0.5 + 60 =
            // 1460.
            await Currency(2m, 0.5m);

            Assert.Equal(1460m, ComboPrice(combo.Id));
            var motor = (await new DIBMotorPriceService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.FrameSize == vm.Motor);
            // The motor's brake option is repriced too: 10 x 2 / 0.5 = 40.
            Assert.Equal(40m, motor.BrakeOptionPrice);
        }

        [Fact]
        public async Task PercentageIncreaseRepricesGearStagesAndCombos()
        {
            await Currency(1.2m, 0.5m);
            var vm = await Drive();
            var combo = await AddCombo(vm);

            // A 40 percent increase lifts the stage price 50 to a final price of 70.
            await new DIBGBRRAndStageService(_fixture.NewUnitOfWork(), _fixture.Mapper).BulkModifyPercentage(new BulkDIBGBRRAndStagePercentageVM { PercentageIncrease = 40 }, 3);

            var stage = (await new DIBGBRRAndStageService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.GBCombination == vm.GBRR + "2");
            Assert.Equal((40m, 70m), (stage.PercentageIncrease, stage.FinalPrice));
            // The combo picks up the new final price: 350 x 1.2 / 0.5 + 70 = 910.
            Assert.Equal(910m, ComboPrice(combo.Id));
        }

        [Fact]
        public async Task BrakeOptionIsPricedAtTheCurrentCurrencyAndOfferedByMainGroup3()
        {
            await Currency(1.2m, 0.5m);
            var frame = "F" + Guid.NewGuid().ToString("N")[..8];
            await new DIBMotorPriceService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(new CreateDIBMotorPriceVM { FrameSize = frame, BrakeOption = 10 }, 1);
            // DIBES and DIBESNo split the frame name so that together they spell it; the other
            // row's pair spells X followed by the frame, which matches no motor.
            var mainGroup3 = await _fixture.Add(new DIBR { DIBES = frame[..4], DIBESNo = frame[4..] });
            var other = await _fixture.Add(new DIBR { DIBES = "X", DIBESNo = frame });

            var service = new DIBMotorPriceService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            var options = await service.GetBrakeMotorWithoutBrakeByMainGroup3Id(mainGroup3.Id);
            // The brake option 10 at factor 1.2 and rate 0.5 gives 24 for "/Yes", while "/No"
            // carries no price.
            Assert.Equal(new (string?, decimal?)[] { ("/Yes", 24m), ("/No", null) }, options.Select(x => (x.Value, x.Price)));
            Assert.Empty(await service.GetBrakeMotorWithoutBrakeByMainGroup3Id(other.Id));
        }
    }
}
