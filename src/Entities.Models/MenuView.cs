/*
 * Shapes a menu tree: each child menu carries its parent id, name, icon and sort order, and a list
 * of leaf entries with a name and a link.
 */
namespace Entities.Models
{
    public class MenuView
    {
        public List<ChildMenu>? ChildData { get; set; }
    }
    public class ChildMenu
    {
        public int? ParentId { get; set; }
        public string? MenuName { get; set; }
        public string? Icon { get; set; }
        public int Sorting { get; set; }
        public List<LeafData>? LeafData { get; set; }
    }
    public class LeafData
    {
        public string? SubMenuName { get; set; }
        public string? Link { get; set; }
    }
}
