/*
 * Defines the read, create, edit and view shapes for a complaint cause code with one Code value;
 * the create shape has no base class, and only the view shape adds date strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterComplaintCodeForCauseVM : LogUpdateVM
    {
        public string? Code { get; set; }
    }
    public class CreateMasterComplaintCodeForCauseVM
    {
        public string? Code { get; set; }
    }
    public class EditMasterComplaintCodeForCauseVM : BaseEntityVM
    {
        public string? Code { get; set; }
    }
    public class ViewMasterComplaintCodeForCauseVM : BaseEntityVM
    {
        public string? Code { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
