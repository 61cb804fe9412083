/*
 * Customer category seed with code and value, plus country factors and discounts, each split
 * between spares and units.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class SeedingCustomerCategory : BaseEntity
    {
        public string? Code { get; set; }
        public string? Value { get; set; }
        public decimal CountryFactorSpare { get; set; }
        public decimal CountryFactorUnits { get; set; }
        public decimal DiscountSpare { get; set; }
        public decimal DiscountUnit { get; set; }
    }
}
