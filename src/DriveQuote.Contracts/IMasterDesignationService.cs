/*
 * Extends IBaseService<MasterDesignation> with create and edit from separate view models, unpaged
 * and paged lists, a by-id read and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDesignationService : IBaseService<MasterDesignation>
    {
        Task Create(CreateMasterDesignationVM createMasterDesignationVM, int? userid);
        Task Modify(EditMasterDesignationVM editMasterDesignationVM, int? userid);
        Task<List<ViewMasterDesignationVM>> GetAllData();
        Task<PaginationResult<ViewMasterDesignationVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        /// <summary>
        /// userid defaults to null, so omitting it passes null.
        /// </summary>
        Task<MasterDesignationVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
