using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterSubDepartment : BaseEntity
    {
        public string? Name { get; set; }
        public int MasterDepartmentId { get; set; }
    }
}
