/*
 * Tests the master services whose rows take effect by date: annexures, cover letters,
 * announcements and discounts. Each Maintains test hands create and edit view-model factories and
 * a text selector to the shared MaintainsMaster routine. The other tests add rows straight through
 * the fixture, then ask the service which rows are in force. Together they show that
 * GetByEffectiveDate skips rows dated in the future and picks the latest remaining date, and for
 * announcements keeps the active rows whose range covers today. The Maintains rows are dated at
 * Long, so they stay older than the December and January rows that the in-force tests compare.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.ViewModel;

namespace DriveQuote.Tests
{
    public class EffectiveDateMasterTests : MasterJobTestBase, IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// Long lies far in the past, and December and January are fixed past dates with January
        /// the later. Today is read once, when the class is first used.
        /// </summary>
        private static readonly DateTime Long = new(2001, 1, 1), December = new(2023, 12, 20), January = new(2024, 1, 5), Today = DateTime.Today;

        public EffectiveDateMasterTests(DatabaseFixture fixture) : base(fixture) { }

        [Fact]
        public Task MaintainsAnnexures() => MaintainsMaster<MasterAnnexureService, MasterAnnexure>(n => new CreateMasterAnnexureVM { Annexure1 = n, EffectiveFrom = Long },
            (id, n) => new EditMasterAnnexureVM { Id = id, Annexure1 = n, EffectiveFrom = Long }, x => x.Annexure1);

        [Fact]
        public async Task TheAnnexureInForceIsTheOneOfTheLatestDate()
        {
            await Add(new MasterAnnexure { Annexure1 = "December", Annexure4 = "4", EffectiveFrom = December });
            await Add(new MasterAnnexure { Annexure1 = "January", Annexure4 = "4", EffectiveFrom = January });
            // This row is dated before December, so it must lose to both other rows.
            await Add(new MasterAnnexure { Annexure1 = "Older", EffectiveFrom = new DateTime(2023, 1, 30) });

            var annexure = await New<MasterAnnexureService>().GetByEffectiveDate();
            // Comparing a tuple checks that both fields come from the same January row.
            Assert.Equal(("January", "4"), (annexure.Annexure1, annexure.Annexure4));
        }

        [Fact]
        public Task MaintainsCoverLetters() => MaintainsMaster<MasterCoverLetterService, MasterCoverLetter>(n => new CreateMasterCoverLetterVM { CoverLetter = n, EffectiveFrom = Long },
            (id, n) => new EditMasterCoverLetterVM { Id = id, CoverLetter = n, EffectiveFrom = Long }, x => x.CoverLetter);

        [Fact]
        public async Task TheCoverLetterInForceIsTheOneOfTheLatestDate()
        {
            await Add(new MasterCoverLetter { CoverLetter = "December", EffectiveFrom = December });
            await Add(new MasterCoverLetter { CoverLetter = "January", EffectiveFrom = January });
            // Later has the newest date but is two days ahead, so it is not yet in force;
            // expecting January shows that future rows are skipped.
            await Add(new MasterCoverLetter { CoverLetter = "Later", EffectiveFrom = Today.AddDays(2) });

            Assert.Equal("January", (await New<MasterCoverLetterService>().GetByEffectiveDate()).CoverLetter);
        }

        [Fact]
        public Task MaintainsAnnouncements() => MaintainsMaster<MasterAnnouncementService, MasterAnnouncement>(n => new CreateMasterAnnouncementVM { Name = n, EffectiveFrom = Long },
            (id, n) => new EditMasterAnnouncementVM { Id = id, Name = n, EffectiveFrom = Long }, x => x.Name);

        [Fact]
        public async Task AnnouncementsShownAreTheActiveOnesInForceToday()
        {
            // The from and to values are day offsets from today, and the helper returns the new
            // row's id.
            async Task<int> Announce(int from, int to, bool active = true) =>
                (await Add(new MasterAnnouncement { Name = Tag("News"), EffectiveFrom = Today.AddDays(from), EffectiveTo = Today.AddDays(to), IsActive = active })).Id;
            // Both ranges cover today: today spans only this day (0 to 0), and week spans three
            // days either side.
            int today = await Announce(0, 0), week = await Announce(-3, 3);
            // These three must not be shown: one starts tomorrow, one ended yesterday, and the
            // last covers today but is inactive.
            await Announce(1, 5);
            await Announce(-5, -1);
            await Announce(-1, 1, active: false);

            var shown = await New<MasterAnnouncementService>().GetByEffectiveDate();
            // The order is asserted as well: week, which starts earlier and was added later, comes
            // before today.
            Assert.Equal(new[] { week, today }, shown.Select(x => x.Id));
        }

        [Fact]
        public Task MaintainsDiscounts() => MaintainsMaster<MasterDiscountService, MasterDiscount>(n => new CreateMasterDiscountVM { SeedingQuotationTypeValue = n, Max = 5, EffectiveFrom = Long },
            (id, n) => new EditMasterDiscountVM { Id = id, SeedingQuotationTypeValue = n, Max = 6, EffectiveFrom = Long }, x => x.SeedingQuotationTypeValue);

        /// <summary>
        /// New discounts are active unless stated otherwise.
        /// </summary>
        private Task<MasterDiscount> Discount(string type, decimal min, decimal max, DateTime from, bool active = true) =>
            Add(new MasterDiscount { SeedingQuotationTypeValue = type, Min = min, Max = max, EffectiveFrom = from, IsActive = active });

        [Fact]
        public async Task DiscountsInForceAreTheLatestOfEachTypeNotALaterOne()
        {
            // PP has a December row, a January row and a row two days ahead, while SD has only
            // December.
            await Discount("PP", 1, 10, December);
            await Discount("PP", 2, 20, January);
            await Discount("PP", 3, 30, Today.AddDays(2));
            await Discount("SD", 4, 40, December);

            var discounts = await New<MasterDiscountService>().GetByEffectiveDate();
            // The expected PP values are 2 and 20 from January, since the later row is not yet in
            // force, and SD gives 4 and 40 from its only row.
            Assert.Equal((2m, 20m, 4m, 40m), (discounts.PPMin, discounts.PPMax, discounts.SDMin, discounts.SDMax));
        }

        [Fact]
        public async Task ADiscountIsValidInsideTheRangeOfTheLatestActiveDiscountOfItsType()
        {
            await Discount("Normal", 0, 50, December);
            await Discount("Normal", 5, 15, January);
            // This row is inactive, so it is ignored even though its wide 0 to 99 range would
            // accept any value.
            await Discount("Normal", 0, 99, Today.AddYears(1), active: false);
            await Discount("Normal", 20, 30, Today.AddDays(2));

            // 15 equals the January Max, so the upper bound is inclusive, and the result reports
            // that row's range, 5 to 15; 15.5 falls just outside it.
            var inside = await New<MasterDiscountService>().CheckDiscountValidRange(15, "N");
            Assert.Equal((true, 5m, 15m), (inside.IsValidDiscount, inside.Min, inside.Max));
            Assert.False((await New<MasterDiscountService>().CheckDiscountValidRange(15.5m, "N")).IsValidDiscount);
        }
    }
}
