/*
 * Extends the generic service for MasterBoxType with create and modify, listing, lookup,
 * cancelling edits and a selection list of all box types.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterBoxTypeService : IBaseService<MasterBoxType>
    {
        Task Create(CreateMasterBoxTypeVM masterBoxTypeVM, int? userid);
        Task Modify(EditMasterBoxTypeVM masterBoxTypeVM, int? userid);
        Task<List<ViewMasterBoxTypeVM>> GetAllData();
        Task<MasterBoxTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        /// <summary>
        /// The selection list takes no filter.
        /// </summary>
        Task<List<SelectionDataVM>> GetAllBoxTypeList();
    }
}
