/*
 * Declares sub-department calls over the MasterSubDepartment shapes: create, modify, list, paging,
 * fetch and cancel editing. GetDataByDepartmentIds is synchronous, takes an array of department
 * ids and returns SelectionDataVM entries.
 */
using Contract.Common;
using DriveQuote.Entities.ViewModel;
using Entities.ViewModel;
using PeldaTec.Entities.Models;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterSubDepartmentService : IBaseService<MasterSubDepartment>
    {
        Task Create(CreateMasterSubDepartment createMasterSubDepartment, int? userid);
        Task Modify(EditMasterSubDepartment editMasterSubDepartment, int? userid);
        Task<List<ViewMasterSubDepartment>> GetAllData();
        Task<PaginationResult<ViewMasterSubDepartment>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterSubDepartmentVM> GetDataById(int id, int? userid = null);
        List<SelectionDataVM> GetDataByDepartmentIds(int[] departmentIds);
        Task CancelEditingById(int id, int userid);
    }
}
