/*
 * Extends IBaseService<MasterDepartment> with create, edit, unpaged and paged lists, a by-id read
 * and edit cancellation.
 */
using Contract.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IMasterDepartmentService : IBaseService<MasterDepartment>
    {
        Task Create(CreateMasterDepartmentVM createMasterDepartmentVM, int? userid);
        Task Modify(EditMasterDepartmentVM editMasterDepartmentVM,int? userid);
        Task<List<ViewMasterDepartmentVM>> GetAllData();
        Task<PaginationResult<ViewMasterDepartmentVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterDepartmentVM> GetDataById(int id, int? userid = null);
        /// <summary>
        /// Both arguments are required ints, while the other user-id parameters in this contract
        /// are nullable.
        /// </summary>
        Task CancelEditingById(int id, int userid);
    }
}
