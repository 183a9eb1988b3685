using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Converter to create a view w/ respect to a specific <see cref="ApplicationSelectionListItem"/>.
	/// </summary>
	public sealed class StructureCategoryItemsSourceConverter : IMultiValueConverter
	{

		/// <summary>
		/// Converts the specified object into a view.
		/// </summary>
		/// <param name="values">The values to use to create the view.</param>
		/// <param name="targetType">The target type of the content.</param>
		/// <param name="parameter">The parameter used in the conversion.</param>
		/// <param name="culture">The culture of the application.</param>
		/// <returns>A view that reflects the contents of the <see cref="ApplicationSelectionListItem"/>.</returns>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Two values are expected: the selected item, then the current list view. Any other
			// shape gives UnsetValue, so the binding uses its fallback.
			if (values.Length == 2)
			{
				ApplicationSelectionListItem item = values[0] as ApplicationSelectionListItem;
				if (item != null)
				{
					ListCollectionView collection = values[1] as ListCollectionView;
					if (collection != null)
					{
						// The item is already in the collection, do not add it again.
						if (collection.Contains(item))
						{
							return collection;
						}

						// Add the item to the collection and return a refreshed content.
						List<ApplicationSelectionListItem> list = collection.OfType<ApplicationSelectionListItem>().ToList();
						list.Add(item);
						// Sorting by ItemOrder puts the added item in its usual place. For
						// example, orders 1 and 3 plus an added 2 give 1, 2, 3.
						return list.OrderBy(x => x.ItemOrder).ToList();	// Make sure to refresh the collection.
					}
				}
			}

			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <param name="value">Not implemented.</param>
		/// <param name="targetTypes">Not implemented.</param>
		/// <param name="parameter">Not implemented.</param>
		/// <param name="culture">Not implemented.</param>
		/// <exception cref="NotImplementedException">Not implemented.</exception>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

	}

}
