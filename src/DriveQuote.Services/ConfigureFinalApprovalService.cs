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
        private readonly IRepository<QuotationHeader> _quotationHeaderRepository;
        private readonly IRepository<QuotationApprovalHistory> _quotationHistoryRepository;
        private readonly IRepository<MasterEmployee> _employeeRepository;
        private readonly IRepository<Modules> _moduleRepository;

        public ConfigureFinalApprovalService(IUnitOfWork unitOfWork, IMapper mapper) : base(unitOfWork, mapper)
        {
            _configureFinalApprovalRepository = unitOfWork.GetRepository<ConfigureFinalApproval>();
            _quotationHeaderRepository = unitOfWork.GetRepository<QuotationHeader>();
            _quotationHistoryRepository = unitOfWork.GetRepository<QuotationApprovalHistory>();
            _employeeRepository = unitOfWork.GetRepository<MasterEmployee>();
            _moduleRepository = unitOfWork.GetRepository<Modules>();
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

        /// <summary>
        /// Runs an approval event of the quotation as the configuration of its type sets it: the event goes into the
        /// quotation's history, to the employee's approver while it awaits approval, else back to the employee,
        /// and the quotation waits on that employee.
        /// The configuration that applied comes back in approvalResponseVM; none applied: the event is not completed.
        /// The caller saves.
        /// </summary>
        public async Task<ApprovalResponseVM> ExecuteTransaction(int id, int? userId, TransactionModes transactionMode, string seedingApprovalEventValue, string remarks)
        {
            var response = new ApprovalResponseVM { SeedingApprovalEventValue = seedingApprovalEventValue };
            var quotation = _quotationHeaderRepository.GetById(id);
            var moduleId = _moduleRepository.FindAll(x => x.Name == "Quotation").Select(x => x.Id).FirstOrDefault();
            var configuration = configured(moduleId, quotation.SeedingQuotationTypeValue).OrderBy(x => x.Id).FirstOrDefault();
            var employee = _employeeRepository.Query().Where(x => x.UserId == userId).FirstOrDefault();
            if (transactionMode != TransactionModes.ApprovalConfiguration || configuration == null || employee == null)
                return response;

            var toEmployeeId = seedingApprovalEventValue == ApprovalEvent.PendingApproval.ToString() && employee.QuotationApprovalUserId != null ? employee.QuotationApprovalUserId.Value : employee.Id;
            quotation.WaitingEmployeePP = toEmployeeId;
            if (quotation.SeedingQuotationTypeValue == QuotationType.STD.ToString())
                quotation.WaitingEmployeeSD = toEmployeeId;
            await _quotationHistoryRepository.AddAsync(new QuotationApprovalHistory
            {
                QuotationHeaderId = quotation.Id,
                FromEmployeeId = employee.Id,
                ToEmployeeId = toEmployeeId,
                SeedingApprovalEventValue = seedingApprovalEventValue,
                SeedingApprovalStatusValue = quotation.SeedingApprovalStatusPP,
                SeedingQuotationTypeValue = quotation.SeedingQuotationTypeValue,
                Remarks = remarks,
                CreatedBy = userId,
                CreatedDate = DateTime.Now
            });
            response.IsEventCompleted = true;
            response.DocumentNumber = quotation.QuoteNumber;
            response.DocumentCreatorId = quotation.DocumentCreatorId;
            response.WaitingEmployeeId = toEmployeeId;
            response.approvalResponseVM = new TransactionResponseVM { Id = configuration.Id };
            return response;
        }

        private IQueryable<ConfigureFinalApproval> configured(int moduleId, string seedingTypeValue)
        {
            return _configureFinalApprovalRepository.Query().Where(x => x.ModuleId == moduleId && x.SeedingTypeValue == seedingTypeValue && x.IsActive && !x.IsDelete);
        }
    }
}
