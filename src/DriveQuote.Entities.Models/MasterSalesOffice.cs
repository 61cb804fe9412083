/*
 * Sales office under one branch, with code, name, address, sales group, email and its employee
 * mappings.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterSalesOffice : BaseEntity
    {
        public int MasterBranchId { get; set; }
        public MasterBranch? MasterBranch { get; set; }
        public string? SapCode { get; set; }
        public string? Name { get; set; }
        public string? Address { get; set; }
        public string? SalesGroup { get; set; }
        public string? Email { get; set; }
        /// <summary>
        /// Holds mapping rows, not integers, and starts as an empty list.
        /// </summary>
        public ICollection<MappingSalesOfficeEmployeeEmail> EmployeeIds { get; set; } = new List<MappingSalesOfficeEmployeeEmail>();
    }
}
