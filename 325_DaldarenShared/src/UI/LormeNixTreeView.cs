using System.Windows.Forms;

// The suite's check box tree (the macro recorder's validation and licence snapshot lists; written
// from part 020's callers; no part declares it).
namespace Daldaren.Shared.UI
{
    /// <summary>
    /// How a LormeNixTreeView shows check boxes.
    /// </summary>
    public enum LormeNixTreeViewCheckType
    {
        None,
        CheckBox,
        eMultipleCheckboxEnabled
    }

    /// <summary>
    /// A TreeView with check boxes whose parents and children can follow each other: checking a
    /// node checks or clears its subtree, and a parent is checked when its children are (all of
    /// them, or any with EnableMultiCheckState).
    /// </summary>
    public class LormeNixTreeView : TreeView
    {
        private LormeNixTreeViewCheckType checkBoxMode = LormeNixTreeViewCheckType.None;
        private bool syncing;

        public LormeNixTreeViewCheckType CheckBoxMode
        {
            get { return checkBoxMode; }
            set
            {
                checkBoxMode = value;
                CheckBoxes = value != LormeNixTreeViewCheckType.None;
            }
        }

        /// <summary>
        /// True to make a node's check state follow to its children and up to its parents.
        /// </summary>
        public bool AutoSyncParentChild { get; set; }

        /// <summary>
        /// True for a parent to count as checked when any of its children is.
        /// </summary>
        public bool EnableMultiCheckState { get; set; }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (AutoSyncParentChild && !syncing && e.Node != null)
            {
                syncing = true;
                try
                {
                    SetChildren(e.Node, e.Node.Checked);
                    UpdateParents(e.Node.Parent);
                }
                finally
                {
                    syncing = false;
                }
            }
            base.OnAfterCheck(e);
        }

        private static void SetChildren(TreeNode node, bool isChecked)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = isChecked;
                SetChildren(child, isChecked);
            }
        }

        private void UpdateParents(TreeNode parent)
        {
            while (parent != null)
            {
                bool all = true;
                bool any = false;
                foreach (TreeNode child in parent.Nodes)
                {
                    all &= child.Checked;
                    any |= child.Checked;
                }
                parent.Checked = EnableMultiCheckState ? any : all;
                parent = parent.Parent;
            }
        }
    }
}
