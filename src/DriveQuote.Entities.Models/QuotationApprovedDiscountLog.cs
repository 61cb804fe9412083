/*
 * Log of approved discounts for a quotation, by quotation type and payment term type.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class QuotationApprovedDiscountLog : BaseEntity
    {
        public int QuotationHeaderId { get; set; }
        public string? SeedingQuotationTypeValue { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        /// <summary>
        /// Not initialised here, so it is null until set or loaded.
        /// </summary>
        public ICollection<QuotationApprovedDiscountLogDetails> ApprovedDiscountLogDetails { get; set; }
    }
}
