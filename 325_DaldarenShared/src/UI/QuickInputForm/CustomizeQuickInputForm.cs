using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.Shared.UI.QuickInputForm
{
    /// <summary>
    /// The dialog that customizes the quick command list (part 020's settings command): each group
    /// of the list (CommandTree.QuickCommand) with every command it can hold, those it holds
    /// checked and in their order. OK makes the checked commands, in the order shown, the group's;
    /// Restore Defaults asks for the default list instead (RestoreDefaults).
    /// </summary>
    public class CustomizeQuickInputForm : Form
    {
        private readonly Dictionary<Guid, Command> allCommands;
        private TreeView treeCommands;
        private Button buttonUp;
        private Button buttonDown;
        private Button buttonRestore;
        private Button buttonOK;
        private Button buttonCancel;

        public CustomizeQuickInputForm(Dictionary<Guid, Command> allCommands)
        {
            this.allCommands = allCommands ?? new Dictionary<Guid, Command>();
            InitializeComponent();
            FillTree();
        }

        /// <summary>
        /// The user asked for the default quick command list.
        /// </summary>
        public bool RestoreDefaults { get; private set; }

        /// <summary>
        /// A node per group; under it the group's commands first (checked, in their order), then
        /// the other commands the group's command lists (unchecked).
        /// </summary>
        private void FillTree()
        {
            treeCommands.BeginUpdate();
            foreach (CommandItem group in CommandTree.QuickCommand)
            {
                TreeNode groupNode = new TreeNode(group.DisplayName) { Tag = group };
                List<Guid> held = new List<Guid>();
                foreach (CommandItem item in group)
                {
                    if (item.Command == null)
                        continue;
                    groupNode.Nodes.Add(new TreeNode(item.DisplayName) { Tag = item.Command, Checked = true });
                    held.Add(item.CommandID);
                }
                if (group.Command != null)
                {
                    foreach (Command subCommand in group.Command.SubCommands.GetValidCommandNodes())
                    {
                        Command known;
                        if (subCommand == null || held.Contains(subCommand.UniqueID) || !allCommands.TryGetValue(subCommand.UniqueID, out known))
                            continue;
                        groupNode.Nodes.Add(new TreeNode(known.DisplayNameWithoutHotkey) { Tag = known, Checked = false });
                        held.Add(known.UniqueID);
                    }
                }
                groupNode.Checked = groupNode.Nodes.Cast<TreeNode>().Any(n => n.Checked);
                treeCommands.Nodes.Add(groupNode);
            }
            treeCommands.ExpandAll();
            treeCommands.EndUpdate();
        }

        /// <summary>
        /// Each group keeps its checked commands in the order shown.
        /// </summary>
        private void ApplyToQuickCommands()
        {
            foreach (TreeNode groupNode in treeCommands.Nodes)
            {
                CommandItem group = groupNode.Tag as CommandItem;
                if (group == null || group.Items == null)
                    continue;
                group.Items.Clear();
                foreach (TreeNode node in groupNode.Nodes)
                {
                    Command command = node.Tag as Command;
                    if (node.Checked && command != null)
                        group.Items.Add(new CommandItem(CommandTree.ItemStyle.Small, true, null, command.UniqueID, command, group.Items.Count, null, true, false));
                }
            }
        }

        private void MoveSelected(int step)
        {
            TreeNode node = treeCommands.SelectedNode;
            if (node == null || node.Parent == null)
                return;
            TreeNode parent = node.Parent;
            int index = node.Index + step;
            if (index < 0 || index >= parent.Nodes.Count)
                return;
            parent.Nodes.Remove(node);
            parent.Nodes.Insert(index, node);
            treeCommands.SelectedNode = node;
        }

        private void treeCommands_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checking a group checks or clears all its commands.
            if (e.Action != TreeViewAction.Unknown && e.Node.Parent == null)
            {
                foreach (TreeNode child in e.Node.Nodes)
                    child.Checked = e.Node.Checked;
            }
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            RestoreDefaults = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            ApplyToQuickCommands();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.treeCommands = new TreeView();
            this.buttonUp = new Button();
            this.buttonDown = new Button();
            this.buttonRestore = new Button();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.treeCommands.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.treeCommands.CheckBoxes = true;
            this.treeCommands.HideSelection = false;
            this.treeCommands.Location = new Point(12, 12);
            this.treeCommands.Name = "treeCommands";
            this.treeCommands.Size = new Size(300, 360);
            this.treeCommands.AfterCheck += new TreeViewEventHandler(this.treeCommands_AfterCheck);
            this.buttonUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonUp.Location = new Point(322, 12);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new Size(110, 23);
            this.buttonUp.Text = "Move Up";
            this.buttonUp.Click += new EventHandler(this.buttonUp_Click);
            this.buttonDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDown.Location = new Point(322, 41);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new Size(110, 23);
            this.buttonDown.Text = "Move Down";
            this.buttonDown.Click += new EventHandler(this.buttonDown_Click);
            this.buttonRestore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRestore.Location = new Point(322, 80);
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.Size = new Size(110, 23);
            this.buttonRestore.Text = "Restore Defaults";
            this.buttonRestore.Click += new EventHandler(this.buttonRestore_Click);
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(276, 384);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(357, 384);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(444, 419);
            this.Controls.Add(this.treeCommands);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonRestore);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "CustomizeQuickInputForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Customize Quick Input";
            this.ResumeLayout(false);
        }
    }
}
