/*
 * Flat form of a tree node for table view: it has no child list, and it gives the parent's ID and
 * name instead.
 */
namespace LorreRel.RWSModels
{
    public class TreeViewNodeSingleNode
    {
        public int Id { get; set; }
        public int? Parent { get; set; }
        public string Text { get; set; }
        public bool IsChecked { get; set; } = false;
        public string? ParentName { get; set; }
        public string? ItemType { get; set; }
    }
}
