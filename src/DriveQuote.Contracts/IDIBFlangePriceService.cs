/*
 * Extends the generic service for DIBFlangePrice with listing, create and modify, lookup,
 * cancelling edits, and plain and filtered paging.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBFlangePriceService : IBaseService<DIBFlangePrice>
    {
        Task<List<DIBFlangePriceVM>> GetAllData();
        Task Create(CreateDIBFlangePriceVM dIBFlangePriceVM, int? userid);
        Task Modify(EditDIBFlangePriceVM dIBFlangePriceVM, int? userid);
        Task<DIBFlangePriceByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userId);
        /// <summary>
        /// Neither paging member takes a user id, and the filtered form takes the filter last.
        /// </summary>
        Task<PaginationResult<DIBFlangePriceVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<DIBFlangePriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBFlangePriceByFilterVM dIBFlangePriceByFilterVM);
    }
}
