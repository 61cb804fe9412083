/*
 * Binds a payment term to a discount range and a payment term type value.
 */
using Entities.Models;
using PeldaTec.Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterPaymentTermBinding : BaseEntity
    {
        public int MasterPaymentTermId { get; set; }
        public MasterPaymentTerm? MasterPaymentTerm { get; set; }
        /// <summary>
        /// Range bounds are non-nullable decimals, so unset rows read as zero to zero.
        /// </summary>
        public decimal MinDiscountRange { get; set; }
        public decimal MaxDiscountRange { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
    }
}
