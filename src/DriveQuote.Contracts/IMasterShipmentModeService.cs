/*
 * Extends IBaseService<MasterShipmentMode> with create, edit, unpaged and paged lists, a by-id
 * read and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterShipmentModeService : IBaseService<MasterShipmentMode>
    {
        Task Create(CreateMasterShipmentModeVM createMasterShipmentModeVM, int? userid);
        Task Modify(EditMasterShipmentModeVM editMasterShipmentModeVM, int? userid);
        Task<List<ViewMasterShipmentModeVM>> GetAllData();
        Task<PaginationResult<ViewMasterShipmentModeVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// Returns MasterShipmentModeVM, a different type from the ViewMasterShipmentModeVM list
        /// items.
        /// </summary>
        Task<MasterShipmentModeVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
