using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

// The tree node with a three-state check box (checked, unchecked, partly checked), and the tree
// that draws and toggles those boxes (written from part 020's callers: the visibility switch tree,
// the search and view group chooser; no part declares them).
namespace Daldaren.Shared.UI
{
    /// <summary>
    /// A tree node whose check box has three states. The state is shown by the tree's state
    /// images (index = (int)Status); a node without a check box shows none.
    /// </summary>
    public class MultiStateTreeNode : TreeNode, IComparable
    {
        /// <summary>
        /// The states of a node's check box (the int values are the ones the switch data keeps).
        /// </summary>
        public enum CheckStatus
        {
            Unchecked = 0,
            Checked = 1,
            Indeterminate = 2
        }

        protected CheckStatus status = CheckStatus.Unchecked;
        protected bool hasCheckBox = true;

        public MultiStateTreeNode()
        {
            UpdateStateImage();
        }

        public MultiStateTreeNode(string text) : base(text)
        {
            UpdateStateImage();
        }

        public MultiStateTreeNode(string text, TreeNode[] children) : base(text, children)
        {
            UpdateStateImage();
        }

        public MultiStateTreeNode(string text, int imageIndex, int selectedImageIndex) : base(text, imageIndex, selectedImageIndex)
        {
            UpdateStateImage();
        }

        /// <summary>
        /// The state of the node's check box.
        /// </summary>
        public CheckStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                UpdateStateImage();
            }
        }

        /// <summary>
        /// False for a node shown without a check box.
        /// </summary>
        public bool HasCheckBox
        {
            get { return hasCheckBox; }
            set
            {
                hasCheckBox = value;
                UpdateStateImage();
            }
        }

        /// <summary>
        /// The next state of a click: a checked box clears, any other is checked.
        /// </summary>
        public virtual CheckStatus NextStatus()
        {
            return status == CheckStatus.Checked ? CheckStatus.Unchecked : CheckStatus.Checked;
        }

        public override object Clone()
        {
            MultiStateTreeNode node = (MultiStateTreeNode)base.Clone();
            node.status = status;
            node.hasCheckBox = hasCheckBox;
            node.UpdateStateImage();
            return node;
        }

        /// <summary>
        /// Orders nodes by their text.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            TreeNode other = obj as TreeNode;
            if (other == null)
                return 1;
            return string.Compare(Text, other.Text, StringComparison.CurrentCulture);
        }

        private void UpdateStateImage()
        {
            StateImageIndex = hasCheckBox ? (int)status : -1;
        }
    }

    /// <summary>
    /// A tree of MultiStateTreeNode: draws their three-state boxes as state images and toggles a
    /// box on a click on it or on the space bar, raising AfterCheck with the node.
    /// </summary>
    public class MultiStateTreeView : TreeView
    {
        public MultiStateTreeView()
        {
            CheckBoxes = false;
            StateImageList = CreateStateImages();
        }

        /// <summary>
        /// Sets the node's state as a click does, and each box above it to that of the boxes under
        /// it (partly checked where they differ), then raises AfterCheck with the node and with each
        /// box above that changed.
        /// </summary>
        public void ToggleNode(MultiStateTreeNode node, TreeViewAction action)
        {
            if (node == null || !node.HasCheckBox)
                return;
            TreeViewCancelEventArgs before = new TreeViewCancelEventArgs(node, false, action);
            OnBeforeCheck(before);
            if (before.Cancel)
                return;
            node.Status = node.NextStatus();
            var changed = new List<MultiStateTreeNode> { node };
            for (var parent = node.Parent as MultiStateTreeNode; parent != null; parent = parent.Parent as MultiStateTreeNode)
            {
                MultiStateTreeNode.CheckStatus[] under = parent.Nodes.OfType<MultiStateTreeNode>().Select(child => child.Status).Distinct().ToArray();
                MultiStateTreeNode.CheckStatus status = under.Length == 1 ? under[0] : MultiStateTreeNode.CheckStatus.Indeterminate;
                if (status == parent.Status)
                    break;
                parent.Status = status;
                changed.Add(parent);
            }
            foreach (MultiStateTreeNode checkedNode in changed)
                OnAfterCheck(new TreeViewEventArgs(checkedNode, action));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            MultiStateTreeNode node = e.Node as MultiStateTreeNode;
            if (node == null || e.Button != MouseButtons.Left)
                return;
            TreeViewHitTestInfo hit = HitTest(e.Location);
            if (hit.Location == TreeViewHitTestLocations.StateImage)
                ToggleNode(node, TreeViewAction.ByMouse);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Space && SelectedNode is MultiStateTreeNode)
            {
                ToggleNode((MultiStateTreeNode)SelectedNode, TreeViewAction.ByKeyboard);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The three box images, in the order of CheckStatus.
        /// </summary>
        private static ImageList CreateStateImages()
        {
            ImageList images = new ImageList();
            images.ImageSize = new Size(16, 16);
            foreach (MultiStateTreeNode.CheckStatus s in new[] { MultiStateTreeNode.CheckStatus.Unchecked, MultiStateTreeNode.CheckStatus.Checked, MultiStateTreeNode.CheckStatus.Indeterminate })
            {
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    Rectangle box = new Rectangle(2, 2, 12, 12);
                    g.FillRectangle(Brushes.White, box);
                    g.DrawRectangle(Pens.Black, box);
                    if (s == MultiStateTreeNode.CheckStatus.Checked)
                    {
                        using (Pen pen = new Pen(Color.Black, 2))
                            g.DrawLines(pen, new[] { new Point(4, 8), new Point(7, 11), new Point(12, 4) });
                    }
                    else if (s == MultiStateTreeNode.CheckStatus.Indeterminate)
                    {
                        g.FillRectangle(Brushes.Gray, new Rectangle(5, 5, 7, 7));
                    }
                }
                images.Images.Add(bmp);
            }
            return images;
        }
    }
}
