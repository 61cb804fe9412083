/*
 * Extends IBaseService<MasterComplaintDocumentType> with create, edit, list and by-id operations
 * plus a selection list. No paged list is declared.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterComplaintDocumentTypeService : IBaseService<MasterComplaintDocumentType>
    {
        Task Create(CreateMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM, int? userid);
        Task Modify(EditMasterComplaintDocumentTypeVM masterComplaintDocumentTypeVM, int? userid);
        Task<List<ViewMasterComplaintDocumentTypeVM>> GetAllData();
        /// <summary>
        /// userid defaults to null, so callers may omit it.
        /// </summary>
        Task<MasterComplaintDocumentTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<List<SelectionDataVM>> GetAllComplaintDocumentTypeList();
    }
}
