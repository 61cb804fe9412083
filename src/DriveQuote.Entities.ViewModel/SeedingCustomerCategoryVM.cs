/*
 * Three shapes of one customer category share the same four decimal factors: a list shape with
 * code and name, a by-id shape with a delete flag built on LogUpdateVM, and an edit shape.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingCustomerCategoryVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? Name { get; set; }
        public decimal CountryFactorSpare { get; set; }
        public decimal CountryFactorUnits { get; set; }
        public decimal DiscountSpare { get; set; }
        public decimal DiscountUnit { get; set; }
    }
    public class SeedingCustomerCategoryByIdVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? Code { get; set; }
        public string? Name { get; set; }
        public decimal CountryFactorSpare { get; set; }
        public decimal CountryFactorUnits { get; set; }
        public decimal DiscountSpare { get; set; }
        public decimal DiscountUnit { get; set; }
    }
    /// <summary>
    /// Code and Name are absent here, so an edit built from this shape carries only the four
    /// factors besides what BaseEntityVM supplies.
    /// </summary>
    public class EditSeedingCustomerCategoryVM : BaseEntityVM
    {
        public decimal CountryFactorSpare { get; set; }
        public decimal CountryFactorUnits { get; set; }
        public decimal DiscountSpare { get; set; }
        public decimal DiscountUnit { get; set; }
    }
}
