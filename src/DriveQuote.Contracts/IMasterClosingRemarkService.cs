/*
 * Declares the service contract for closing remarks grouped by module: lookup by module name,
 * create and modify with the acting user's id, full and paged listings, fetch by id, release of an
 * edit claim, and the selectable modules.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterClosingRemarkService : IBaseService<MasterClosingRemark>
    {
        Task<List<MasterClosingRemarkVM>> GetDataByModule(string moduleName);
        Task Create(CreateMasterClosingRemarkVM masterClosingRemarkVM, int? userid);
        Task Modify(EditMasterClosingRemarkVM masterClosingRemarkVM, int? userid);
        Task<List<ViewMasterClosingRemarkVM>> GetAllData();
        Task<PaginationResult<ViewMasterClosingRemarkVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// Passing a user id lets the implementation mark the record as being edited by that user.
        /// </summary>
        Task<MasterClosingRemarkByIdVM?> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<List<SelectionDataVM>> GetModulesList();
    }
}
