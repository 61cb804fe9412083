/*
 * Declares create, modify, list, paged list, fetch and cancel-editing calls for amendment types.
 * Create and Modify take a nullable user id, GetDataById may omit it, and CancelEditingById
 * requires one.
 */
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IMasterAmendmentTypeService : IBaseService<MasterAmendmentType>
    {
        Task Create(CreateMasterAmendmentTypeVM createMasterAmendmentTypeVM, int? userid);
        Task Modify(EditMasterAmendmentTypeVM editMasterAmendmentTypeVM, int? userid);
        Task<List<ViewMasterAmendmentTypeVM>> GetAllData();
        Task<PaginationResult<ViewMasterAmendmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterAmendmentTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
