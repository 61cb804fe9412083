/*
 * Defines the shapes for a discount range, a Min and a Max per SeedingQuotationTypeValue tied to
 * the date it applies from, in read, create, edit and view forms. DiscountValidRangeVM pairs a
 * validity flag with a range, and ViewByEffectiveFromDiscountVM places three ranges side by side.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDiscountVM : LogUpdateVM
    {
        public string? SeedingQuotationTypeValue { get; set; }
        /// <summary>
        /// Min and Max are plain decimals, so unset values read as 0, and these types set each of
        /// them independently of the other.
        /// </summary>
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
    public class CreateMasterDiscountVM
    {
        public string? SeedingQuotationTypeValue { get; set; }
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
    public class EditMasterDiscountVM : BaseEntityVM
    {
        public string? SeedingQuotationTypeValue { get; set; }
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public DateTime EffectiveFrom { get; set; }
    }
    public class ViewMasterDiscountVM : BaseEntityVM
    {
        public string? SeedingQuotationTypeValue { get; set; }
        public decimal Min { get; set; }
        public decimal Max { get; set; }
        public string? EffectiveFrom { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    public class DiscountValidRangeVM
    {
        public bool IsValidDiscount { get; set; }
        public decimal Min { get; set; }
        public decimal Max { get; set; }
    }
    public class ViewByEffectiveFromDiscountVM
    {
        /// <summary>
        /// Each prefix has its own Min and Max pair, whereas the per-record shapes hold one pair
        /// plus a SeedingQuotationTypeValue.
        /// </summary>
        public decimal PPMin { get; set; }
        public decimal PPMax { get; set; }
        public decimal SDMin { get; set; }
        public decimal SDMax { get; set; }
        public decimal NormalMin { get; set; }
        public decimal NormalMax { get; set; }
    }
}
