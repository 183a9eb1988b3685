/*
 * Lets an Actipro TreeListBox show a tree of comparison descriptors. The tree asks this adapter
 * whether an item can have children and what they are, and reads or writes expansion and selection
 * through ComparisonDescriptor properties. Items cannot be dragged or edited, never report
 * loading, and can always be selected. Items that are not descriptors read as collapsed and
 * unselected, have no path, and are ignored by the setters.
 */
using LormeNix.Reporting.DesignerModel.ComparisonEngine;
using ActiproSoftware.Windows.Controls.Grids;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Reporting.View.Designer
{
	public class ReportComparisonItemAdapter : TreeListBoxItemAdapter
	{
		public ReportComparisonItemAdapter()
		{
			// These property names must match the descriptor properties that the getters and
			// setters below use.
			this.IsExpandedPath = "IsExpanded";
			this.IsSelectedPath = "IsSelected";
		}

		public override bool CanHaveChildren(TreeListBox ownerControl, object item)
		{
			// Only ComparisonItemDescriptor items get an expander; every other item is a leaf.
			return item is ComparisonItemDescriptor;
		}

		public override IEnumerable GetChildren(TreeListBox ownerControl, object item)
		{
			var descriptor = item as ComparisonItemDescriptor;
			// If the item is not a ComparisonItemDescriptor, the cast gets null and null is
			// returned instead of an exception.
			return ((ComparisonDescriptor)descriptor)?.Children;
		}

		public override bool GetIsDraggable(TreeListBox ownerControl, object item)
		{
			return false;
		}

		public override bool GetIsEditable(TreeListBox ownerControl, object item)
		{
			// Return true to indicate the item can be edited.
			return false;
		}

		public override bool GetIsEditing(TreeListBox ownerControl, object item)
		{
			// Return true to indicate the item is being edited.
			return false;
		}

		public override bool GetIsExpanded(TreeListBox ownerControl, object item)
		{
			var descriptor = item as ComparisonDescriptor;
			return descriptor != null && descriptor.IsExpanded;
		}

		public override bool GetIsLoading(TreeListBox ownerControl, object item)
		{
			return false;
		}

		public override bool GetIsSelectable(TreeListBox ownerControl, object item)
		{
			return true;
		}

		public override bool GetIsSelected(TreeListBox ownerControl, object item)
		{
			var descriptor = item as ComparisonDescriptor;
			return descriptor != null && descriptor.IsSelected;
		}

		public override string GetPath(TreeListBox ownerControl, object item)
		{
			var descriptor = item as ComparisonDescriptor;
			return descriptor?.Path;
		}

		public override void SetIsExpanded(TreeListBox ownerControl, object item, bool value)
		{
			var descriptor = item as ComparisonDescriptor;
			// Items that are not descriptors are ignored, so the tree's request has no effect on
			// them.
			if (descriptor != null)
			{
				descriptor.IsExpanded = value;
			}
		}

		public override void SetIsSelected(TreeListBox ownerControl, object item, bool value)
		{
			var descriptor = item as ComparisonDescriptor;
			if (descriptor != null)
			{
				descriptor.IsSelected = value;
			}
		}
	}
}
