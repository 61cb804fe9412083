/*
 * Extends IBaseService<MasterRejection> with create, edit, unpaged and paged lists, a by-id read
 * and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterRejectionService : IBaseService<MasterRejection>
    {
        Task Create(CreateMasterRejectionVM createMasterRejectionVM, int? userid);
        Task Modify(EditMasterRejectionVM editMasterRejectionVM, int? userid);
        Task<List<ViewMasterRejectionVM>> GetAllData();
        Task<PaginationResult<ViewMasterRejectionVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterRejectionVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// Both the record id and the user id are required ints here.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
