/*
 * Entity for a free-of-charge header: document and invoice numbers, nullable keys to customer,
 * shipping customer, terms and department, plus approval state.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    /// <summary>A free-of-charge supply, as GetFOCReport and GetNotificationCount read it.</summary>
    public class FOCHeader : BaseEntity
    {
        public string? DocumentNo { get; set; }
        public string? InvoiceNo { get; set; }
        public string? SeedingOEFTypeValue { get; set; }
        public int? MasterCustomerId { get; set; }
        public int? ShippingCustomerId { get; set; }
        public int? MasterDeliveryTermId { get; set; }
        public int? MasterFreightTermId { get; set; }
        public int? MasterTransporterTermId { get; set; }
        public int? MasterDepartmentId { get; set; }
        /// <summary>
        /// Nullable key of the employee the document waits on, read together with
        /// SeedingApprovalStatusValue below.
        /// </summary>
        public int? WaitingEmployeeId { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
    }
}
