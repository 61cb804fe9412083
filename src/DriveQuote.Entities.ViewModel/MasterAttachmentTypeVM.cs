/*
 * Defines the read, create, edit and view shapes for an attachment type with one Type value; the
 * create shape has no base class, so it carries no Id.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterAttachmentTypeVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterAttachmentTypeVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterAttachmentTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterAttachmentTypeVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
