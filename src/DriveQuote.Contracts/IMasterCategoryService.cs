/*
 * Extends IBaseService<MasterCategory> with view-model based create, edit, full list, paged list
 * and by-id reads for category records.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCategoryService : IBaseService<MasterCategory>
    {
        Task Create(CreateMasterCategoryVM createMasterCategoryVM, int? userid);
        Task Modify(EditMasterCategoryVM editMasterCategoryVM, int? userid);
        Task<List<ViewMasterCategoryVM>> GetAllData();
        Task<PaginationResult<ViewMasterCategoryVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterCategoryVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// The user id is a plain int here, while Create, Modify and GetDataById accept null.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
