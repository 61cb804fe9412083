/*
 * View-model shapes of a sub-department record. MasterSubDepartmentVM adds a delete flag and a
 * DepartmentName to LogUpdateVM. CreateMasterSubDepartment holds only the department id and name.
 * The edit and view shapes add BaseEntityVM's members, and the view one also carries
 * DepartmentName and both dates as strings.
 */
using DriveQuote.Entities.ViewModel;

namespace PeldaTec.Entities.ViewModel
{
    public class MasterSubDepartmentVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? DepartmentName { get; set; }
        public int MasterDepartmentId { get; set; }
        public string? Name { get; set; }
    }
    public class CreateMasterSubDepartment
    {
        public int MasterDepartmentId { get; set; }
        public string? Name { get; set; }
    }
    public class EditMasterSubDepartment : BaseEntityVM
    {
        public int MasterDepartmentId { get; set; }
        public string? Name { get; set; }
    }
    public class ViewMasterSubDepartment : BaseEntityVM
    {
        public int MasterDepartmentId { get; set; }
        public string? Name { get; set; }
        public string? DepartmentName { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
}
