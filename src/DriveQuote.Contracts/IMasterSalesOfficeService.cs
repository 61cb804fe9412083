/*
 * Extends IBaseService<MasterSalesOffice> with create, edit, list, by-id, cancel-edit and
 * paged-list operations. It also adds a filter by branch ids.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterSalesOfficeService : IBaseService<MasterSalesOffice>
    {
        Task Create(CreateMasterSalesOfficeVM createMasterSalesOfficeVM, int? userid);
        Task Modify(EditMasterSalesOfficeVM editMasterSalesOfficeVM, int? userid);
        /// <summary>
        /// The list item type is MasterSalesOfficeViewVM, with View placed after the name rather
        /// than before it.
        /// </summary>
        Task<List<MasterSalesOfficeViewVM>> GetAllData();
        Task<MasterSalesOfficeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// This method is synchronous: it takes an array of branch ids and returns SelectionDataVM
        /// items directly rather than a Task.
        /// </summary>
        List<SelectionDataVM> GetDataByBranchIds(int[] branchIds);
        Task<PaginationResult<MasterSalesOfficeViewVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
