/*
 * Extends the generic service for DIBMO with listing, create and modify, lookup, cancelling edits
 * and paging. It adds price and option lookups, most keyed by a single MainGroup3Id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBMOService : IBaseService<DIBMO>
    {
        Task<List<ViewDIBMOVM>> GetAllData();
        /// <summary>
        /// The brake size ids returned here feed the second key of the HRHF price lookup below.
        /// </summary>
        Task<List<BreakSizeVM>> GetBreakSize(int MainGroup3Id);
        /// <summary>
        /// This price lookup needs both MainGroup3Id and BreakSizeId, unlike the other price
        /// lookups.
        /// </summary>
        Task<List<HRHFPriceVM>> GetHRHFPriceByMainGroup3IdAndBreakSizeId(int MainGroup3Id, int BreakSizeId);
        /// <summary>
        /// GetHRPosition takes no key and returns the full position list.
        /// </summary>
        Task<List<HRPositionVM>> GetHRPosition();
        Task<List<TFPriceVM>> GetTFPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<VfanPriceVM>> GetVfanPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<RSPriceVM>> GetRSPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<SpecialLubricantPriceVM>> GetSpecialLubricantPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<IPPriceVM>> GetIPPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<TwoWPriceVM>> GetTwoWPriceByMainGroup3Id(int MainGroup3Id);
        Task<List<CPriceVM>> GetCPriceByMainGroup3Id(int MainGroup3Id);
        Task Create(CreateDIBMOVM dIBMOVM, int? userid);
        Task Modify(EditDIBMOVM dIBMOVM, int? userid);
        Task<DIBMOByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<ViewDIBMOVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<ViewDIBMOVM>> GetByFilterPagination(int pageNumber, int pageSize, ViewDIBMOByFilterVM dIBMOByFilterVM);
    }
}
