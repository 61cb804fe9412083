namespace DriveQuote.Services
{
    public partial class QuotationHeaderService : global::Services.Common.BaseService<DriveQuote.Entities.Models.QuotationHeader>, DriveQuote.Contracts.IQuotationHeaderService
    {
    }
}
