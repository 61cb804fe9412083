/*
 * Defines the read, create, edit and view shapes for a MasterCodeofNature record with one Name;
 * only the view shape adds created and modified dates, held as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterCodeofNatureVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterCodeofNatureVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterCodeofNatureVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterCodeofNatureVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
