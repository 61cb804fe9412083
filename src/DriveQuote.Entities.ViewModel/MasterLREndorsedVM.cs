/*
 * Carries a single Name in four shapes, where only the view form adds CreatedDate and ModifiedDate
 * and only edit and view derive from BaseEntityVM.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterLREndorsedVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterLREndorsedVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterLREndorsedVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterLREndorsedVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
