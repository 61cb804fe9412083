/*
 * Extends the generic service for MasterAmendmentTypeDetail with create and modify, listing,
 * paging with a user id, lookup, cancelling edits and a selection list by amendment type.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterAmendmentTypeDetailService : IBaseService<MasterAmendmentTypeDetail>
    {
        Task Create(CreateMasterAmendmentTypeDetailVM createMasterAmendmentTypeDetailVM, int? userid);
        Task Modify(EditMasterAmendmentTypeDetailVM editMasterAmendmentTypeDetailVM, int? userid);
        Task<List<ViewMasterAmendmentTypeDetailVM>> GetAllData();
        Task<PaginationResult<ViewMasterAmendmentTypeDetailVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterAmendmentTypeDetailVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// This lookup is synchronous and returns selection data directly, not a Task.
        /// </summary>
        List<SelectionDataVM> GetDataByAmendmentTypeId(int amendmentTypeId);
        Task CancelEditingById(int id, int userid);
    }
}
