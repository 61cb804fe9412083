/*
 * Adds to the QuotationXMLTechData base service one async tech-data call keyed by a quote number.
 */
using Contract.Common;
using DriveQuote.Entities.Models;

namespace DriveQuote.Contracts
{
    public interface IQuotationXMLTechDataService : IBaseService<QuotationXMLTechData>
    {
        Task addOrModifyTechData(string QuoteNumber, int? userId = null);
    }
}
