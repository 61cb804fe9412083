using Entities.Models;

namespace DriveQuote.Entities.Models
{
    /// <summary>
    /// One approver designation of a module's document type: up to which amount it approves,
    /// whether it approves finally whatever the amount, and whether the creator approves first.
    /// </summary>
    public class ConfigureFinalApproval : BaseEntity
    {
        public int ModuleId { get; set; }
        public string? SeedingTypeValue { get; set; }
        public int MasterDesignationId { get; set; }
        public decimal? ApprovalLimit { get; set; }
        public bool IsFinalApprover { get; set; }
        public bool IsSelfApprovalNeeded { get; set; }
    }
}
