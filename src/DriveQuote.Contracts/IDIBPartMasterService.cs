/*
 * Extends the generic service for DIBPartMaster with create and modify, listing, lookup,
 * cancelling edits, and plain and filtered paging.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBPartMasterService : IBaseService<DIBPartMaster>
    {
        Task CancelEditingById(int id, int userId);
        Task Create(CreateDIBPartMasterVM dIBPartMasterVM, int? userid);
        Task<List<ViewDIBPartMasterVM>> GetAllData();
        Task<PaginationResult<ViewDIBPartMasterVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<ViewDIBPartMasterVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBPartMasterByFilterVM dIBPartMasterByFilterVM);
        /// <summary>
        /// Lookup by id returns DIBPartMasterVM, not a separate by-id view type.
        /// </summary>
        Task<DIBPartMasterVM> GetDataById(int id, int? userid = null);
        Task Modify(EditDIBPartMasterVM dIBPartMasterVM, int? userid);
    }
}
