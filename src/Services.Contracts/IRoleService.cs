/*
 * Role service contract: the base service members plus a paginated role search.
 */
using Contract.Common;
using Entities.Models;
using Entities.ViewModel;

namespace Services.Contracts
{
    public interface IRoleService : IBaseService<Role>
    {
        Task<ReturnBy<Role>> GetPaginated(PaginationBy search);
    }
}
