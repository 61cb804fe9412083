/*
 * Holds a sub attachment Type under a parent attachment type by MasterAttachmentTypeId. The read
 * shapes add the parent's AttachmentType text, and the full record adds IsDelete.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSubAttachmentTypeVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? AttachmentType { get; set; }
        /// <summary>
        /// Int key defaulting to 0, and create and edit send only this id, not the name.
        /// </summary>
        public int MasterAttachmentTypeId { get; set; }
        public string? Type { get; set; }
    }
    public class CreateMasterSubAttachmentTypeVM
    {
        public int MasterAttachmentTypeId { get; set; }
        public string? Type { get; set; }
    }
    public class EditMasterSubAttachmentTypeVM : BaseEntityVM
    {
        public int MasterAttachmentTypeId { get; set; }
        public string? Type { get; set; }
    }
    public class ViewMasterSubAttachmentTypeVM : BaseEntityVM
    {
        public int MasterAttachmentTypeId { get; set; }
        public string? Type { get; set; }
        public string? AttachmentType { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
