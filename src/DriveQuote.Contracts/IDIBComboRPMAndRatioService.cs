/*
 * Extends the generic service for DIBComboRPMAndRatio with listing, create and modify, lookup by
 * id, cancelling edits, and plain or filtered paging.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBComboRPMAndRatioService : IBaseService<DIBComboRPMAndRatio>
    {
        Task<List<DIBComboRPMAndRatioVM>> GetAllData();
        Task Create(CreateDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM, int? userid);
        Task Modify(EditDIBComboRPMAndRatioVM dIBComboRPMAndRatioVM, int? userid);
        /// <summary>
        /// The user id defaults to null on lookup but is required when cancelling an edit.
        /// </summary>
        Task<DIBComboRPMAndRatioByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userId);
        /// <summary>
        /// Paging here takes no user id, only page number and size.
        /// </summary>
        Task<PaginationResult<DIBComboRPMAndRatioVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<DIBComboRPMAndRatioVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBComboRPMAndRatioByFilterVM dIBComboRPMAndRatioByFilterVM);
    }
}
