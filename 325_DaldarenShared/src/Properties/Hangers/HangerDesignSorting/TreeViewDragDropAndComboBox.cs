namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
	using Daldaren.Shared.UI;
	using LormeNix.Utilities;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Tree of sort criteria that the user reorders by dragging root nodes and edits through a
	/// drop-down combo box placed over a criterion's sub node.
	/// </summary>
	public class TreeViewDragDropAndComboBox : TreeView
	{
		// Fields
		Bitmap _backbuffer;
		readonly DragDropEffects _dragMode = DragDropEffects.Move;
		DropDownTreeNode _currentNodeComboBox;

		// CTORs
		public TreeViewDragDropAndComboBox()
		{
			// Enable theme style.
			Win32Helper.EnableTreeViewThemeStyle(this);

			// Set the allow drop property to true.
			this.AllowDrop = true;  
		}

		#region Protected base class overrides

		/// <summary>
		/// The combo box is added to this control only while it is open, and HideComboBox removes
		/// it again and unhooks its handlers.
		/// </summary>
		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			if(e.Node is DropDownTreeNode)
			{
				// Get the current node.
				_currentNodeComboBox = (DropDownTreeNode)e.Node;

				// Add the combo box into the controls collection.
				this.Controls.Add(_currentNodeComboBox.ComboBox);

				// Add the bounds of the combo box as whatever the node text's bounds are.
				_currentNodeComboBox.ComboBox.SetBounds(_currentNodeComboBox.Bounds.X - 1, _currentNodeComboBox.Bounds.Y - 2, _currentNodeComboBox.Bounds.Width + 25, _currentNodeComboBox.Bounds.Height);

				// Ensure that we designate the combo box's events.
				_currentNodeComboBox.ComboBox.SelectedValueChanged += ComboBox_SelectedValueChanged;
				// Both handlers are unhooked in HideComboBox, so each open adds them once and a
				// repeated click does not stack them.
				_currentNodeComboBox.ComboBox.DropDownClosed += ComboBox_DropDownClosed;

				// Pre-show the combobox.
				_currentNodeComboBox.ComboBox.Show();

				// Automatically drop down the combobox.
				_currentNodeComboBox.ComboBox.DroppedDown = true;
			}

			// Now execute the base.
			base.OnNodeMouseClick(e);

		}

		/// <summary>
		/// Scrolling would move the nodes away from the combo box's fixed bounds, so it is closed
		/// first.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Ensure that we hide the combo box if it is visible.
			HideComboBox();

			// Execute the base.
			base.OnMouseWheel(e);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Start the drag operation.
			this.DoDragDrop(e.Item, _dragMode);
		}

		/// <summary>
		/// The reorder happens live while dragging, not on drop, so the node follows the cursor as
		/// it moves.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			// Check to see if the given node exists.
			if(e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
			{
				// Retrieve the node that we want to drag.
				TreeNode draggedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

				// Obtain the drop point.
				Point dropTargetPoint = this.PointToClient(new Point(e.X, e.Y));

				// Obtain the node result.
				TreeNode dropResultNode = this.GetNodeAt(dropTargetPoint);

				// Check to see if we have some proper nodes.
				if(dropResultNode != null)
				{
					// Automatically collapse both the dragged node and the drop result node.
					dropResultNode.Collapse();
					// Collapsing keeps the row positions steady, so GetNodeAt and the indexes
					// below refer to the rows the user sees.
					draggedNode.Collapse();

					// Check to see if both nodes are valid and different.
					if(dropResultNode != draggedNode && draggedNode.Parent != dropResultNode)
					{
						// Create an index variable.
						int index;

						// Check to see if we can drop at the current index, or whether we are dropping above.
						if(dropResultNode.Index > draggedNode.Index)
						{
							// Dragging downward, the target's current index lands after the target,
							// because removing the dragged node first shifts every later index down by one.
							index = dropResultNode.Index;
						}
						else
						{
							// Dragging upward, the target's index is unaffected by the removal, so
							// the node takes its place and pushes it down.
							index = dropResultNode.Index;
						}

						// Remove the node that we are dragging.
						draggedNode.Remove();

						// Add the dragged node back into the hierarchy.
						dropResultNode.TreeView.Nodes.Insert(index, draggedNode);

						// Set the selected node as the dragged node.
						this.SelectedNode = draggedNode;

						// Set the cursor back to the default cursor.
						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			// Set the cursor back to default.
			this.Cursor = Cursors.Default;
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			// Set the effect.
			e.Effect = _dragMode;
		}

		/// <summary>
		/// The back buffer is only created and drawn, so this paints a blank image of the client
		/// size before the base painting.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(_backbuffer == null)
			{
				_backbuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
			}

			Graphics graphics = Graphics.FromImage(_backbuffer); // Get the wrapping graphics object.
			graphics.Dispose(); // Dispose of the graphics object.

			e.Graphics.DrawImageUnscaled(_backbuffer, 0, 0);
			base.OnPaint(e);
		}

		/// <summary>
		/// Skipping the background paint avoids the erase step that would flicker between frames.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Intentionally does nothing, so that double buffering works.
		}

		/// <summary>
		/// The buffer is sized to the old client area, so it is dropped here and rebuilt at the new
		/// size on the next paint.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if(_backbuffer != null)
			{
				_backbuffer.Dispose();
				_backbuffer = null;
			}
			base.OnSizeChanged(e);
		}

		#endregion // Protected base class overrides

		#region Private methods

		private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// Hide the combo box.
			HideComboBox();
		}

		private void ComboBox_DropDownClosed(object sender, EventArgs e)
		{
			// Hide the combo box.
			HideComboBox();
		}

		/// <summary>
		/// Copies the selection into the node text and the parent's criteria pair, and rebuilds the
		/// parent label as "criterion (order)".
		/// </summary>
		private void HideComboBox()
		{
			// Ensure the current combobox node instance is valid.
			if(_currentNodeComboBox != null)
			{
				// Do common stuff on the combo box.
				_currentNodeComboBox.ComboBox.SelectedValueChanged -= ComboBox_SelectedValueChanged;
				_currentNodeComboBox.ComboBox.DropDownClosed -= ComboBox_DropDownClosed;
				// Assumes an item is selected and every item is a ComboBoxItem; a null selection
				// throws here.
				_currentNodeComboBox.Text = ((ComboBoxItem)_currentNodeComboBox.ComboBox.SelectedItem).Text;
				_currentNodeComboBox.ComboBox.Hide();
				_currentNodeComboBox.ComboBox.DroppedDown = false;
				this.Controls.Remove(_currentNodeComboBox.ComboBox);

				//Get the dialog's object.
				HangerDesignCriteriaSubCategoryPair pair = (HangerDesignCriteriaSubCategoryPair)_currentNodeComboBox.Parent.Tag;

				//Get the Sort order.
				pair.SelectedSortOrder = (HangerDesignSortOrder)Enum.Parse(typeof(HangerDesignSortOrder), ((ComboBoxItem)_currentNodeComboBox.ComboBox.SelectedItem).Value.ToString());

				//Update parent node to show U.S.C and U.S.O
				_currentNodeComboBox.Parent.Text = pair.SortCriteria.ExtractDisplayName() + " (" + pair.SelectedSortOrder.ExtractDisplayName() + ")";

				// Pass out the resources.
				_currentNodeComboBox = null;
			}
		}

		#endregion // Private methods
	}
}
