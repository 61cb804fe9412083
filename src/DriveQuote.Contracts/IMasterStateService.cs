/*
 * Extends IBaseService<MasterState> with create, edit, unpaged and paged lists, a by-id read, edit
 * cancellation and a lookup by country.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterStateService : IBaseService<MasterState>
    {
        Task Create(CreateMasterStateVM createMasterStateVM, int? userid);
        Task Modify(EditMasterStateVM editMasterStateVM, int? userid);
        Task<List<ViewMasterStateVM>> GetAllData();
        Task<PaginationResult<ViewMasterStateVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterStateVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// This method is synchronous: it returns SelectionDataVM items for one CountryId directly,
        /// without a Task.
        /// </summary>
        List<SelectionDataVM> GetDataByCountryId(int CountryId);
    }
}
