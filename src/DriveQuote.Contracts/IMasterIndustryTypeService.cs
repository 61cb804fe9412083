/*
 * Extends IBaseService<MasterIndustryType> with create, edit, list, by-id and cancel-edit
 * operations and two paging styles.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterIndustryTypeService : IBaseService<MasterIndustryType>
    {
        /// <summary>
        /// Takes a PaginationBy search object and returns ReturnBy&lt;MasterIndustryTypeVM&gt;.
        /// Both the request and the result differ from GetAllDataByPagination below, which takes a
        /// page number and size.
        /// </summary>
        Task<ReturnBy<MasterIndustryTypeVM>> GetPaginated(PaginationBy search);
        Task Create(CreateMasterIndustryTypeVM createMasterIndustryTypeVM, int? userid);
        Task Modify(EditMasterIndustryTypeVM editMasterIndustryTypeVM, int? userid);
        Task<List<ViewMasterIndustryTypeVM>> GetAllData();
        Task<MasterIndustryTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<PaginationResult<ViewMasterIndustryTypeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
