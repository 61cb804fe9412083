/*
 * Extends IBaseService<MasterTaxClass> with list, paged list, by-id, cancel-edit, create and edit
 * operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterTaxClassService : IBaseService<MasterTaxClass>
    {
        Task<List<ViewMasterTaxClassVM>> GetAllData();
        /// <summary>
        /// pageNumber and pageSize pick the page, and userId may be null. The items are
        /// ViewMasterTaxClassVM, the same type as in GetAllData.
        /// </summary>
        Task<PaginationResult<ViewMasterTaxClassVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterTaxClassVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task Create(CreateMasterTaxClassVM createMasterTaxClassVM, int? userid);
        Task Modify(EditMasterTaxClassVM editMasterTaxClassVM, int? userid);
    }
}
