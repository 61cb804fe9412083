/*
 * Links a plant, a complaint type and an employee through three required int ids, with no
 * navigation properties.
 */
using Entities.Models;

namespace PeldaTec.Entities.Models
{
    public class MasterComplaintAdministrator : BaseEntity
    {
        public int MasterPlantId { get; set; }
        public int MasterComplaintTypeId { get; set; }
        public int MasterEmployeeId { get; set; }
    }
}
