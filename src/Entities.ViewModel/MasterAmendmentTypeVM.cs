/*
 * Moves amendment type records in four shapes that share IsAttachmentVerify, ShortName and Type.
 * Only the list shape adds CreatedDate and ModifiedDate, held as ready text rather than DateTime;
 * the create shape has no base class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterAmendmentTypeVM : LogUpdateVM
    {
        /// <summary>
        /// It is a non-nullable bool, so a request that omits it binds false.
        /// </summary>
        public bool IsAttachmentVerify { get; set; }
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class CreateMasterAmendmentTypeVM
    {
        public bool IsAttachmentVerify { get; set; }
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class EditMasterAmendmentTypeVM : BaseEntityVM
    {
        public bool IsAttachmentVerify { get; set; }
        public string? ShortName { get; set; }
        public string? Type { get; set; }
    }
    public class ViewMasterAmendmentTypeVM : BaseEntityVM
    {
        public bool IsAttachmentVerify { get; set; }
        public string? ShortName { get; set; }
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
