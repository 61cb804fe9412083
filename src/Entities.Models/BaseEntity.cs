/*
 * Supplies entities that derive from it with the id, active and delete flags and audit fields
 * IEntity requires; new instances start active and not deleted.
 */
namespace Entities.Models
{
    public abstract class BaseEntity : IEntity
    {
        public int Id { get; set; }
        public bool IsActive { get; set; } = true;
        public bool IsDelete { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public int? EditingBy { get; set; }
    }
}
