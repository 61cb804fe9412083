/*
 * Holds a role name besides the base entity fields.
 */
namespace Entities.Models
{
    public class Role : BaseEntity
    {
        public string? RoleName { get; set; }
    }
}
