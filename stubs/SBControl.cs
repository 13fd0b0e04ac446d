// Stand-in for the RPG Developer Bakin editor's SBControl library: the controls that the plugin names.
using System.ComponentModel;
using System.Windows.Forms;

namespace SBControl
{
    public class SBTreeView : TreeView
    {
        public static object getNodeTag(TreeNode node) => node?.Tag;
    }

    public class SBContextMenuStrip : ContextMenuStrip
    {
        public SBContextMenuStrip(IContainer container) : base(container)
        {
        }
    }

    public class SBPropertyGrid
    {
    }
}

namespace SBControl.SBDataGridView
{
    public class SBDataGridView
    {
    }

    public class SBDataGridViewExtender
    {
    }
}
