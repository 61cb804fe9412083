/*
 * Defines the read, create, edit and view shapes for an application record with a single Name;
 * only the view shape adds created and modified dates, held as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterApplicationVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterApplicationVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterApplicationVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterApplicationVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
