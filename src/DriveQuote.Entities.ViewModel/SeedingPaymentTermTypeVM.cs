/*
 * Holds one payment term type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingPaymentTermTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
