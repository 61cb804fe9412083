/*
 * Carries a rejection Name in four shapes: a LogUpdateVM-based full record, a base-less create
 * input, and BaseEntityVM-based edit and view, with the view adding text dates.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterRejectionVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterRejectionVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterRejectionVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterRejectionVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
