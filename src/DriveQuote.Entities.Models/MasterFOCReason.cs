/*
 * FOC reason name tied to one department, with a warranty criteria value stored as a string.
 */
using Entities.Models;

namespace DriveQuote.Entities.Models
{
    public class MasterFOCReason : BaseEntity
    {
        public string? Name { get; set; }
        public int MasterDepartmentId { get; set; }
        public MasterDepartment? MasterDepartment { get; set; }
        public string? SeedingWarrantyCriteriaValue { get; set; }
    }
}
