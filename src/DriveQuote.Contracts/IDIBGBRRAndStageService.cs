/*
 * Extends the generic service for DIBGBRRAndStage with the usual listing, create and modify,
 * lookup, cancelling edits and paging. It adds a bulk percentage update and a parameterless
 * refresh of DIBComboRPMAndRatio data.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IDIBGBRRAndStageService : IBaseService<DIBGBRRAndStage>
    {
        Task<List<DIBGBRRAndStageVM>> GetAllData();
        Task Create(CreateDIBGBRRAndStageVM dIBGBRRAndStageVM, int? userid);
        Task Modify(EditDIBGBRRAndStageVM dIBGBRRAndStageVM, int? userid);
        /// <summary>
        /// BulkModifyPercentage applies one request view model across many records under a single
        /// nullable user id.
        /// </summary>
        Task BulkModifyPercentage(BulkDIBGBRRAndStagePercentageVM bulkDIBGBRRAndStagePercentageVM, int? userid);
        /// <summary>
        /// UpdateDIBComboRPMAndRatio takes no arguments, so its scope cannot be narrowed by the
        /// caller.
        /// </summary>
        Task UpdateDIBComboRPMAndRatio();
        Task<DIBGBRRAndStageByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userId);
        Task<PaginationResult<DIBGBRRAndStageVM>> GetAllDataByPagination(int pageNumber, int pageSize);
        Task<PaginationResult<DIBGBRRAndStageVM>> GetByFilterPagination(int pageNumber, int pageSize, DIBGBRRAndStageByFilterVM dIBGBRRAndStageByFilterVM);
    }
}
