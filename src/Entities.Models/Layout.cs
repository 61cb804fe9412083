/*
 * Ties a page name and a field name to one user id.
 */
namespace Entities.Models
{
    public class Layout : BaseEntity
    {
        public int UserId { get; set; }
        public string? PageName { get; set; }
        public string? Field { get; set; }
    }
}
