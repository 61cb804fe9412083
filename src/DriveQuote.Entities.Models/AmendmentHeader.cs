/*
 * Holds DocumentNo and OANo strings plus optional customer, sales office and backup type ids.
 * Every field is nullable, so any of them may be absent.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    /// <summary>An order amendment, as GetAmendmentReport reads it.</summary>
    public class AmendmentHeader : BaseEntity
    {
        public string? DocumentNo { get; set; }
        public string? OANo { get; set; }
        public int? MasterCustomerId { get; set; }
        public int? MasterSalesOfficeId { get; set; }
        public int? MasterBackupTypeId { get; set; }
    }
}
