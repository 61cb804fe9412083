/*
 * Defines the read, create, edit and view shapes for a document type with one Type value; the edit
 * and view shapes derive from BaseEntityVM, and the view shape adds date strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDocumentTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterDocumentTypeVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterDocumentTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterDocumentTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
