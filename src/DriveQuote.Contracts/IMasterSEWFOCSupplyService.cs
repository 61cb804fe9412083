/*
 * Extends IBaseService<MasterSEWFOCSupply> with create, edit, list, paged list, by-id and
 * cancel-edit operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterSEWFOCSupplyService : IBaseService<MasterSEWFOCSupply>
    {
        /// <summary>
        /// Create and Modify take separate view models, CreateMasterSEWFOCSupplyVM and
        /// EditMasterSEWFOCSupplyVM, each with a nullable user id.
        /// </summary>
        Task Create(CreateMasterSEWFOCSupplyVM masterSEWFOCSupplyVM, int? userid);
        Task Modify(EditMasterSEWFOCSupplyVM masterSEWFOCSupplyVM, int? userid);
        Task<List<ViewMasterSEWFOCSupplyVM>> GetAllData();
        Task<PaginationResult<ViewMasterSEWFOCSupplyVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterSEWFOCSupplyVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
