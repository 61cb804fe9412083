/*
 * Extends IBaseService<MasterSparePartList> with create, edit, list, by-id and cancel-edit
 * operations and two paged reads.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterSparePartListService : IBaseService<MasterSparePartList>
    {
        Task Create(CreateMasterSparePartListVM createMasterSparePartListVM, int? userid);
        Task Modify(EditMasterSparePartListVM editMasterSparePartListVM, int? userid);
        Task<List<ViewMasterSparePartListVM>> GetAllData();
        /// <summary>
        /// Has no user id parameter, unlike most paged lists in these contracts.
        /// </summary>
        Task<PaginationResult<ViewMasterSparePartListVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<MasterSparePartListVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Adds a ViewSparePartByFilterVM to the page number and size. It returns the same
        /// PaginationResult&lt;ViewMasterSparePartListVM&gt; shape.
        /// </summary>
        Task<PaginationResult<ViewMasterSparePartListVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewSparePartByFilterVM filterVM);
    }
}
