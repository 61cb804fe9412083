/*
 * Checks the DIB technical data. This covers the output speed and torque arithmetic on
 * DIBRService, ratio rows taking their motor's speed and power, the RPM choices and drive details
 * built from several masters, and the main-group look-ups on the gear unit, motor data and motor
 * option services. Rows are added straight through the fixture under a fresh eight-character tag,
 * so each test finds only its own rows, and the services are queried by the ids of those rows.
 * Several tests depend on a motor row matching a ratio row when the motor type equals the ratio's
 * DIBES followed by DIBESNo.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Services;
using Entities.ViewModel;

namespace DriveQuote.Tests
{
    /// <summary>Technical data: ratios (output speed and torque), RPM choices, the drive's details and the look-ups by main group.</summary>
    public class DIBTechnicalTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public DIBTechnicalTests(DatabaseFixture fixture) => _fixture = fixture;

        private static string Tag() => Guid.NewGuid().ToString("N")[..8];

        /// <summary>
        /// At motor speed 1400 the ratios give 0.007, 0.7 and 5.6 exactly, while 1400 / 17 = 82.35
        /// is expected as 82 and 1400 / 0.3 = 4666.7 as 4665, so larger speeds round to coarser
        /// steps.
        /// </summary>
        [Fact]
        public void OutputSpeedAndTorqueAreRoundedToTheStepOfTheirRange()
        {
            // output speed = motor speed / ratio, torque = power x 9550 x efficiency / output speed
            Assert.Equal(new[] { 0.007m, 0.7m, 5.6m, 82m, 4665m }, new[] { 200000m, 2000m, 250m, 17m, 0.3m }.Select(i => DIBRService.CalculateDIBSNA(i, 1400)));
            // Traced: 0.75 x 9550 / 82 = 87.3 becomes 87, 3 x 9550 / 82 = 349.4 becomes 350, 7.5 x
            // 9550 / 82 = 873.5 becomes 870 and 30 x 9550 / 5.6 = 51161 becomes 51200;
            // null-efficiency cases match the formula without that term, and efficiency 0.9 turns
            // 1.5 x 9550 / 82 = 174.7 into 157.
            Assert.Equal(new[] { 1.5m, 87m, 350m, 870m, 51200m, 157m }, new (decimal, decimal?, decimal)[] { (0.75m, null, 4665), (0.75m, null, 82), (3, null, 82), (7.5m, null, 82), (30, null, 5.6m), (1.5m, 0.9m, 82) }
                .Select(x => DIBRService.CalculateDIBSMA(x.Item1, x.Item2, x.Item3)));
        }

        [Fact]
        public async Task RatioRowTakesItsMotorsSpeedAndPowerAndComputesOutputSpeedAndTorque()
        {
            var tag = Tag();
            // The motor type equals the ratio's DIBES plus DIBESNo, which is how the ratio row
            // created below finds its speed and power.
            await _fixture.Add(new DIBMotorData { MotorType = "DRN" + tag, MotorSpeed = 1400, MotorPower = 0.75m });
            await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(new CreateDIBRVM { DIBES = "DRN", DIBESNo = tag, I = 17 }, 1);
            var row = (await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.DIBESNo == tag);
            // With ratio 17 the row stores 1400 / 17 = 82 as output speed and 0.75 x 9550 / 82 =
            // 87 as torque.
            Assert.Equal((1400m, 0.75m, 82m, 87m), (row.DIBSPRM, row.PM, row.DIBSNA, row.DIBSMA));

            // Changing the ratio to 250 recomputes both on Modify: 1400 / 250 = 5.6, and 0.75 x
            // 9550 / 5.6 = 1279, rounded to 1280.
            await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).Modify(new EditDIBRVM { Id = row.Id, DIBES = "DRN", DIBESNo = tag, I = 250 }, 1);
            var modified = _fixture.Get<DIBR>(row.Id);
            Assert.Equal((5.6m, 1280m), (modified.DIBSNA, modified.DIBSMA));
        }

        [Fact]
        public async Task RatioRowWithPowerButNoRatioIsSavedWithoutTorque()
        {
            var tag = Tag();
            // No motor row carries this tag, so the row has power but neither ratio nor speed, and
            // the save must succeed with torque left null.
            await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(new CreateDIBRVM { DIBES = "DRQ", DIBESNo = tag, PM = 0.75m }, 1);
            Assert.Null((await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData()).Single(x => x.DIBESNo == tag).DIBSMA);
        }

        [Fact]
        public async Task RpmChoicesCarryTheirCombosPriceAndOptions()
        {
            var tag = Tag();
            var gearUnit = await _fixture.Add(new DIBOR { GBRR = "RX" + tag });
            // The ratio's Description carries a trailing space after the gear unit's GBRR, and
            // Stage1 plus Stage2 give the "AB" suffix of the combo name below.
            var ratio = await _fixture.Add(new DIBR { Description = "RX" + tag + " ", DescValue = "R37", DIBES = "DRN", DIBESNo = tag, Stage1 = "A", Stage2 = "B", RId = 5, DIBSNA = 82 });
            // A second ratio under R47 must not appear when R37 is asked for.
            await _fixture.Add(new DIBR { Description = "RX" + tag + " ", DescValue = "R47", DIBES = "DRN", DIBESNo = tag });
            // The combo name joins the gear unit with main group 2, then the motor and the stage
            // letters; its flag texts differ in case and padding.
            await _fixture.Add(new DIBComboRPMAndRatio { GBRR = "RX" + tag + " R37", Motor = "DRN" + tag, Combo = "RX" + tag + " R37 DRN" + tag + "AB", Price = 900, Brake = "Y", RS = "n", V = " y " });

            var rpm = Assert.Single(await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetRPM(gearUnit.Id, "R37", ratio.Id));
            // Brake "Y" and the padded lowercase V " y " both leave their option enabled, while RS
            // "n" disables it; RId, output speed 82 and the combo's price 900 are carried through.
            Assert.Equal((5, 82m, 900m, false, true, false), (rpm.RId, rpm.DIBSNA, rpm.Price, rpm.BrakeDisabled, rpm.RSDisabled, rpm.VDisabled));
        }

        [Fact]
        public async Task ViewDetailsDescribeTheChosenDrive()
        {
            var tag = Tag();
            var gearUnit = await _fixture.Add(new DIBOR { GBRR = "RV" + tag, TypeR = "R", Paint = "Blue" });
            // A second gear unit row supplies only the optional gear box text.
            var gearBox = await _fixture.Add(new DIBOR { SpecialityGB = "Hollow shaft" });
            var ratio = await _fixture.Add(new DIBR { DIBES = "DRV", DIBESNo = tag, RId = 77, F20 = $"RV{tag} R37 DRV{tag}", DIBSNA = 82, I = 17, DIBSMA = 87 });
            var option = await _fixture.Add(new DIBMO { FrameSize = "DRV" + tag, BrakeSize = "BE1", IndianCode = "8501", GST = 18 });
            var motor = await _fixture.Add(new DIBMotorData { MotorType = "DRV" + tag, BrakeVoltage = "230 AC", BackStopTorque = "30", ForceCoolingFan = "V" });

            // The ids select the gear unit, ratio, gear box, brake-size option and motor row,
            // while the option strings are appended as given.
            var details = (await new DIBRService(_fixture.NewUnitOfWork(), _fixture.Mapper).DIBViewDetails(new DIBViewDetailsVM
            {
                ParamMainGroup1 = gearUnit.Id, ParamMainGroup2 = "R37", ParamMainGroup3 = ratio.Id, GearBox = gearBox.Id, Rpm = 77, BreakSize = option.Id, BrakeVoltage = motor.Id,
                HRHF = "/HR", Tf = "", VFan = "", Rs = "/RS", TwoW = "", C = "", BrakeMotorWithoutBrake = "yes", Total = "1000"
            })).ToDictionary(x => x.PartName!, x => x.PartDetails);

            // The description is the gear unit's TypeR, main group 2 and the motor name, then the
            // brake size and the non-empty options /HR and /RS.
            Assert.Equal($"R R37 DRV{tag}/BE1/HR/RS", details["Descriptions"]);
            Assert.Equal(("17", "87", "82", "Blue"), (details["Ratio"], details["Output Torque(NM)"], details["Output RPM"], details["Painting"]));
            // Force Cooling stays null even though the motor row has a fan value, with VFan passed
            // empty.
            Assert.Equal(("230 AC", "30", null), (details["Brake Voltage"], details["BackStop Torque"], details["Force Cooling"]));
            // The lowercase yes is shown as Yes, the HSN code and GST come from the option row,
            // and the total is passed through unchanged.
            Assert.Equal(("Hollow shaft", "Yes", "8501", "18", "1000"), (details["Gear Box Optional"], details["Brake Motor Without Brake"], details["HSN Code"], details["GST"], details["Total"]));
        }

        [Fact]
        public async Task GearUnitLookUps()
        {
            var gearUnit = await _fixture.Add(new DIBOR { GBRR = "RG" + Tag(), SpecialityGB = "Foot" });
            var service = new DIBORService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            Assert.Contains(await service.GetMainGroup1(), x => x.Id == gearUnit.Id && x.GBRR == gearUnit.GBRR);
            Assert.Equal("Foot", Assert.Single(await service.GetGearBox(gearUnit.Id)).SpecialityGB);
            // Main group 2 is expected to offer seven distinct values, none of them added by this
            // test.
            Assert.Equal(7, (await service.GetMainGroup2()).Select(x => x.MainGroup2Value).Distinct().Count());
        }

        [Fact]
        public async Task MotorLookUpsFollowTheMainGroups()
        {
            var tag = Tag();
            var gearUnit = await _fixture.Add(new DIBOR { GBRR = "RM" + tag });
            // This row and its twin are identical under R57 and must collapse to one main group 3
            // entry, while the DRK row under R67 is left out; DescValue's leading space does not
            // stop "R57" from matching.
            var ratio = await _fixture.Add(new DIBR { Description = "RM" + tag, DescValue = " R57", DIBES = "DRM", DIBESNo = tag });
            var twin = await _fixture.Add(new DIBR { Description = "RM" + tag, DescValue = " R57", DIBES = "DRM", DIBESNo = tag });
            await _fixture.Add(new DIBR { Description = "RM" + tag, DescValue = " R67", DIBES = "DRK", DIBESNo = tag });
            var ac = await _fixture.Add(new DIBMotorData { MotorType = "DRM" + tag, BrakeVoltage = "230 AC", BrakeRectifier = "BGE", BrakeTorque = "10" });
            await _fixture.Add(new DIBMotorData { MotorType = "DRM" + tag, BrakeVoltage = "230 AC", BrakeRectifier = "BG", BrakeTorque = "20" });
            await _fixture.Add(new DIBMotorData { MotorType = "DRM" + tag, BrakeVoltage = "24 DC", BrakeRectifier = "BSG", BrakeTorque = "20" });

            var service = new DIBMotorDataService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            var mainGroup3 = Assert.Single(await service.GetMainGroup3(gearUnit.Id, "R57"));
            Assert.Equal("DRM" + tag, mainGroup3.MotorType);
            // Either twin's id may come back as MotorId.
            Assert.Contains(mainGroup3.MotorId, new[] { ratio.Id, twin.Id });
            // Three motor rows share two brake voltages, so each voltage is listed once.
            Assert.Equal(new[] { "230 AC", "24 DC" }, (await service.GetBrakeVoltageByMainGroup3Id(ratio.Id)).Select(x => x.BrakeVoltageValue).Order());
            // Of the two 230 AC rows, only the rectifier of the row whose id is passed is
            // returned.
            Assert.Equal("BGE", Assert.Single(await service.GetBrakeRectifier(ratio.Id, ac.Id)).BrakeRectifierValue);
            Assert.Equal(new[] { "10", "20" }, (await service.GetBrakeTorque(ratio.Id)).Select(x => x.BrakeTorqueValue).Order());
            // The cable entries and the brake voltage list hold rows this test does not add; 24 DC
            // is paired with the BSG brake control text.
            Assert.Equal(5, (await service.GetTBCableEntry()).Count);
            Assert.Equal("Brake control BSG 24 V", (await service.GetBrakeVoltage()).Single(x => x.BrakeVoltageValue == "24 DC").BreakRectifier);
        }

        [Fact]
        public async Task NewMotorSpeedAndPowerReachTheMotorsRatioRows()
        {
            var tag = Tag();
            // The ratio row starts with speed 1400 and power 0.75, and creating motor data whose
            // type matches its DIBES and DIBESNo must overwrite both.
            var ratio = await _fixture.Add(new DIBR { DIBES = "DRU", DIBESNo = tag, DIBSPRM = 1400, PM = 0.75m });
            await new DIBMotorDataService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(new CreateDIBMotorDataVM { MotorType = "DRU" + tag, MotorSpeed = 2800, MotorPower = 1.1m }, 1);
            Assert.Equal((2800m, 1.1m), (_fixture.Get<DIBR>(ratio.Id).DIBSPRM, _fixture.Get<DIBR>(ratio.Id).PM));
        }

        [Fact]
        public async Task MotorOptionPricesFollowMainGroup3()
        {
            var tag = Tag();
            var ratio = await _fixture.Add(new DIBR { DIBES = "DRO", DIBESNo = tag });
            // No motor option has frame size DRP plus the tag, so this ratio shows which look-ups
            // return nothing and which still list their choices.
            var bare = await _fixture.Add(new DIBR { DIBES = "DRP", DIBESNo = tag });
            // Every price column gets a different number, so each look-up below shows which column
            // it reads.
            DIBMO Option(string brake) => new() { FrameSize = "DRO" + tag, BrakeSize = brake, HRHF = 11, TFPrice = 12, VFan = 13, RSPrice = 14, FKM = 15, IP = 16, TwoW = 17, C = 18 };
            var be1 = await _fixture.Add(Option("BE1"));
            // The duplicate BE1 option must not produce a second BE1 brake size.
            await _fixture.Add(Option("BE1"));
            await _fixture.Add(Option("BE2"));

            var s = new DIBMOService(_fixture.NewUnitOfWork(), _fixture.Mapper);
            Assert.Equal(new[] { "BE1", "BE2" }, (await s.GetBreakSize(ratio.Id)).Select(x => x.BrakeSize).Order());
            // HR and HF share the HRHF price 11, just as TF and TH share TFPrice 12 below.
            Assert.Equal(new[] { "/HR 11", "/HF 11" }, (await s.GetHRHFPriceByMainGroup3IdAndBreakSizeId(ratio.Id, be1.Id)).Select(x => $"{x.HRHFValue} {x.HRHFPrice}"));
            Assert.Equal(new[] { "/TF 12", "/TH 12" }, (await s.GetTFPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.TFValue} {x.TFPrice}"));
            Assert.Equal("/V 13 /RS 14 /2W 17 /C 18", string.Join(" ", (await s.GetVfanPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.VfanValue} {x.VFanPrice}")
                .Concat((await s.GetRSPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.RSValue} {x.RSPrice}")).Concat((await s.GetTwoWPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.TwoWValue} {x.TwoWPrice}"))
                .Concat((await s.GetCPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.CValue} {x.CPrice}"))));
            // IP 55 and IP 65 both show IP price 16, but only IP 65 sets CalculatePrice.
            Assert.Equal(new[] { "55 16 False", "65 16 True" }, (await s.GetIPPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.IPValue} {x.IPPrice} {x.CalculatePrice}"));
            // Only the two FKM oil-seal lubricants set CalculatePrice; all three show the FKM
            // price 15.
            Assert.Equal(new[] { "Mineral NBR 15 False", "Food Grade FKM 15 True", "Synthetic FKM 15 True" },
                (await s.GetSpecialLubricantPriceByMainGroup3Id(ratio.Id)).Select(x => $"{x.SPLubricantValue} {x.MotorSideOilSealValue} {x.FKMPrice} {x.CalculatePrice}"));

            Assert.Empty(await s.GetTFPriceByMainGroup3Id(bare.Id));
            // Without an option row the lubricant choices are still listed, each with FKM price 0,
            // while the TF list is empty.
            Assert.All(await s.GetSpecialLubricantPriceByMainGroup3Id(bare.Id), x => Assert.Equal(0m, x.FKMPrice));
            // The HR positions are expected as these four codes in this order.
            Assert.Equal(new[] { "33", "123", "213", "303" }, (await s.GetHRPosition()).Select(x => x.HRPositionValue));
        }
    }
}
