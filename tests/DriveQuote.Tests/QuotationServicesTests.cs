/*
 * Each test seeds rows through the fixture, mostly with the Quote helper, then calls one service
 * built on a fresh unit of work and checks the result, often by reading it back through another
 * new unit of work. Reading through a new unit of work means the checks see what was saved rather
 * than objects still tracked by the service.
 */
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using DriveQuote.Services;
using Entities.Models;
using PeldaTec.Entities.Models;

namespace DriveQuote.Tests
{
    /// <summary>The services around a quotation: approval lists by sales role, technical data, performa invoice, PDF.</summary>
    public class QuotationServicesTests : IClassFixture<DatabaseFixture>
    {
        private readonly DatabaseFixture _fixture;

        public QuotationServicesTests(DatabaseFixture fixture) => _fixture = fixture;

        private Task<T> Add<T>(T entity) where T : class => _fixture.Add(entity);

        /// <summary>
        /// The quote number uses the first 8 hex characters of a Guid to keep it distinct;
        /// createdBy and customerId stay null and 0 when a test needs neither.
        /// </summary>
        private async Task<QuotationHeader> Quote(string type, int? createdBy = null, int customerId = 0, params QuotationDetail[] details) =>
            await Add(new QuotationHeader { QuoteNumber = "Q-" + Guid.NewGuid().ToString("N")[..8], SeedingQuotationTypeValue = type, CreatedBy = createdBy, MasterCustomerId = customerId,
                SeedingApprovalStatusPP = "Requested", NatureOfProjectValue = "Retrofit", QuotationDetails = details.ToList() });

        [Fact]
        public async Task ApprovalListsFollowTheSalesRole()
        {
            var category = await Add(new SeedingCustomerCategory { Code = "OEM" });
            var customer = await Add(new MasterCustomer { Name = "Acme", SeedingCustomerCategoryId = category.Id });
            var seller = await Add(new User { UserName = "s" + Guid.NewGuid() });
            // The sales role decides the approval list: the manager's role is AreaSalesManager and
            // the creator's is Sales.
            await Add(new MasterEmployee { Name = "Sam", UserId = seller.Id, SalesRoleType = "Sales" });
            var manager = await Add(new User { UserName = "m" + Guid.NewGuid() });
            await Add(new MasterEmployee { Name = "Asha", UserId = manager.Id, SalesRoleType = "AreaSalesManager" });
            // Two lines of 40 and 60 give the grand total of 100 checked below; the OTHER quote
            // checks that the list keeps to the requested type.
            var quote = await Quote("TENDER", seller.Id, customer.Id, new QuotationDetail { TotalLineAmount = 40 }, new QuotationDetail { TotalLineAmount = 60 });
            await Quote("OTHER", seller.Id, customer.Id);
            var service = new QuotationApprovalService(_fixture.NewUnitOfWork(), _fixture.Mapper);

            // The manager sees the seller's TENDER quote with the creator's employee name and the
            // customer's name, while the seller sees none of that type.
            var requested = Assert.Single(await service.GetPendingApprovalByQuotationTypeData("TENDER", manager.Id));
            Assert.Equal((quote.Id, "Sam", "Acme", false), (requested.Id, requested.CreatedBy, requested.CustomerName, requested.ProposedRatesApproved));
            Assert.Empty(await service.GetPendingApprovalByQuotationTypeData("TENDER", seller.Id));
            // A seller is still expected to see a quote of type OWN that they created, whose SD
            // side is already approved while PP is still requested.
            var own = await Add(new QuotationHeader { SeedingQuotationTypeValue = "OWN", CreatedBy = seller.Id, MasterCustomerId = customer.Id, SeedingApprovalStatusPP = "Requested", SeedingApprovalStatusSD = "Approved" });
            Assert.Equal(own.Id, Assert.Single(await service.GetPendingApprovalByQuotationTypeData("OWN", seller.Id)).Id);

            var byId = await service.GetByIdByQuotationTypeData(quote.Id, "TENDER");
            // The category code comes through the customer, and the grand total list sums 40 and
            // 60 to 100.
            Assert.Equal(("OEM", "Retrofit", 100m), (byId.SeedingCustomerCategoryCode, byId.NatureOfProjectValue, byId.GrandTotalList.Sum(x => x.TotalLineAmount!.Value)));
        }

        [Fact]
        public async Task TechnicalDataIsReadFromEachNewDetail()
        {
            // This is a verbatim string, so the separators are literal backslash sequences, not
            // line breaks; each name:value piece becomes a row, and the piece without a colon is
            // skipped.
            var detail = new QuotationDetail { XMLTechData = @"Power:5 kW\r\nnot a pair\r\nSpeed:1400" };
            var quote = await Quote("STD", details: detail);
            // A row tied to a detail id of -1 must be gone after the update.
            await Add(new QuotationXMLTechData { QuotationHeaderId = quote.Id, QuotationDetailId = -1, AttributeName = "Gone" });

            await new QuotationXMLTechDataService(_fixture.NewUnitOfWork(), _fixture.Mapper).addOrModifyTechData(quote.QuoteNumber);
            // Running twice must not duplicate rows: only Power and Speed remain, once each.
            await new QuotationXMLTechDataService(_fixture.NewUnitOfWork(), _fixture.Mapper).addOrModifyTechData(quote.QuoteNumber);

            var data = _fixture.NewUnitOfWork().GetRepository<QuotationXMLTechData>().FindAll(x => x.QuotationHeaderId == quote.Id).OrderBy(x => x.Id).ToList();
            Assert.Equal(new[] { "Power=5 kW", "Speed=1400" }, data.Select(x => x.AttributeName + "=" + x.AttributeValue));
            // Each row is linked to the detail whose text it came from.
            Assert.All(data, x => Assert.Equal(detail.Id, x.QuotationDetailId));
        }

        [Fact]
        public async Task PerformaInvoiceIsCreatedForAQuotation()
        {
            var quote = await Quote("STD");

            // The last argument is the user recorded as CreatedBy.
            var invoice = await new PerformaInvoiceHeaderService(_fixture.NewUnitOfWork(), _fixture.Mapper).Create(new CreatePerformaInvoiceHeaderVM { QuotationHeaderId = quote.Id, PerformaInvoiceNumber = "PI-1", TotalAmount = 99 }, 4);

            var stored = _fixture.NewUnitOfWork().GetRepository<PerformaInvoiceHeader>().GetById(invoice.Id);
            Assert.Equal((quote.Id, "PI-1", 4), (stored.QuotationHeaderId, stored.PerformaInvoiceNumber, stored.CreatedBy!.Value));
        }

        [Fact]
        public async Task PdfServiceServesAmendmentTypeDetailsThroughItsBase()
        {
            var type = await Add(new MasterAmendmentType { Type = "Price" });
            var detail = await Add(new MasterAmendmentTypeDetail { MasterAmendmentTypeId = type.Id, Type = "Discount" });

            // The PDF service sets an amendment type detail's active flag by its id.
            await new RotativaPDFService(_fixture.NewUnitOfWork(), _fixture.Mapper).ToogleStatus(detail.Id, true);

            Assert.True(_fixture.NewUnitOfWork().GetRepository<MasterAmendmentTypeDetail>().GetById(detail.Id).IsActive);
        }
    }
}
