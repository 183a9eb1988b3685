/*
 * Dialog that shows macro validation options as a checkbox tree and returns the checked ones. The
 * constructor flattens the tree into a list and groups nodes that share a link identifier.
 * Checking a linked node copies its check state to the rest of its group. Checking a node that has
 * a post-selection loader and no children loads its children, then rebuilds the list and groups,
 * so GetSelectedValidations also sees the loaded nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Shared.UI;
using Daldaren.Shared.UI.PopUps;

namespace MacroRecorder
{
	public class ValidationSelect : Form
	{
		List<LormeNixTreeNode> allNodes;
		/// <summary>
		/// Only nodes whose tag has non-null ValidationData and a non-blank LinkedNodeIdentifier
		/// are grouped here.
		/// </summary>
		private Dictionary<string, List<LormeNixTreeNode>> linkedNodes;
		/// <summary>
		/// True while AfterCheck is copying a state to linked nodes, so the events those changes
		/// raise return early.
		/// </summary>
		private bool settingOtherNodes;

		private IContainer components;
		private LormeNixTreeView Selection;
		private Panel panel1;
		private Button ButtonOK;
		private Button ButtonCancel;

		private class UIMacroCallbacks : IUIMacroCallbacks
		{
			public SetWaitCursor Cursor { get; private set; }

			public UIMacroCallbacks()
			{
				Cursor = ValidationSelect.SetWaitCursor;
			}
		}
		public ValidationSelect(List<LormeNixTreeNode> validationOptions)
		{
			InitializeComponent();
			this.Selection.Nodes.AddRange(validationOptions.ToArray());
			this.Selection.AfterCheck += new TreeViewEventHandler(this.Selection_AfterCheck);
			this.linkedNodes = new Dictionary<string, List<LormeNixTreeNode>>();
			this.allNodes = FlattenNodes(this.Selection.Nodes, linkedNodes);
		}

		/// <summary>
		/// Depth-first pre-order, so a parent comes before its children: root A with children B and
		/// C gives [A, B, C].
		/// </summary>
		private static List<LormeNixTreeNode> FlattenNodes(TreeNodeCollection nodes, Dictionary<string, List<LormeNixTreeNode>> linkedNodes)
		{
			var flattened = new List<LormeNixTreeNode>();

			foreach (LormeNixTreeNode node in nodes)
			{
				var vd = node.Tag as IMacroValidationNode;

				if (vd != null && vd.ValidationData != null && !string.IsNullOrWhiteSpace(vd.LinkedNodeIdentifier))
				{
					if (!linkedNodes.ContainsKey(vd.LinkedNodeIdentifier))
					{
						linkedNodes.Add(vd.LinkedNodeIdentifier, new List<LormeNixTreeNode>());
					}

					linkedNodes[vd.LinkedNodeIdentifier].Add(node);
				}

				flattened.Add(node);
				flattened.AddRange(FlattenNodes(node.Nodes, linkedNodes));
			}

			return flattened;
		}

		public IEnumerable<IMacroValidationNode> GetSelectedValidations()
		{
			// Nodes without a validation tag, or whose ValidationData is null, are never returned
			// even when checked.
			return this.allNodes.Where(a => (a.IsChecked && (a.Tag as IMacroValidationNode) != null && (a.Tag as IMacroValidationNode).ValidationData != null)).Select(a => (a.Tag as IMacroValidationNode));
		}

		private void Selection_AfterCheck(object sender, TreeViewEventArgs e)
		{
			var node = e.Node as LormeNixTreeNode;

			if (node != null)
			{
				var vd = e.Node.Tag as IMacroValidationNode;

				if (vd != null)
				{
					if (!this.settingOtherNodes && vd.ValidationData != null &&
						!String.IsNullOrWhiteSpace(vd.LinkedNodeIdentifier) &&
						this.linkedNodes.ContainsKey(vd.LinkedNodeIdentifier))
					{
						this.settingOtherNodes = true;

						CheckState check = node.CheckStatus;
						foreach (var n in this.linkedNodes[vd.LinkedNodeIdentifier])
						{
							if (n != e.Node)
							{
								// An indeterminate state sets Checked to false but still copies
								// the indeterminate CheckStatus.
								n.Checked = check == CheckState.Checked;
								n.CheckStatus = check;
							}
						}

						this.settingOtherNodes = false;
					}
					else if (this.settingOtherNodes)
					{
						return;
					}

					// Loads children only once, because a node that already has children skips
					// this block.
					if (vd.PostSelectionLoad != null && node.Nodes.Count == 0)
					{
						var cb = new UIMacroCallbacks();
						bool childLoaded = false;
						foreach (var n in MacroRecorderControlWindow.CreateTreeNodes(vd.PostSelectionLoad(vd, cb)))
						{
							childLoaded = true;
							node.Nodes.Add(n);
						}

						if (childLoaded)
						{
							// Unchecking raises AfterCheck again, but the node now has children,
							// so loading does not repeat.
							node.Checked = false;
							node.Expand();
							this.linkedNodes = new Dictionary<string, List<LormeNixTreeNode>>();
							this.allNodes = FlattenNodes(this.Selection.Nodes, linkedNodes);
						}

						// Restores the cursor that the loader may have set through SetWaitCursor.
						Cursor.Current = Cursors.Default;
					}
				}
			}
		}

		private static void SetWaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.Selection = new LormeNixTreeView();
			this.panel1 = new Panel();
			this.ButtonOK = new Button();
			this.ButtonCancel = new Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Selection
			// 
			this.Selection.AutoSyncParentChild = true;
			this.Selection.CheckBoxMode = LormeNixTreeViewCheckType.CheckBox;
			this.Selection.Dock = DockStyle.Fill;
			this.Selection.EnableMultiCheckState = true;
			this.Selection.ImageIndex = 0;
			this.Selection.Location = new Point(10, 10);
			this.Selection.Name = "Selection";
			this.Selection.SelectedImageIndex = 0;
			this.Selection.ShowLines = false;
			this.Selection.ShowNodeToolTips = true;
			this.Selection.Size = new Size(283, 497);
			this.Selection.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ButtonOK);
			this.panel1.Controls.Add(this.ButtonCancel);
			this.panel1.Controls.Add(this.Selection);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new Padding(10, 10, 10, 40);
			this.panel1.Size = new Size(303, 547);
			this.panel1.TabIndex = 1;
			// 
			// ButtonOK
			// 
			this.ButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.ButtonOK.DialogResult = DialogResult.OK;
			this.ButtonOK.Location = new Point(137, 513);
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.Size = new Size(75, 23);
			this.ButtonOK.TabIndex = 1;
			this.ButtonOK.Text = "OK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.ButtonCancel.DialogResult = DialogResult.Cancel;
			this.ButtonCancel.Location = new Point(218, 513);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new Size(75, 23);
			this.ButtonCancel.TabIndex = 2;
			this.ButtonCancel.Text = "Cancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// ValidationSelect
			// 
			this.AcceptButton = this.ButtonOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new Size(303, 547);
			this.Controls.Add(this.panel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(190, 175);
			this.Name = "ValidationSelect";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Validation";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
