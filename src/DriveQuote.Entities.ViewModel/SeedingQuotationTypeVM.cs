/*
 * Holds one quotation type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingQuotationTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
