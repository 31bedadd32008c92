/*
 * Represents one page in the selectable page tree; children nest in Items to form the hierarchy.
 */
using System.Collections.Generic;

namespace LorreRel.RWSModels;


public class TreeViewNode
{
    public int Id { get; set; }
    public int? Parent { get; set; }
    public string Text { get; set; }
    public string? ItemType { get; set; }

    /// <summary>
    /// Items starts as an empty list, so children can be added without a null check; HasChildren is
    /// set on its own, separately from Items.
    /// </summary>
    public List<TreeViewNode> Items { get; set; } = new List<TreeViewNode>();
    public bool IsChecked { get; set; } = false;
    public bool Expanded { get; set; } = false;
    public bool HasChildren { get; set; } = false;
}
