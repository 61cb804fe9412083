/*
 * Carries one GST term text in by-id, create, edit and list shapes; the list shape adds created
 * and modified dates as text, and create has no base class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterGSTTermsVM : LogUpdateVM
    {
        public string? Term { get; set; }
    }
    public class CreateMasterGSTTermsVM
    {
        public string? Term { get; set; }
    }
    public class EditMasterGSTTermsVM : BaseEntityVM
    {
        public string? Term { get; set; }
    }
    public class ViewMasterGSTTermsVM : BaseEntityVM
    {
        public string? Term { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
