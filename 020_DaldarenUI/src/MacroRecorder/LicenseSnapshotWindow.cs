/*
 * Shows a modal dialog with a checkable tree of license options and returns the checked ones. The
 * constructor adds the caller's root nodes to the tree, then keeps a flattened list of every node
 * and colors each node by its license state. After an OK close, GetSelectedLicenses reads the
 * checked nodes from that list. Pressing OK with a default license checked brings up a warning,
 * and choosing Cancel keeps the dialog open.
 */
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;
using Daldaren.Shared.UI.PopUps;

namespace MacroRecorder
{
    public class LicenseSnapshotWindow : Form
    {
        /// <summary>
        /// Snapshot taken once in the constructor, so nodes added to the tree later are not seen by
        /// the selection or OK checks.
        /// </summary>
        private List<LormeNixTreeNode> allNodes;
        private IContainer components;
        private LormeNixTreeView Selection;
        private Panel panel1;
        private Button ButtonOK;
        private Button ButtonCancel;

        public LicenseSnapshotWindow(List<LormeNixTreeNode> licenseOptions)
        {
            InitializeComponent();
            this.Selection.Nodes.AddRange(licenseOptions.ToArray());
            this.allNodes = LicenseSnapshotWindow.FlattenNodes(this.Selection.Nodes);
        }

        /// <summary>
        /// Walks depth-first and lists each parent before its descendants: a root A with children B
        /// (which holds D) and C gives A, B, D, C. Nodes whose Tag is not an IMacroLicenseInfo are
        /// still listed but keep their colors.
        /// </summary>
        private static List<LormeNixTreeNode> FlattenNodes(TreeNodeCollection nodes)
        {
            List<LormeNixTreeNode> nodeList = new List<LormeNixTreeNode>();
            // Every node must be a LormeNixTreeNode, or this cast throws.
            foreach (LormeNixTreeNode node in nodes)
            {
                IMacroLicenseInfo tag = node.Tag as IMacroLicenseInfo;
                if (tag != null)
                {
                    if (tag.IsEnabled)
                    {
                        node.ForeColor = Color.DarkGreen;
                    }
                    else
                    {
                        node.ForeColor = Color.IndianRed;
                    }
                    if (tag.IsDefaultNode)
                    {
                        node.BackColor = Color.LightGray;
                    }
                }
                nodeList.Add(node);
                nodeList.AddRange(LicenseSnapshotWindow.FlattenNodes(node.Nodes));
            }
            return nodeList;
        }

        // Method to return the selected options for the license object
        public IEnumerable<IMacroLicenseInfo> GetSelectedLicenses()
        {
            // The query is deferred, so IsChecked is read when the caller enumerates the result,
            // not when this method returns.
            return from a in this.allNodes
                   where a.IsChecked && a.Tag is IMacroLicenseInfo
                   select a.Tag as IMacroLicenseInfo;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // If no checked license is a default one, the button's OK result stands and the dialog
            // closes.
            if (!this.allNodes.Where(a => { return a.IsChecked && a.Tag is IMacroLicenseInfo; }).Select(a => { return a.Tag as IMacroLicenseInfo; })
                .Any(a => { return a.IsDefaultNode; }))
            {
                return;
            }
            MessageButtons val = DisplayPropertiesBaseMessaging.ShowMessage(
                    WarningProperties.PriorityLevel.Critical,
                    "You have selected licenses that are already on/off by default. Continuing will have unnecessary performance implications. Do you want to continue?",
                    "Default Licenses Selected",
                    MessageButtons.ShowOKCancel,
                    "Auto Tester Default License Warning"
                );
            if (val == MessageButtons.Cancel)
            {
                // The OK button has already set the form's result to OK, so resetting it to None
                // cancels the close.
                DialogResult = DialogResult.None;
            }
        }

        private void LicenseSnapshotWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Blocks any close attempted while no result is set, which keeps the dialog open after
            // the warning is cancelled.
            if (DialogResult == DialogResult.None)
            {
                e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 40-pixel bottom padding on panel1 leaves room below the tree for the two
        /// bottom-right buttons.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Selection = new Daldaren.Shared.UI.LormeNixTreeView();
            panel1 = new System.Windows.Forms.Panel();
            ButtonOK = new System.Windows.Forms.Button();
            ButtonCancel = new System.Windows.Forms.Button();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // Selection
            // 
            Selection.AutoSyncParentChild = true;
            Selection.CheckBoxMode = Daldaren.Shared.UI.LormeNixTreeViewCheckType.eMultipleCheckboxEnabled;
            Selection.Dock = System.Windows.Forms.DockStyle.Fill;
            Selection.EnableMultiCheckState = true;
            Selection.ImageIndex = 0;
            Selection.Location = new System.Drawing.Point(10, 10);
            Selection.Name = "Selection";
            Selection.SelectedImageIndex = 0;
            Selection.ShowLines = false;
            Selection.ShowNodeToolTips = true;
            Selection.Size = new System.Drawing.Size(283, 497);
            Selection.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Controls.Add(ButtonOK);
            panel1.Controls.Add(ButtonCancel);
            panel1.Controls.Add(Selection);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 40);
            panel1.Size = new System.Drawing.Size(303, 547);
            panel1.TabIndex = 1;
            // 
            // ButtonOK
            // 
            ButtonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            ButtonOK.Location = new System.Drawing.Point(137, 513);
            ButtonOK.Name = "ButtonOK";
            ButtonOK.Size = new System.Drawing.Size(75, 23);
            ButtonOK.TabIndex = 1;
            ButtonOK.Text = "OK";
            ButtonOK.Click += ButtonOK_Click;
            ButtonOK.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.Location = new System.Drawing.Point(218, 513);
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.Size = new System.Drawing.Size(75, 23);
            ButtonCancel.TabIndex = 2;
            ButtonCancel.Text = "Cancel";
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // LicenseSnapshotWindow
            // 
            AcceptButton = ButtonOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = ButtonCancel;
            ClientSize = new System.Drawing.Size(303, 547);
            Controls.Add(panel1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(190, 175);
            Name = "LicenseSelect";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Select Licenses";
            FormClosing += LicenseSnapshotWindow_FormClosing;
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
