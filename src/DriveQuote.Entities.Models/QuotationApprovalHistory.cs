/*
 * One approval step on a quotation, from one employee to another, with event, status and quotation
 * type as strings plus remarks.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationApprovalHistory : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public int FromEmployeeId { get; set; }
        public int ToEmployeeId { get; set; }
        public string? SeedingApprovalEventValue { get; set; }
        public string? SeedingApprovalStatusValue { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? Remarks { get; set; }
    }
}
