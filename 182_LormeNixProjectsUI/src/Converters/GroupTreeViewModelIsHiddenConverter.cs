/*
 * Decides whether a tree node is hidden from the node's view model and two flags. values[1] is the
 * hide-empty-invoices flag, and values[2] hides Project and Loose groupings when it is false. The
 * parameter must be a GroupType, and any other parameter or value shape returns UnsetValue. The
 * checks run in a fixed order, so an earlier rule decides the result before later rules are
 * reached.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.Projects.UI.Converters
{
	public class GroupTreeViewModelIsHiddenConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(parameter is GroupType) ||
				values == null ||
				values.Length != 3 ||
				!(values[0] is TreeViewModel) ||
				!(values[1] is bool) ||
				!(values[2] is bool))
			{
				return DependencyProperty.UnsetValue;
			}

			GroupingViewModel groupingViewModel = values[0] as GroupingViewModel;
			if (groupingViewModel != null)
			{
				if (!(bool)values[2])
				{
					if (groupingViewModel.GroupType == GroupType.Project || groupingViewModel.GroupType == GroupType.Loose)
					{
						return true;
					}
				}
			}

			bool isHideEmptyInvoices = (bool)values[1];
			if (groupingViewModel != null && groupingViewModel.GroupType == GroupType.Invoice)
			{
				// An invoice grouping is hidden when any child invoice group is system managed, or
				// whenever the hide flag is on.
				return groupingViewModel.Children.Any(x => (x.GetModel() as InvoiceGroup)?.IsSystemManaged ?? false) || isHideEmptyInvoices;
			}

			GroupViewModel groupViewModel = values[0] as GroupViewModel;
			if (!isHideEmptyInvoices)
			{
				if (groupViewModel != null && groupViewModel.GroupType == GroupType.Invoice)
				{
					return (((groupViewModel.GetModel()) as InvoiceGroup).IsSystemManaged);
				}
				return false;
			}
			else
			{
				GroupType groupType = (GroupType)parameter;
				GroupType? currentGroupType = null;
				if (groupingViewModel != null)
				{
					currentGroupType = groupingViewModel.GroupType;
				}
				else if (groupViewModel != null)
				{
					currentGroupType = groupViewModel.GroupType;
				}

				// With the flag on, only nodes whose type equals the parameter are hidden; with
				// parameter Invoice, an Invoice group is hidden but a Delivery group is not.
				return (currentGroupType == groupType) && isHideEmptyInvoices;
			}
		}
	}
}
