using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties.Options;

// The dialog in which the user picks options (the option review grid command's form, which the
// main window makes from its step and shows modally): no part held it; written from that call.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// Shows the job's options as a tree of check boxes, each ticked as chosen; OK keeps the ticks
    /// as the choice, Cancel leaves it.
    /// </summary>
    public class SelectOptionsDlg : Form
    {
        private readonly TreeView tree = new TreeView { CheckBoxes = true, Dock = DockStyle.Fill };

        public SelectOptionsDlg(DisplayExportOptionProperties properties)
        {
            Text = properties.DisplayPropertyName;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(tree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            tree.Nodes.Add(Node(properties.OptionContainer));
            tree.ExpandAll();
            FormClosing += (sender, args) =>
            {
                if (DialogResult == DialogResult.OK)
                    Keep(tree.Nodes[0]);
            };
        }

        private static TreeNode Node(DisplayExportOptionItem item)
        {
            var node = new TreeNode(item.Name) { Tag = item, Checked = item.Selected };
            foreach (DisplayExportOptionItem child in item.Children)
                node.Nodes.Add(Node(child));
            return node;
        }

        private static void Keep(TreeNode node)
        {
            ((DisplayExportOptionItem)node.Tag).Selected = node.Checked;
            foreach (TreeNode child in node.Nodes)
                Keep(child);
        }
    }
}
