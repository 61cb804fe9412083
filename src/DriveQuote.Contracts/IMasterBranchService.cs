/*
 * Extends the generic service for MasterBranch with create and modify, listing by user, lookup,
 * cancelling edits, paging and a branch selection list by region ids.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterBranchService : IBaseService<MasterBranch>
    {
        Task Create(CreateBranchVM createBranchVM, int? userid);
        Task Modify(EditBranchVM editBranchVM, int? userid);
        Task<List<ViewBranchVM>> GetAllData(int? userId);
        Task<MasterBranchVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// This lookup is synchronous and accepts an array of region ids in one call.
        /// </summary>
        List<SelectionDataVM> GetDataByRegionIds(int[] regionIds);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewBranchVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
