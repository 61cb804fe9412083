/*
 * Defines the read, create, edit and view shapes for a complaint type with one Type value; the
 * read shape derives from LogUpdateVM, and the view shape adds date strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterComplaintTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterComplaintTypeVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterComplaintTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterComplaintTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
