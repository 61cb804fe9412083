/*
 * A menu entry with an optional parent id, a link, an icon and a sort order.
 */
namespace Entities.Models
{
    public class Menu : BaseEntity
    {
        public int? ParentId { get; set; }
        public string? Name { get; set; }
        public string? Link { get; set; }
        public string? Icon { get; set; }
        public int Sorting { get; set; }
    }
}
