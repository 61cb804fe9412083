/*
 * Carries a nature root cause's Name in by-id, create, edit and list shapes; the list shape adds
 * created and modified dates as text, and create has no base class.
 */
using DriveQuote.Entities.ViewModel;

namespace PeldaTec.Entities.ViewModel
{
    public class MasterNatureRootCauseVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterNatureRootCauseVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterNatureRootCauseVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterNatureRootCauseVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
