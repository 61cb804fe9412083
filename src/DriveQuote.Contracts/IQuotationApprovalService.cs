/*
 * Adds two async approval reads to the QuotationHeader base service, each selected by a quotation
 * type string; only the pending list takes a user id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IQuotationApprovalService : IBaseService<QuotationHeader>
    {
        Task<List<QuotationApprovalVM>> GetPendingApprovalByQuotationTypeData(string QuotationTypeValue, int? userId = null);
        Task<QuotationApprovalByIdVM> GetByIdByQuotationTypeData(int Id, string QuotationTypeValue);
    }
}
