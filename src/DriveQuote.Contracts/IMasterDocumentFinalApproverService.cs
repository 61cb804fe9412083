/*
 * Extends IBaseService<MasterDocumentFinalApprover> with create, edit, list, by-id and cancel-edit
 * operations. No paged list is declared.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDocumentFinalApproverService : IBaseService<MasterDocumentFinalApprover>
    {
        /// <summary>
        /// userid is nullable, so creation can be requested without an acting user id.
        /// </summary>
        Task Create(CreateMasterDocumentFinalApproverVM createMasterDocumentFinalApproverVM, int? userid);
        Task Modify(EditMasterDocumentFinalApproverVM editMasterDocumentFinalApproverVM, int? userid);
        Task<List<ViewMasterDocumentFinalApproverVM>> GetAllData();
        Task<MasterDocumentFinalApproverVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
