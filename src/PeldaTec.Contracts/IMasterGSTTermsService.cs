/*
 * Declares GST term calls: create, modify, a full list, fetch by id with an optional user id,
 * cancel editing with a required one, and a paged list returning PaginationResult.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterGSTTermsService : IBaseService<MasterGSTTerm>
    {
        Task Create(CreateMasterGSTTermsVM createMasterGSTTermsVM, int? userid);
        Task Modify(EditMasterGSTTermsVM editMasterGSTTermsVM, int? userid);
        Task<List<ViewMasterGSTTermsVM>> GetAllData();
        Task<MasterGSTTermsVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewMasterGSTTermsVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
