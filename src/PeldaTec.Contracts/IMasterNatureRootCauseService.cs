/*
 * Declares nature root cause calls for create, modify, full list, fetch by id and cancel editing,
 * with no paged list. It also adds GetAllNatureRootCauseList, which returns SelectionDataVM
 * entries.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterNatureRootCauseService : IBaseService<MasterNatureRootCause>
    {
        Task Create(CreateMasterNatureRootCauseVM masterNatureRootCauseVM, int? userid);
        Task Modify(EditMasterNatureRootCauseVM masterNatureRootCauseVM, int? userid);
        Task<List<ViewMasterNatureRootCauseVM>> GetAllData();
        Task<MasterNatureRootCauseVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
        Task<List<SelectionDataVM>> GetAllNatureRootCauseList();
    }
}
