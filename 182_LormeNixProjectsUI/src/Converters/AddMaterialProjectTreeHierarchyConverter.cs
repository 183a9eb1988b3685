using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter for the treeview in the AddMaterialToJob dialog.  The Dictionary contains the hierarchy of
	/// selected items already applied to the project, while the Item is any item that can possibly be applied
	/// to the project.
	/// </summary>
	public class AddMaterialProjectTreeHierarchyConverter : OneWayToTargetMultiValueConverter
	{
		/// <summary>
		/// Expects exactly two values: an Item first and a dictionary of hierarchy text keyed by
		/// item Id second. Any other count throws rather than returning a fallback.
		/// </summary>
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null || values.Length != 2)
			{
				throw new ArgumentException("values should contain an Item and an itemsProjectTreeHierarchy Dictionary.");
			}

			// While either binding is still unresolved, the target is left unset instead of
			// casting a placeholder.
			if (values.Contains(DependencyProperty.UnsetValue))
			{
				return DependencyProperty.UnsetValue;
			}

			var item = (Item)values[0];

			var itemsProjectTreeHierarchy = ((IDictionary<Guid, string>)values[1]);

			// An item not yet applied to the project has no entry, so the target is left unset.
			string hierarchy;
			return itemsProjectTreeHierarchy.TryGetValue(item.Id, out hierarchy) ? (object)hierarchy : DependencyProperty.UnsetValue;
		}
	}
}
