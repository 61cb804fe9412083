/*
 * Holds a region Name as full record, create input, edit input and view, where the view alone adds
 * creation and modification dates as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterRegionVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterRegionVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterRegionVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterRegionVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
