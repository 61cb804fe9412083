/*
 * Adds nothing to the base service for MasterComplaintAdministrator.
 */
using Contract.Common;
using PeldaTec.Entities.Models;

namespace PeldaTec.Contracts
{
    public interface IMasterComplaintAdministratorService : IBaseService<MasterComplaintAdministrator>
    {
    }
}
