/*
 * Extends IBaseService<MasterOAFailure> with create, edit, list, paged list, by-id and cancel-edit
 * operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterOAFailureService : IBaseService<MasterOAFailure>
    {
        Task Create(CreateMasterOAFailureVM createMasterOAFailureVM, int? userid);
        Task Modify(EditMasterOAFailureVM editMasterOAFailureVM, int? userid);
        Task<List<ViewMasterOAFailureVM>> GetAllData();
        Task<PaginationResult<ViewMasterOAFailureVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// Returns MasterOAFailureVM, while the list methods return ViewMasterOAFailureVM items.
        /// </summary>
        Task<MasterOAFailureVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
