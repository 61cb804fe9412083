/*
 * Discount band for one quotation type, with Min and Max bounds and an effective date.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterDiscount : BaseEntity
    {
        public string? SeedingQuotationTypeValue { get; set; }
        /// <summary>
        /// Both bounds are non-nullable decimals, so an unset bound reads as zero.
        /// </summary>
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
}
