/*
 * Extends IBaseService<MasterCodeofNature> with view-model create, edit, list and by-id reads. It
 * declares no paged list.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterCodeofNatureService : IBaseService<MasterCodeofNature>
    {
        Task Create(CreateMasterCodeofNatureVM masterCodeofNatureVM, int? userid);
        Task Modify(EditMasterCodeofNatureVM masterCodeofNatureVM, int? userid);
        Task<List<ViewMasterCodeofNatureVM>> GetAllData();
        Task<MasterCodeofNatureVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// Returns SelectionDataVM items instead of the ViewMasterCodeofNatureVM items that
        /// GetAllData returns.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllCodeofNatureList();
    }
}
