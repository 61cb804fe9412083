/*
 * Holds a tax class Name in the four master shapes, where the create input has no base class and
 * only the view carries CreatedDate and ModifiedDate.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterTaxClassVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterTaxClassVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterTaxClassVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterTaxClassVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
