/*
 * Extends IBaseService<MasterXMLInfo> with create, edit, list, paged list, by-id and cancel-edit
 * operations.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterXMLInfoService : IBaseService<MasterXMLInfo>
    {
        Task Create(CreateMasterXMLInfoVM createMasterXMLInfoVM, int? userid);
        Task Modify(EditMasterXMLInfoVM editMasterXMLInfoVM, int? userid);
        Task<List<ViewMasterXMLInfoVM>> GetAllData();
        Task<PaginationResult<ViewMasterXMLInfoVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// The nullable return type allows the lookup to return null.
        /// </summary>
        Task<MasterXMLInfoVM?> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
