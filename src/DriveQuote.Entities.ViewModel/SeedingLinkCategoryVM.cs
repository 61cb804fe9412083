/*
 * Holds one link category value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingLinkCategoryVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
