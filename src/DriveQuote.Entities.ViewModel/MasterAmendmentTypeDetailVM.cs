/*
 * Defines the shapes used to read, create, edit and view an amendment type detail, each linked to
 * its parent by MasterAmendmentTypeId. The create shape has no base class, the edit and view
 * shapes derive from BaseEntityVM, and the read shape derives from LogUpdateVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterAmendmentTypeDetailVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? AmendmentType { get; set; }
        public int MasterAmendmentTypeId { get; set; }
        public string? Type { get; set; }
        public string? Comment { get; set; }
        public string? ShortName { get; set; }
    }
    public class CreateMasterAmendmentTypeDetailVM
    {
        public int MasterAmendmentTypeId { get; set; }
        public string? Type { get; set; }
        public string? Comment { get; set; }
        public string? ShortName { get; set; }
    }
    public class EditMasterAmendmentTypeDetailVM : BaseEntityVM
    {
        public int MasterAmendmentTypeId { get; set; }
        public string? Type { get; set; }
        public string? Comment { get; set; }
        public string? ShortName { get; set; }
    }
    public class ViewMasterAmendmentTypeDetailVM : BaseEntityVM
    {
        public int MasterAmendmentTypeId { get; set; }
        public string? Type { get; set; }
        public string? Comment { get; set; }
        public string? ShortName { get; set; }
        public string? AmendmentType { get; set; }
        /// <summary>
        /// The view shape carries its dates as strings rather than as DateTime values.
        /// </summary>
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
