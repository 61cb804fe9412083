/*
 * Holds the Name of a MasterSEWFOCSupply entry in four shapes, where create has no base class,
 * edit and view derive from BaseEntityVM, and only view carries dates.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSEWFOCSupplyVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterSEWFOCSupplyVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterSEWFOCSupplyVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterSEWFOCSupplyVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
