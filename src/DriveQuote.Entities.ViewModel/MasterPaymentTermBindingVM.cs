/*
 * Binds a discount range, MinDiscountRange to MaxDiscountRange, to a payment term by
 * MasterPaymentTermId and a seeding type value. The Get-prefixed read shape adds IsDelete and the
 * PaymentTerm text. Create takes only ids and range, and the view form also carries PaymentTerm.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class GetMasterPaymentTermBindingVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? PaymentTerm { get; set; }
        /// <summary>
        /// Both bounds default to 0 when unset, giving a zero-width range.
        /// </summary>
        public decimal MinDiscountRange { get; set; }
        public decimal MaxDiscountRange { get; set; }
        /// <summary>
        /// Foreign key as a plain int, so an unset value is 0, not null.
        /// </summary>
        public int MasterPaymentTermId { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
    }
    public class CreateMasterPaymentTermBindingVM
    {
        public decimal MinDiscountRange { get; set; }
        public decimal MaxDiscountRange { get; set; }
        public int MasterPaymentTermId { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
    }
    public class EditMasterPaymentTermBindingVM : BaseEntityVM
    {
        public decimal MinDiscountRange { get; set; }
        public decimal MaxDiscountRange { get; set; }
        public int MasterPaymentTermId { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
    }
    public class ViewMasterPaymentTermBindingVM : BaseEntityVM
    {
        public decimal MinDiscountRange { get; set; }
        public decimal MaxDiscountRange { get; set; }
        public int MasterPaymentTermId { get; set; }
        public string? SeedingPaymentTermTypeValue { get; set; }
        public string? PaymentTerm { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
