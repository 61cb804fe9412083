/*
 * Extends IBaseService<MasterDocumentType> with create, edit, by-id, unpaged list, paged list and
 * cancel-edit operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDocumentTypeService : IBaseService<MasterDocumentType>
    {
        Task Create(CreateMasterDocumentTypeVM createMasterDocumentTypeVM, int? userid);
        Task Modify(EditMasterDocumentTypeVM editMasterDocumentTypeVM, int? userid);
        /// <summary>
        /// Returns MasterDocumentTypeVM, while both list methods return ViewMasterDocumentTypeVM
        /// items.
        /// </summary>
        Task<MasterDocumentTypeVM> GetDataById(int id, int? userid = null);
        Task<List<ViewMasterDocumentTypeVM>> GetAllData();
        Task<PaginationResult<ViewMasterDocumentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task CancelEditingById(int id, int userid);
    }
}
