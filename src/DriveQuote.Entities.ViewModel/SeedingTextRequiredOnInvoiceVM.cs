/*
 * Holds one invoice text value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingTextRequiredOnInvoiceVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
