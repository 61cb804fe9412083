/*
 * Extends the generic service for MasterApplication with two paging styles, create and modify,
 * listing, lookup and cancelling edits.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterApplicationService : IBaseService<MasterApplication>
    {
        /// <summary>
        /// GetPaginated takes a PaginationBy request and returns ReturnBy, separate from
        /// GetAllDataByPagination below.
        /// </summary>
        Task<ReturnBy<MasterApplicationVM>> GetPaginated(PaginationBy search);
        Task Create(CreateMasterApplicationVM createMasterApplicationVM, int? userid);
        Task Modify(EditMasterApplicationVM editMasterApplicationVM, int? userid);
        Task<List<ViewMasterApplicationVM>> GetAllData();
        Task<MasterApplicationVM> GetDataById(int id, int? userid=null);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewMasterApplicationVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
