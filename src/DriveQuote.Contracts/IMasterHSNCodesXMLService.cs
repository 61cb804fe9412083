/*
 * Extends IBaseService<MasterHSNCodesXML> with create, edit, list, paged list, by-id and
 * cancel-edit operations. It also adds a lookup by type and HSN code.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterHSNCodesXMLService : IBaseService<MasterHSNCodesXML>
    {
        Task Create(CreateMasterHSNCodesXMLVM createMasterHSNCodesXMLVM, int? userid);
        Task Modify(EditMasterHSNCodesXMLVM editMasterHSNCodesXMLVM, int? userid);
        Task<List<ViewMasterHSNCodesXMLVM>> GetAllData();
        Task<PaginationResult<ViewMasterHSNCodesXMLVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterHSNCodesXMLVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Returns a list rather than one item, so a given type and code pair can match zero or
        /// several records.
        /// </summary>
        Task<List<ViewMasterHSNCodesXMLVM>> GetHSNDetailByTypeAndCode(string type,string hsnCode);
    }
}
