/*
 * Declares payment term calls for create, modify, list, paging, fetch and cancel editing.
 * GetDataByPaymentTermType is the only synchronous member; it takes a payment term type as a
 * string and returns SelectionDataVM entries.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IMasterPaymentTermsService : IBaseService<MasterPaymentTerm>
    {
        Task Create(CreateMasterPaymentTermsVM createMasterPaymentTermsVM, int? userid);
        Task Modify(EditMasterPaymentTermsVM editMasterPaymentTermsVM, int? userid);
        Task<List<ViewMasterPaymentTermsVM>> GetAllData();
        Task<MasterPaymentTermsVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        List<SelectionDataVM> GetDataByPaymentTermType(string paymentTermType);
        Task<PaginationResult<ViewMasterPaymentTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
