/*
 * Service for MasterComplaintAdministrator that only passes its IUnitOfWork on to BaseService and
 * adds no members, so every behaviour is inherited.
 */
using Contract.Common;
using PeldaTec.Contracts;
using PeldaTec.Entities.Models;
using Services.Common;

namespace PeldaTec.Services
{
    public class MasterComplaintAdministratorService : BaseService<MasterComplaintAdministrator>, IMasterComplaintAdministratorService
    {
        public MasterComplaintAdministratorService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
