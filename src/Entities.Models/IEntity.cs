/*
 * Declares the id, state flags and audit members shared by entities; BaseEntity implements it and
 * starts IsActive true.
 */
namespace Entities.Models
{
    public interface IEntity
    {
        int Id { get; set; }
        bool IsActive { get; set; }
        bool IsDelete { get; set; }
        int? CreatedBy { get; set; }
        DateTime? CreatedDate { get; set; }
        int? ModifiedBy { get; set; }
        DateTime? ModifiedDate { get; set; }
        int? EditingBy { get; set; }
    }
}
