/*
 * Extends the generic service for DIBOR with listing, create and modify, lookup, cancelling edits
 * and paging. It adds lookups for main groups 1 and 2 and for gear boxes.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBORService : IBaseService<DIBOR>
    {
        Task<List<DIBORVM>> GetAllData();
        Task<List<MainGroup1VM>> GetMainGroup1();
        Task<List<MainGroup2VM>> GetMainGroup2();
        /// <summary>
        /// Gear boxes depend on MainGroup1Id, while both main group lists take no key.
        /// </summary>
        Task<List<GearBoxVM>> GetGearBox(int MainGroup1Id);
        Task Create(CreateDIBORVM dIBORVM, int? userid);
        Task Modify(EditDIBORVM dIBORVM, int? userid);
        Task<DIBORByIdVM> GetDataById(int id, int? userid = null);
        Task<PaginationResult<DIBORVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<DIBORVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBORByFilterVM dIBORByFilterVM);
    }
}
