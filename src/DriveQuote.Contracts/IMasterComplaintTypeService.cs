/*
 * Extends IBaseService<MasterComplaintType>, whose entity comes from Entities.Models rather than
 * DriveQuote.Entities.Models, with list, by-id, cancel, create and edit operations. No paged list
 * is declared.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using Entities.Models;

namespace DriveQuote.Contracts
{
    public interface IMasterComplaintTypeService : IBaseService<MasterComplaintType>
    {
        Task<List<ViewMasterComplaintTypeVM>> GetAllData();
        Task<MasterComplaintTypeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task Create(CreateMasterComplaintTypeVM createMasterComplaintTypeVM, int? userid);
        Task Modify(EditMasterComplaintTypeVM editMasterComplaintTypeVM, int? userid);
    }
}
