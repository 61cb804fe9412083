/*
 * Extends the generic service for MasterAnnexure with create and modify, listing, paging, lookup,
 * cancelling edits and a fetch by effective date.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterAnnexureService : IBaseService<MasterAnnexure>
    {
        Task Create(CreateMasterAnnexureVM createMasterAnnexureVM, int? userid);
        Task Modify(EditMasterAnnexureVM editMasterAnnexureVM, int? userid);
        Task<List<ViewMasterAnnexureVM>> GetAllData();
        Task<PaginationResult<ViewMasterAnnexureVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterAnnexureVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// The effective-date fetch takes no date argument and returns a single view model.
        /// </summary>
        Task<ViewByEffectiveFromAnnexureVM> GetByEffectiveDate();
    }
}
