/*
 * Carries a country's Name in by-id, create, edit and list shapes; the list shape adds created and
 * modified dates as text, and create has no base class.
 */
using DriveQuote.Entities.ViewModel;

namespace Entities.ViewModel
{
    public class MasterCountryVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterCountryVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterCountryVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterCountryVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
