/*
 * Extends the generic service for DIBMotorPrice with listing, create and modify, lookup,
 * cancelling edits, and plain and filtered paging.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBMotorPriceService : IBaseService<DIBMotorPrice>
    {
        Task<List<DIBMotorPriceVM>> GetAllData();
        Task Create(CreateDIBMotorPriceVM dIBMotorPriceVM, int? userid);
        Task Modify(EditDIBMotorPriceVM dIBMotorPriceVM, int? userid);
        Task<DIBMotorPriceByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<DIBMotorPriceVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<DIBMotorPriceVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBMotorPriceByFilterVM dIBMotorPriceByFilterVM);
        /// <summary>
        /// Prices of motors without a brake are looked up by MainGroup3Id alone.
        /// </summary>
        Task<List<BrakeMotorWithoutBrakePriceVM>> GetBrakeMotorWithoutBrakeByMainGroup3Id(int MainGroup3Id);
    }
}
