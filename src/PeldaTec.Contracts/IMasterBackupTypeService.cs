/*
 * Declares the same set of calls for backup types: create and modify from their own shapes, a full
 * list and a paged list, fetch by id with an optional user id, and cancel editing with a required
 * one.
 */
using Contract.Common;
using Entities.ViewModel;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IMasterBackupTypeService : IBaseService<MasterBackupType>
    {
        Task Create(CreateMasterBackupTypeVM createMasterBackupTypeVM, int? userid);
        Task Modify(EditMasterBackupTypeVM editMasterBackupTypeVM, int? userid);
        Task<List<ViewMasterBackupTypeVM>> GetAllData();
        Task<PaginationResult<ViewMasterBackupTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterBackupTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
