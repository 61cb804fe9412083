/*
 * Holds one master type value besides what BaseEntityVM supplies.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class SeedingMasterTypeVM : BaseEntityVM
    {
        public string? Value { get; set; }
    }
}
