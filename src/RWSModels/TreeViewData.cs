/*
 * Carries the page tree in two shapes: nested nodes for tree view and flat rows for table view.
 */
using System.Collections.Generic;

namespace LorreRel.RWSModels
{
    public class TreeViewData
    {
        public IEnumerable<TreeViewNode> JsonItem { get; set; }
        public IEnumerable<TreeViewNodeSingleNode> TableViewItem { get; set; }
    }
}
