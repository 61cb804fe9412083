/*
 * Defines the read, create, edit and view shapes for a department with one Name; only the view
 * shape adds created and modified dates, held as strings.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterDepartmentVM : LogUpdateVM
    {
        public string? Name { get; set; }
    }
    public class CreateMasterDepartmentVM
    {
        public string? Name { get; set; }
    }
    public class EditMasterDepartmentVM : BaseEntityVM
    {
        public string? Name { get; set; }
    }
    public class ViewMasterDepartmentVM : BaseEntityVM
    {
        public string? Name { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
