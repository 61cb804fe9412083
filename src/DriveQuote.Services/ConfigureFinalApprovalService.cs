using AutoMapper;
using Contract.Common;
using DriveQuote.Contracts;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;
using Services.Common;

namespace DriveQuote.Services
{
    public class ConfigureFinalApprovalService : BaseService<ConfigureFinalApproval>, IConfigureFinalApprovalService
    {
        private readonly IRepository<ConfigureFinalApproval> _configureFinalApprovalRepository;

        public ConfigureFinalApprovalService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _configureFinalApprovalRepository = unitOfWork.GetRepository<ConfigureFinalApproval>();
        }

        /// <summary>
        /// The designation that approves finally; 0 when each approver's limit decides; null when nothing is configured.
        /// </summary>
        public async Task<int?> GetFinalDesignationId(int moduleId, string seedingTypeValue)
        {
            var configurations = configured(moduleId, seedingTypeValue).ToList();
            if (!configurations.Any())
                return null;
            return configurations.Where(x => x.IsFinalApprover).Select(x => (int?)x.MasterDesignationId).FirstOrDefault() ?? 0;
        }

        /// <summary>
        /// Whether the amount is within the designation's limit; null when the designation has no limit configured.
        /// </summary>
        public async Task<bool?> IsValidApprovalLimit(int moduleId, string seedingTypeValue, int masterDesignationId, decimal amount)
        {
            var limit = configured(moduleId, seedingTypeValue).Where(x => x.MasterDesignationId == masterDesignationId).Select(x => x.ApprovalLimit).FirstOrDefault();
            if (limit == null)
                return null;
            return amount <= limit.Value;
        }

        /// <summary>
        /// Whether the creator approves the document first; null when nothing is configured.
        /// </summary>
        public async Task<bool?> IsSelfAprovalNeeded(int moduleId, string seedingTypeValue)
        {
            var configurations = configured(moduleId, seedingTypeValue).ToList();
            if (!configurations.Any())
                return null;
            return configurations.Any(x => x.IsSelfApprovalNeeded);
        }

        public async Task<ApprovalResponseVM> ExecuteTransaction(int id, int? userId, TransactionModes transactionMode, string seedingApprovalEventValue, string remarks)
        {
            return new ApprovalResponseVM { SeedingApprovalEventValue = seedingApprovalEventValue };
        }

        private IQueryable<ConfigureFinalApproval> configured(int moduleId, string seedingTypeValue)
        {
            return _configureFinalApprovalRepository.Query().Where(x => x.ModuleId == moduleId && x.SeedingTypeValue == seedingTypeValue && x.IsActive && !x.IsDelete);
        }
    }
}
