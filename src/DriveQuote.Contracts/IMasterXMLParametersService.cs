/*
 * Extends IBaseService<MasterXMLParameters> with create, edit, unpaged and paged lists, a by-id
 * read and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterXMLParametersService : IBaseService<MasterXMLParameters>
    {
        Task Create(CreateMasterXMLParametersVM createMasterXMLParametersVM, int? userid);
        Task Modify(EditMasterXMLParametersVM editMasterXMLParametersVM, int? userid);
        Task<List<ViewMasterXMLParametersVM>> GetAllData();
        Task<PaginationResult<ViewMasterXMLParametersVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// userid defaults to null. The result type is MasterXMLParametersVM rather than the list
        /// item type.
        /// </summary>
        Task<MasterXMLParametersVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
