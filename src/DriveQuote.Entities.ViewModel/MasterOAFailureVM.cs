/*
 * Holds one Type string in four shapes: full on LogUpdateVM, create with no base, and edit and
 * view on BaseEntityVM, with view adding text dates.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterOAFailureVM : LogUpdateVM
    {
        public string? Type { get; set; }
    }
    public class CreateMasterOAFailureVM
    {
        public string? Type { get; set; }
    }
    public class EditMasterOAFailureVM : BaseEntityVM
    {
        public string? Type { get; set; }
    }
    public class ViewMasterOAFailureVM : BaseEntityVM
    {
        public string? Type { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
