/*
 * Extends IBaseService<MasterWarrantyType> with create, edit, list, by-id, cancel-edit and
 * paged-list operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterWarrantyTypeService : IBaseService<MasterWarrantyType>
    {
        Task Create(CreateMasterWarrantyTypeVM createMasterWarrantyTypeVM, int? userid);
        Task Modify(EditMasterWarrantyTypeVM editMasterWarrantyTypeVM, int? userid);
        Task<List<ViewMasterWarrantyTypeVM>> GetAllData();
        Task<MasterWarrantyTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Returns PaginationResult&lt;ViewMasterWarrantyTypeVM&gt;, paging the same item type that
        /// GetAllData returns in full.
        /// </summary>
        Task<PaginationResult<ViewMasterWarrantyTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
