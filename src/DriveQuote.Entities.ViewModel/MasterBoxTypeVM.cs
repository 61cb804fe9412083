/*
 * Defines the read, create, edit and view shapes for a box type with one Name; only the view shape
 * adds created and modified dates, held as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterBoxTypeVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterBoxTypeVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterBoxTypeVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterBoxTypeVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
