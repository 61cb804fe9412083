/*
 * Declares link calls in which Create and Modify take the record and its file as separate
 * arguments. The list, paging, fetch-by-id and cancel-editing calls follow the other master
 * services.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;

namespace PeldaTec.Contracts
{
    public interface IMasterLinkService : IBaseService<MasterLink>
    {
        Task Create(CreateMasterLinkVM createMasterLinkVM, int? userid, MasterLinkFileVM linkFileVM);
        Task Modify(EditMasterLinkVM editMasterLinkVM, int? userid, MasterLinkFileVM linkFileVM);
        Task<List<MasterLinkVM>> GetAllData();
        Task<PaginationResult<MasterLinkVM>> GetAllDataByPagination(int pageNumber, int pageSize, int? userId);
        Task<MasterLinkByIdVM> GetDataById(int id, int? userid = null);
        Task CancelEditingById(int id, int userid);
    }
}
