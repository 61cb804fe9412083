/*
 * Extends the generic service for MasterAttachmentType with listing, paging, lookup, cancelling
 * edits, create and modify.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterAttachmentTypeService : IBaseService<MasterAttachmentType>
    {
        Task<List<ViewMasterAttachmentTypeVM>> GetAllData();
        Task<PaginationResult<ViewMasterAttachmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// Lookup by id returns a nullable view model, so a null result must be handled.
        /// </summary>
        Task<MasterAttachmentTypeVM?> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task Create(CreateMasterAttachmentTypeVM createMasterAttachmentTypeVM, int? userid);
        Task Modify(EditMasterAttachmentTypeVM editMasterAttachmentTypeVM, int? userid);
    }
}
