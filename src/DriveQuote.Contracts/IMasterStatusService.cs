/*
 * Extends IBaseService<MasterStatus> with create, edit, list, paged list, by-id and cancel-edit
 * operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterStatusService : IBaseService<MasterStatus>
    {
        Task Create(CreateMasterStatusVM createMasterStatusVM, int? userid);
        Task Modify(EditMasterStatusVM editMasterStatusVM, int? userid);
        Task<List<ViewMasterStatusVM>> GetAllData();
        Task<PaginationResult<ViewMasterStatusVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// userid is optional and defaults to null, whereas CancelEditingById below requires it.
        /// </summary>
        Task<MasterStatusVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
