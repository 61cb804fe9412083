/*
 * Stores a named sub-department under a required department id, along with its navigation
 * property.
 */
using DriveQuote.Entities.Models;
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterSubDepartment : BaseEntity
    {
        public int MasterDepartmentId { get; set; }
        public MasterDepartment? MasterDepartment { get; set; }
        public string? Name { get; set; }
    }
}
