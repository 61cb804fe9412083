/*
 * Extends the generic service for MasterAnnouncement with create and modify, listing, paging,
 * lookup, cancelling edits and a fetch by effective date.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterAnnouncementService : IBaseService<MasterAnnouncement>
    {
        Task Create(CreateMasterAnnouncementVM createMasterAnnouncementVM, int? userid);
        Task Modify(EditMasterAnnouncementVM editMasterAnnouncementVM, int? userid);
        /// <summary>
        /// The list, lookup and effective-date results are nullable, so callers must check them for
        /// null before use.
        /// </summary>
        Task<List<ViewMasterAnnouncementVM>?> GetAllData();
        Task<PaginationResult<ViewMasterAnnouncementVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterAnnouncementVM?> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id , int userid);
        Task<List<MasterAnnouncementVM>?> GetByEffectiveDate();
    }
}
