/*
 * Tests for the seeding services, which read lookup lists through a unit of work and AutoMapper.
 * Rows are written through a repository from a fresh unit of work, and each service is then built
 * on another fresh unit of work. One test checks that SeedingDataService.GetAllData returns
 * several lists at once and maps each list's fields. The others share a generic check that each
 * type's GetAllData leaves out soft-deleted rows.
 */
using AutoMapper;
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;

namespace DriveQuote.Tests
{
    public class SeedingServiceTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public SeedingServiceTests(DatabaseFixture fixture) => _fixture = fixture;

        /// <summary>
        /// All rows are added together and written with a single SaveAsync.
        /// </summary>
        private async Task Add<T>(params T[] rows) where T : class
        {
            var repository = _fixture.NewUnitOfWork().GetRepository<T>();
            await repository.AddAllAsync(rows);
            await repository.SaveAsync();
        }

        /// <summary>A live row and a deleted one; the service lists only the live one.</summary>
        private async Task ListsLiveRows<T, TVM>(Func<IUnitOfWork, IMapper, Task<List<TVM>>> getAllData, Func<TVM, string?> value)
            where T : global::Entities.Models.BaseEntity, new()
        {
            // GUIDs make both values unique, so rows left by earlier runs cannot satisfy Contains
            // or DoesNotContain.
            var live = "live-" + Guid.NewGuid();
            var deleted = "deleted-" + Guid.NewGuid();
            // Both rows are active, so IsDelete is the only difference between them.
            var liveRow = new T { IsActive = true };
            var deletedRow = new T { IsActive = true, IsDelete = true };
            // T must have a public writable Value property; if it has none, GetProperty returns
            // null and this line throws.
            typeof(T).GetProperty("Value")!.SetValue(liveRow, live);
            typeof(T).GetProperty("Value")!.SetValue(deletedRow, deleted);
            await Add(liveRow, deletedRow);

            // getAllData gets a fresh unit of work and the mapper, and value picks the string that
            // is compared from each view model.
            var values = (await getAllData(_fixture.NewUnitOfWork(), _fixture.Mapper)).Select(value).ToList();
            Assert.Contains(live, values);
            Assert.DoesNotContain(deleted, values);
        }

        [Fact]
        public async Task SeedingDataGathersEveryListInOneCall()
        {
            var tag = Guid.NewGuid().ToString("N");
            // The second box type is soft-deleted and must not be listed.
            await Add(new SeedingBoxType { Value = "Box " + tag }, new SeedingBoxType { Value = "Gone " + tag, IsDelete = true });
            await Add(new SeedingComplaintAcceptedStatus { Value = "Accepted " + tag, IsDefault = true });
            await Add(new SeedingCOPSStatus { Code = "C" + tag, Value = "Open " + tag });
            await Add(new SeedingCustomerCategory { Code = "K" + tag, Value = "Key " + tag });
            await Add(new SeedingQuotationType { Value = "PP " + tag });
            await Add(new MasterCurrency { EffectiveFrom = new DateTime(2020, 1, 1), Euro = 80 },
                new MasterCurrency { EffectiveFrom = new DateTime(2090, 1, 1), Euro = 90, RevisedEuroPer = 5, EuroPP = 91, Dollar = 70 });

            var data = await new SeedingDataService(_fixture.NewUnitOfWork(), _fixture.Mapper).GetAllData();

            // Box types are expected with Value used as both Id and Name, while COPS statuses
            // below use Code as Id.
            Assert.Contains(data.SeedingBoxTypeList, x => x.Id == "Box " + tag && x.Name == "Box " + tag);
            Assert.DoesNotContain(data.SeedingBoxTypeList, x => x.Name == "Gone " + tag);
            Assert.True(data.SeedingComplaintAcceptedStatusList.Single(x => x.Name == "Accepted " + tag).IsDefault);
            Assert.Contains(data.SeedingCOPSStatusList, x => x.Id == "C" + tag && x.Name == "Open " + tag);
            Assert.Contains(data.SeedingCustomerCategoryList, x => x.Code == "K" + tag && x.Name == "Key " + tag);
            Assert.Contains(data.seedingQuotationTypeList, x => x.Name == "PP " + tag);
            // Assert.Single requires exactly one currency entry; its values are those of the 2090
            // row, with RevisedEuroPer read back as SurchargePer.
            var currency = Assert.Single(data.SeedingCurrencyData);
            Assert.Equal((5m, 90m, 91m, 70m), (currency.SurchargePer, currency.Euro, currency.EuroPP, currency.Dollar));
        }

        [Fact]
        public Task SeedingLinkCategoryListsLiveRows() =>
            ListsLiveRows<SeedingLinkCategory, SeedingLinkCategoryVM>((u, m) => new SeedingLinkCategoryService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingLinkTypeListsLiveRows() =>
            ListsLiveRows<SeedingLinkType, SeedingLinkTypeVM>((u, m) => new SeedingLinkTypeService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingMasterTypeListsLiveRows() =>
            ListsLiveRows<SeedingMasterType, SeedingMasterTypeVM>((u, m) => new SeedingMasterTypeService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingOEFTypeListsLiveRows() =>
            ListsLiveRows<SeedingOEFType, SeedingOEFTypeVM>((u, m) => new SeedingOEFTypeService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingPaymentTermTypeListsLiveRows() =>
            ListsLiveRows<SeedingPaymentTermType, SeedingPaymentTermTypeVM>((u, m) => new SeedingPaymentTermTypeService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingQuotationTypeListsLiveRows() =>
            ListsLiveRows<SeedingQuotationType, SeedingQuotationTypeVM>((u, m) => new SeedingQuotationTypeService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingTextRequiredOnInvoiceListsLiveRows() =>
            ListsLiveRows<SeedingTextRequiredOnInvoice, SeedingTextRequiredOnInvoiceVM>((u, m) => new SeedingTextRequiredOnInvoiceService(u, m).GetAllData(), x => x.Value);

        [Fact]
        public Task SeedingCustomerTypeListsLiveRows() =>
            ListsLiveRows<SeedingCustomerType, SeedingCustomerTypeVM>((u, m) => new SeedingCustomerTypeService(u, m).GetAllData(), x => x.Value);
    }
}
