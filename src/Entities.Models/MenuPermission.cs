/*
 * Pairs a role with a menu and a view flag.
 */
namespace Entities.Models
{
    public class MenuPermission : BaseEntity
    {
        public int RoleId { get; set; }
        public int MenuId { get; set; }
        public bool IsView { get; set; }
    }
}
