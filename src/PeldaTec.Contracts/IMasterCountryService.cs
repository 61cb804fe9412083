/*
 * Declares country calls: create and modify with a nullable user id, full and paged lists in the
 * list shape, fetch by id, and a cancel-editing call that needs a user id.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterCountryService : IBaseService<MasterCountry>
    {
        Task Create(CreateMasterCountryVM createMasterCountryVM, int? userid);
        Task Modify(EditMasterCountryVM editMasterCountryVM, int? userid);
        Task<List<ViewMasterCountryVM>> GetAllData();
        Task<PaginationResult<ViewMasterCountryVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterCountryVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
