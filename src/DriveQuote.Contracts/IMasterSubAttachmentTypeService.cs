/*
 * Extends IBaseService<MasterSubAttachmentType> with create, edit, list, paged list, by-id and
 * cancel-edit operations. It also adds a lookup by attachment type id.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterSubAttachmentTypeService : IBaseService<MasterSubAttachmentType>
    {
        Task Create(CreateMasterSubAttachmentTypeVM createMasterSubAttachmentTypeVM, int? userid);
        Task Modify(EditMasterSubAttachmentTypeVM editMasterSubAttachmentTypeVM, int? userid);
        Task<List<ViewMasterSubAttachmentTypeVM>> GetAllData();
        Task<PaginationResult<ViewMasterSubAttachmentTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// The nullable return type allows the lookup to yield null.
        /// </summary>
        Task<MasterSubAttachmentTypeVM?> GetDataById(int id, int? userid = null);
        /// <summary>
        /// This method is synchronous: it returns SelectionDataVM items for one attachmentTypeId
        /// directly, without a Task.
        /// </summary>
        List<SelectionDataVM> GetDataByAttachmentTypeId(int attachmentTypeId);
        Task CancelEditingById(int id, int userid);
    }
}
