/*
 * Maps one user to one role, with the role loadable as a navigation.
 */
namespace Entities.Models
{
    public class UserRoleMapping : BaseEntity
    {
        public int UserId { get; set; }
        public int RoleId { get; set; }
        public Role? Role { get; set; }
    }
}
