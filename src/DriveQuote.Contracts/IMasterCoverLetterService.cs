/*
 * Extends IBaseService<MasterCoverLetter> with create, edit, list, paged list and by-id
 * operations. It also adds a parameterless lookup that returns a single
 * ViewByEffectiveFromCoverLetterVM.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCoverLetterService : IBaseService<MasterCoverLetter>
    {
        Task Create(CreateMasterCoverLetterVM createMasterCoverLetterVM, int? userid);
        Task Modify(EditMasterCoverLetterVM editMasterCoverLetterVM, int? userid);
        Task<List<ViewMasterCoverLetterVM>> GetAllData();
        Task<MasterCoverLetterVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Takes no date argument, so the implementation alone decides which record counts as
        /// effective.
        /// </summary>
        Task<ViewByEffectiveFromCoverLetterVM> GetByEffectiveDate();
        Task<PaginationResult<ViewMasterCoverLetterVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
    }
}
