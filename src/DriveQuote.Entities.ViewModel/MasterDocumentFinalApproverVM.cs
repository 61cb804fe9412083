/*
 * Defines the read, create, edit and view shapes that pair a DocumentType with a FinalApprover,
 * both held as strings rather than ids. The create shape has no base class, and the view shape
 * adds created and modified dates as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDocumentFinalApproverVM : LogUpdateVM
    {
        public string? DocumentType { get; set; }
        public string? FinalApprover { get; set; }
    }
    public class CreateMasterDocumentFinalApproverVM
    {
        public string? DocumentType { get; set; }
        public string? FinalApprover { get; set; }
    }
    public class EditMasterDocumentFinalApproverVM : BaseEntityVM
    {
        public string? DocumentType { get; set; }
        public string? FinalApprover { get; set; }
    }
    public class ViewMasterDocumentFinalApproverVM : BaseEntityVM
    {
        public string? DocumentType { get; set; }
        public string? FinalApprover { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
