/*
 * Extends IBaseService<MasterPriorityOrderType> with create, edit, list, by-id and cancel-edit
 * operations. No paged list is declared.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterPriorityOrderTypeService : IBaseService<MasterPriorityOrderType>
    {
        Task Create(CreateMasterPriorityOrderTypeVM createMasterPriorityOrderTypeVM, int? userid);
        Task Modify(EditMasterPriorityOrderTypeVM editMasterPriorityOrderTypeVM, int? userid);
        Task<List<ViewMasterPriorityOrderTypeVM>> GetAllData();
        Task<MasterPriorityOrderTypeVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// The user id is a required int here, unlike on Create and Modify.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
