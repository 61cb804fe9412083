/*
 * Defines the read, create, edit and view shapes for a category with one Name; the create shape
 * has no base class, and the edit and view shapes derive from BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCategoryVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterCategoryVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterCategoryVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterCategoryVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
