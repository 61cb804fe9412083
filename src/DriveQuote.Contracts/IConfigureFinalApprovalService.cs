/*
 * Extends the generic service for ConfigureFinalApproval with approval lookups keyed by module id
 * and a seeding type string. It also adds a transaction entry point selected by TransactionModes.
 */
using Contract.Common;
using DriveQuote.Entities.Common;
using DriveQuote.Entities.Models;
using DriveQuote.Entities.ViewModel;

namespace DriveQuote.Contracts
{
    public interface IConfigureFinalApprovalService : IBaseService<ConfigureFinalApproval>
    {
        Task<int?> GetFinalDesignationId(int moduleId, string seedingTypeValue);
        /// <summary>
        /// The limit check weighs a decimal amount against a designation and returns a nullable
        /// bool.
        /// </summary>
        Task<bool?> IsValidApprovalLimit(int moduleId, string seedingTypeValue, int masterDesignationId, decimal amount);
        Task<bool?> IsSelfAprovalNeeded(int moduleId, string seedingTypeValue);
        /// <summary>
        /// Remarks are a non-nullable string here, while the user id stays nullable.
        /// </summary>
        Task<ApprovalResponseVM> ExecuteTransaction(int id, int? userId, TransactionModes transactionMode, string seedingApprovalEventValue, string remarks);
    }
}
