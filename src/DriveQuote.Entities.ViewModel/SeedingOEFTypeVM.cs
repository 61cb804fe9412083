/*
 * Holds one OEF type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingOEFTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
