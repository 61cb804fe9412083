/*
 * Defines the read, create, edit and view shapes for a complaint document type with one Name; the
 * edit and view shapes derive from BaseEntityVM, and the view shape adds dates as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterComplaintDocumentTypeVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterComplaintDocumentTypeVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterComplaintDocumentTypeVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterComplaintDocumentTypeVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
