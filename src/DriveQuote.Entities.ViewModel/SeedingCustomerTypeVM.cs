/*
 * Holds one customer type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingCustomerTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
