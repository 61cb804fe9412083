/*
 * Describes a sales office with SapCode, Name, Address, SalesGroup, Email, its branch by
 * MasterBranchId and a list of linked employees. Create and edit take only these inputs. The full
 * record and MasterSalesOfficeViewVM also carry Branch and Region names and MasterRegionId, and
 * the full record adds IsDelete.
 */
namespace DriveQuote.Entities.ViewModel
{
    public class MasterSalesOfficeVM : LogUpdateVM
    {
        public bool IsDelete { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? SalesGroup { get; set; }
        public string? Email { get; set; }
        public int MasterBranchId { get; set; }
        /// <summary>
        /// Initialised to an empty list, so on a new instance it is empty rather than null even
        /// when no employees are sent.
        /// </summary>
        public List<SalesOfficeEmployeeEmail> EmployeeIds { get; set; } = new();
        public string? Branch { get; set; }
        public string? Region { get; set; }
        /// <summary>
        /// Region is not an input on create or edit and appears only on the read shapes.
        /// </summary>
        public int MasterRegionId { get; set; }
    }
    public class CreateMasterSalesOfficeVM
    {
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? SalesGroup { get; set; }
        public string? Email { get; set; }
        public int MasterBranchId { get; set; }
        public List<SalesOfficeEmployeeEmail> EmployeeIds { get; set; } = new();
    }
    public class EditMasterSalesOfficeVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? SalesGroup { get; set; }
        public string? Email { get; set; }
        public int MasterBranchId { get; set; }
        public List<SalesOfficeEmployeeEmail> EmployeeIds { get; set; } = new();
    }
    public class MasterSalesOfficeViewVM : BaseEntityVM
    {
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? SalesGroup { get; set; }
        public string? Email { get; set; }
        public int MasterBranchId { get; set; }
        public List<SalesOfficeEmployeeEmail> EmployeeIds { get; set; } = new();
        public string? Branch { get; set; }
        public string? Region { get; set; }
        public int MasterRegionId { get; set; }
        public string? CreatedDate { get; set; }
        public string? ModifiedDate { get; set; }
    }
    /// <summary>
    /// Wraps one MasterEmployeeId per entry, so the EmployeeIds lists hold objects, not bare ints.
    /// </summary>
    public class SalesOfficeEmployeeEmail
    {
        public int MasterEmployeeId { get; set; }
    }
}
