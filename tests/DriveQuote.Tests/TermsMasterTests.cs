/*
 * Checks the terms, tax, HSN code, XML and shipment masters. Most tests pass each service, its
 * entity type and two view model builders to the MaintainsMaster helper of the base class. The key
 * field's accessor is passed last. A few tests add rows straight through the fixture and check
 * lookups by payment term type and by HSN code.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Services;

namespace DriveQuote.Tests
{
    /// <summary>
    /// Takes the database fixture as a class fixture and passes it to the base class.
    /// </summary>
    public class TermsMasterTests : MasterJobTestBase, IClassFixture<DatabaseFixture>
    {
        public TermsMasterTests(DatabaseFixture fixture) : base(fixture) { }

        [Fact]
        public Task MaintainsDeliveryTerms() => MaintainsMaster<MasterDeliveryTermsService, MasterDeliveryTerm>(n => new CreateMasterDeliveryTermsVM { Term = n },
            (id, n) => new EditMasterDeliveryTermsVM { Id = id, Term = n }, x => x.Term);

        [Fact]
        public Task MaintainsFreightTerms() => MaintainsMaster<MasterFreightTermService, MasterFreightTerm>(n => new CreateMasterFreightTermsVM { Term = n },
            (id, n) => new EditMasterFreightTermsVM { Id = id, Term = n }, x => x.Term);

        [Fact]
        public Task MaintainsTransporterTerms() => MaintainsMaster<MasterTransporterTermsService, MasterTransporterTerm>(n => new CreateMasterTransporterTermsVM { Term = n },
            (id, n) => new EditMasterTransporterTermsVM { Id = id, Term = n }, x => x.Term);

        [Fact]
        public Task MaintainsPaymentTerms() => MaintainsMaster<MasterPaymentTermsService, MasterPaymentTerm>(n => new CreateMasterPaymentTermsVM { Term = n },
            (id, n) => new EditMasterPaymentTermsVM { Id = id, Term = n }, x => x.Term);

        [Fact]
        public async Task PaymentTermsOfATypeAreTheActiveOnesOfThatType()
        {
            // The payment term type comes from Tag, so only rows added here carry it.
            var type = Tag("Advance");
            await Add(new MasterPaymentTerm { Code = "P30", Term = "30 days", SeedingPaymentTermTypeValue = type, IsActive = true });
            await Add(new MasterPaymentTerm { Code = "P60", Term = "60 days", SeedingPaymentTermTypeValue = type, IsActive = false });
            await Add(new MasterPaymentTerm { Code = "P90", Term = "90 days", SeedingPaymentTermTypeValue = Tag("Credit"), IsActive = true });

            // P60 is inactive and P90 has another type, so one term remains. Its value joins Code
            // and Term with " - ".
            Assert.Equal("P30 - 30 days", Assert.Single(New<MasterPaymentTermsService>().GetDataByPaymentTermType(type)).Value);
        }

        [Fact]
        public async Task MaintainsPaymentTermBindings()
        {
            var term = (await Add(new MasterPaymentTerm { Term = "45 days" })).Id;
            // A binding points at a payment term added first, and is keyed on
            // SeedingPaymentTermTypeValue.
            await MaintainsMaster<MasterPaymentTermBindingService, MasterPaymentTermBinding>(
                n => new CreateMasterPaymentTermBindingVM { SeedingPaymentTermTypeValue = n, MasterPaymentTermId = term, MaxDiscountRange = 10 },
                (id, n) => new EditMasterPaymentTermBindingVM { Id = id, SeedingPaymentTermTypeValue = n, MasterPaymentTermId = term }, x => x.SeedingPaymentTermTypeValue);
        }

        [Fact]
        public async Task MaintainsGSTTerms()
        {
            var id = await MaintainsMaster<MasterGSTTermsService, MasterGSTTerm>(n => new CreateMasterGSTTermsVM { Term = n },
                (id, n) => new EditMasterGSTTermsVM { Id = id, Term = n }, x => x.Term);
            // After the maintenance cycle, the stored GST term is expected to have a ModifiedDate.
            Assert.NotNull(Stored<MasterGSTTerm>(id).ModifiedDate);
        }

        [Fact]
        public Task AMissingTaxClassPaymentTermBindingOrHSNCodeIsNull() =>
            MissingIdIsNull(New<MasterTaxClassService>(), New<MasterPaymentTermBindingService>(), New<MasterHSNCodesXMLService>());

        [Fact]
        public Task MaintainsSalesTaxes() => MaintainsMaster<MasterSalesTaxService, MasterSalesTax>(n => new CreateMasterSalesTaxVM { Type = n },
            (id, n) => new EditMasterSalesTaxVM { Id = id, Type = n }, x => x.Type, paged: false);

        [Fact]
        public Task MaintainsTaxClasses() => MaintainsMaster<MasterTaxClassService, MasterTaxClass>(n => new CreateMasterTaxClassVM { Name = n },
            (id, n) => new EditMasterTaxClassVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public Task MaintainsHSNCodes() => MaintainsMaster<MasterHSNCodesXMLService, MasterHSNCodesXML>(n => new CreateMasterHSNCodesXMLVM { IndianCode = n, GST = 18 },
            (id, n) => new EditMasterHSNCodesXMLVM { Id = id, IndianCode = n, GST = 12 }, x => x.IndianCode);

        [Fact]
        public async Task HSNDetailIsFoundByTheCodeOfTheGivenType()
        {
            // The code comes from Tag, so the HSN lookups below find only the row added here.
            var code = Tag("8501");
            await Add(new MasterHSNCodesXML { IndianCode = code, GermanCode = "G" + code, GST = 18, CreatedDate = new DateTime(2026, 3, 4, 5, 6, 7) });
            var service = New<MasterHSNCodesXMLService>();

            // The code is padded with spaces and upper-cased, yet the India lookup still finds the
            // row, so it trims and ignores case.
            var found = Assert.Single(await service.GetHSNDetailByTypeAndCode("India", $" {code.ToUpper()} "));
            // GST comes back as a decimal, and CreatedDate as a string in year-month-day, 24-hour
            // time form.
            Assert.Equal((18m, "2026-03-04 05:06:07"), (found.GST, found.CreatedDate));
            // The German type searches GermanCode, again without case.
            Assert.Single(await service.GetHSNDetailByTypeAndCode("German", "g" + code));
            // The India type does not match the German code, so each type searches only its own
            // column.
            Assert.Empty(await service.GetHSNDetailByTypeAndCode("India", "G" + code));
        }

        [Fact]
        public Task MaintainsXMLInfo() => MaintainsMaster<MasterXMLInfoService, MasterXMLInfo>(n => new CreateMasterXMLInfoVM { Code = n, Priority = 1 },
            (id, n) => new EditMasterXMLInfoVM { Id = id, Code = n, Priority = 2 }, x => x.Code);

        [Fact]
        public Task MaintainsXMLParameters() => MaintainsMaster<MasterXMLParametersService, MasterXMLParameters>(n => new CreateMasterXMLParametersVM { MainColumn = n },
            (id, n) => new EditMasterXMLParametersVM { Id = id, MainColumn = n, IsPerformOperation = true }, x => x.MainColumn);

        [Fact]
        public Task MaintainsShipmentModes() => MaintainsMaster<MasterShipmentModeService, MasterShipmentMode>(n => new CreateMasterShipmentModeVM { Name = n },
            (id, n) => new EditMasterShipmentModeVM { Id = id, Name = n }, x => x.Name);

        [Fact]
        public Task MaintainsLREndorsements() => MaintainsMaster<MasterLREndorsedService, MasterLREndorsed>(n => new CreateMasterLREndorsedVM { Name = n },
            (id, n) => new EditMasterLREndorsedVM { Id = id, Name = n }, x => x.Name);
    }
}
