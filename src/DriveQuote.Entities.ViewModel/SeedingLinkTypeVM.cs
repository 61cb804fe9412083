/*
 * Holds one link type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingLinkTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
