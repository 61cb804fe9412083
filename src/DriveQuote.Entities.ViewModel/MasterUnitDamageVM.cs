/*
 * Carries a unit damage Name in four shapes: full on LogUpdateVM, create with no base, and edit
 * and view on BaseEntityVM, with the view adding text dates.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterUnitDamageVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterUnitDamageVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterUnitDamageVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterUnitDamageVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
