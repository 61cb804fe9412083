/*
 * Extends IBaseService<MasterPriority> with create, edit, unpaged and paged lists, a by-id read
 * and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterPriorityService : IBaseService<MasterPriority>
    {
        Task Create(CreateMasterPriorityVM createMasterPriorityVM, int? userid);
        Task Modify(EditMasterPriorityVM editMasterPriorityVM, int? userid);
        Task<List<ViewMasterPriorityVM>> GetAllData();
        /// <summary>
        /// pageNumber and pageSize choose the slice. The items are ViewMasterPriorityVM, the same
        /// type as in GetAllData.
        /// </summary>
        Task<PaginationResult<ViewMasterPriorityVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterPriorityVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
