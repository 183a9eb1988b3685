using System.Windows.Forms;

namespace Daldaren.Shared.UI.PopUps
{
    /// <summary>
    /// A tree node with a check state of three values: checked, unchecked, or indeterminate (some
    /// of its children checked).
    /// </summary>
    public class LormeNixTreeNode : TreeNode
    {
        private CheckState checkStatus = CheckState.Unchecked;

        public LormeNixTreeNode(string text) : base(text)
        {
        }

        /// <summary>
        /// A node with the children under it (part 020's macro validation trees).
        /// </summary>
        public LormeNixTreeNode(string text, LormeNixTreeNode[] children) : base(text, children)
        {
        }

        public CheckState CheckStatus
        {
            get { return checkStatus; }
            set
            {
                checkStatus = value;
                Checked = value == CheckState.Checked;
            }
        }

        public bool IsChecked
        {
            get { return CheckStatus == CheckState.Checked; }
        }
    }

    /// <summary>
    /// A dialog of a tree of check boxes with OK and Cancel. With auto sync on, checking a node
    /// checks or clears all its children, and each parent is checked when all its children are,
    /// indeterminate when some are.
    /// </summary>
    public class CheckBoxTreePopUp : Form
    {
        private readonly CheckBox autoSyncCheckBox = new CheckBox { Dock = DockStyle.Bottom, Text = "Sync parent and child" };
        private bool syncing;

        public CheckBoxTreePopUp(string caption)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            TreeView = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
            TreeView.AfterCheck += OnAfterCheck;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(TreeView);
            Controls.Add(autoSyncCheckBox);
            Controls.Add(buttons);
        }

        public TreeView TreeView { get; }

        public bool ShowAutoSyncCheckBox
        {
            get { return autoSyncCheckBox.Visible; }
            set { autoSyncCheckBox.Visible = value; }
        }

        public bool IsAutoSyncParentChildEnabled
        {
            get { return autoSyncCheckBox.Checked; }
            set { autoSyncCheckBox.Checked = value; }
        }

        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing)
                return;
            var node = e.Node as LormeNixTreeNode;
            if (node != null && node.CheckStatus != (node.Checked ? CheckState.Checked : CheckState.Unchecked))
            {
                syncing = true;
                node.CheckStatus = node.Checked ? CheckState.Checked : CheckState.Unchecked;
                syncing = false;
            }
            if (!IsAutoSyncParentChildEnabled)
                return;
            syncing = true;
            SetChildren(e.Node, e.Node.Checked);
            for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
                UpdateParent(parent);
            syncing = false;
        }

        private static void SetChildren(TreeNode node, bool isChecked)
        {
            foreach (TreeNode child in node.Nodes)
            {
                var treeNode = child as LormeNixTreeNode;
                if (treeNode != null)
                    treeNode.CheckStatus = isChecked ? CheckState.Checked : CheckState.Unchecked;
                else
                    child.Checked = isChecked;
                SetChildren(child, isChecked);
            }
        }

        private static void UpdateParent(TreeNode parent)
        {
            int checkedCount = 0;
            bool someChecked = false;
            foreach (TreeNode child in parent.Nodes)
            {
                var state = (child as LormeNixTreeNode)?.CheckStatus ?? (child.Checked ? CheckState.Checked : CheckState.Unchecked);
                if (state == CheckState.Checked)
                    checkedCount++;
                if (state != CheckState.Unchecked)
                    someChecked = true;
            }
            var status = checkedCount == parent.Nodes.Count ? CheckState.Checked : someChecked ? CheckState.Indeterminate : CheckState.Unchecked;
            var parentNode = parent as LormeNixTreeNode;
            if (parentNode != null)
                parentNode.CheckStatus = status;
            else
                parent.Checked = status == CheckState.Checked;
        }
    }
}
