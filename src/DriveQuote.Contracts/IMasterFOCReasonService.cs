/*
 * Extends IBaseService<MasterFOCReason> with create, edit, list, paged list, by-id and cancel-edit
 * operations. It also adds a filter on a warranty criteria string.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterFOCReasonService : IBaseService<MasterFOCReason>
    {
        Task Create(CreateMasterFOCReasonVM createMasterFOCReasonVM, int? userid);
        Task Modify(EditMasterFOCReasonVM editMasterFOCReasonVM, int? userid);
        Task<List<ViewMasterFOCReasonVM>> GetAllData();
        Task<PaginationResult<ViewMasterFOCReasonVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterFOCReasonVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// This is the only synchronous member here: it returns a List directly rather than a Task,
        /// so callers do not await it.
        /// </summary>
        List<SelectionDataVM> GetDataByWarrantyCriteria(string warrantyCriteria, int? userid);
    }
}
