using System.Collections;
using System.Drawing;
using System.Windows.Forms;

// A tree view with more than one selected node (the job tree; written from part 020's callers; no
// part declares it).
namespace LormeNix.UI
{
    /// <summary>
    /// A TreeView whose SelectedNodes hold the selection: a click selects the node, a Ctrl+click
    /// adds or removes it, a Shift+click adds the nodes between it and the last clicked one. The
    /// selected nodes are drawn highlighted.
    /// </summary>
    public class TreeViewMS : TreeView
    {
        private ArrayList selectedNodes;
        private TreeNode lastNode;

        public TreeViewMS()
        {
            selectedNodes = new Selection(this);
        }

        /// <summary>
        /// The selected nodes, drawn highlighted again at each change (the job tree adds and removes
        /// nodes itself as the job's selection changes).
        /// </summary>
        private sealed class Selection : ArrayList
        {
            private readonly TreeViewMS tree;

            internal Selection(TreeViewMS tree)
            {
                this.tree = tree;
            }

            public override int Add(object value)
            {
                int index = base.Add(value);
                tree.Repaint();
                return index;
            }

            public override void Remove(object obj)
            {
                base.Remove(obj);
                tree.Repaint();
            }

            public override void Clear()
            {
                base.Clear();
                tree.Repaint();
            }
        }

        /// <summary>
        /// The node a Shift+click range starts from: the last node clicked without Shift, or the
        /// node a derived tree put into the selection itself (the job tree, from the model).
        /// </summary>
        protected TreeNode m_firstNode;

        public ArrayList SelectedNodes
        {
            get { return selectedNodes; }
        }

        /// <summary>
        /// Makes the node the only selected one.
        /// </summary>
        public void SelectNode(TreeNode node)
        {
            selectedNodes.Clear();
            if (node != null)
            {
                selectedNodes.Add(node);
                lastNode = node;
            }
        }

        /// <summary>
        /// Removes every node and the selection.
        /// </summary>
        public virtual void Clear()
        {
            selectedNodes.Clear();
            lastNode = null;
            Nodes.Clear();
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            bool ctrl = (ModifierKeys & Keys.Control) == Keys.Control;
            // The control's own selection is not used for a node already in a multiple selection.
            if (ctrl && selectedNodes.Contains(e.Node))
            {
                e.Cancel = true;
                selectedNodes.Remove(e.Node);
            }
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            bool ctrl = (ModifierKeys & Keys.Control) == Keys.Control;
            bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            if (ctrl)
            {
                if (!selectedNodes.Contains(e.Node))
                    selectedNodes.Add(e.Node);
            }
            else if (shift && (m_firstNode ?? lastNode) != null && (m_firstNode ?? lastNode).Parent == e.Node.Parent)
            {
                TreeNodeCollection siblings = e.Node.Parent != null ? e.Node.Parent.Nodes : Nodes;
                int from = siblings.IndexOf(m_firstNode ?? lastNode);
                int to = siblings.IndexOf(e.Node);
                if (from > to)
                {
                    int t = from;
                    from = to;
                    to = t;
                }
                for (int i = from; i <= to; i++)
                    if (!selectedNodes.Contains(siblings[i]))
                        selectedNodes.Add(siblings[i]);
            }
            else
            {
                selectedNodes.Clear();
                selectedNodes.Add(e.Node);
            }
            lastNode = e.Node;
            if (!shift)
                m_firstNode = e.Node;
        }

        /// <summary>
        /// Draws the nodes and all below them unselected (a derived tree may keep its own colours).
        /// </summary>
        protected virtual void RemovePaintFromALLNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.BackColor = BackColor;
                node.ForeColor = ForeColor;
                RemovePaintFromALLNodes(node.Nodes);
            }
        }

        /// <summary>
        /// Draws every node unselected, then the selected ones highlighted.
        /// </summary>
        private void Repaint()
        {
            RemovePaintFromALLNodes(Nodes);
            foreach (TreeNode node in selectedNodes)
            {
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
            }
        }
    }
}
