/*
 * Extends IBaseService<MasterMaterialType> with create, edit, unpaged and paged lists, a by-id
 * read and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterMaterialTypeService : IBaseService<MasterMaterialType>
    {
        Task Create(CreateMasterMaterialTypeVM createMasterMaterialTypeVM, int? userid);
        Task Modify(EditMasterMaterialTypeVM editMasterMaterialTypeVM, int? userid);
        Task<List<ViewMasterMaterialTypeVM>> GetAllData();
        /// <summary>
        /// Results arrive in PaginationResult&lt;ViewMasterMaterialTypeVM&gt;. pageNumber and
        /// pageSize pick the page, and userId may be null.
        /// </summary>
        Task<PaginationResult<ViewMasterMaterialTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterMaterialTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
