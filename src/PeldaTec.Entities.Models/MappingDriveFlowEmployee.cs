/*
 * Maps an employee to a sub-department, with optional branch and department ids and a default
 * flag; only the employee has a navigation property.
 */
using DriveQuote.Entities.Models;
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MappingDriveFlowEmployee : BaseEntity
    {
        public int MasterEmployeeId { get; set; }
        public MasterEmployee? MasterEmployee { get; set; }
        public int? MasterBranchId { get; set; }
        public int? MasterDepartmentId { get; set; }
        public int MasterSubDepartmentId { get; set; }
        public bool IsDefault { get; set; }
    }
}
