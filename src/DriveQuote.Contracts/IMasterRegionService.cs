/*
 * Extends IBaseService<MasterRegion> with create, edit, list, by-id and cancel-edit operations and
 * two paging styles.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterRegionService : IBaseService<MasterRegion>
    {
        Task Create(CreateMasterRegionVM createMasterRegionVM, int? userid);
        Task Modify(EditMasterRegionVM editMasterRegionVM, int? userid);
        Task<List<ViewMasterRegionVM>> GetAllData();
        Task<PaginationResult<ViewMasterRegionVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterRegionVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Takes a PaginationBy search and returns ReturnBy&lt;MasterRegionVM&gt;. By contrast,
        /// GetAllDataByPagination takes a page number, size and user id and returns
        /// PaginationResult.
        /// </summary>
        Task<ReturnBy<MasterRegionVM>> GetPaginated(PaginationBy search);
    }
}
