/*
 * Extends IBaseService<MasterComplaintCodeForCause> with create and edit from separate view
 * models, an unpaged and a paged list, and a by-id read.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterComplaintCodeForCauseService : IBaseService<MasterComplaintCodeForCause>
    {
        Task Create(CreateMasterComplaintCodeForCauseVM createMasterComplaintCodeForCause, int? userid);
        Task Modify(EditMasterComplaintCodeForCauseVM editMasterComplaintCodeForCause, int? userid);
        Task<List<ViewMasterComplaintCodeForCauseVM>> GetAllData();
        /// <summary>
        /// pageNumber and pageSize choose the slice and userId is nullable. The result comes
        /// wrapped in PaginationResult rather than as a bare list.
        /// </summary>
        Task<PaginationResult<ViewMasterComplaintCodeForCauseVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterComplaintCodeForCauseVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
