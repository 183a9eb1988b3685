/*
 * Builds a display label for an item by joining its name, its description and, for stock-length
 * material, its measured length, with " - " between the parts. Exactly four bound values are
 * expected, but only the first, the item, is read. A null array returns UnsetValue, and a
 * different count returns it after a debug assertion. A missing item gives an empty string. Items
 * that are not individual, composite or aggregate get only their trimmed name.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Units.UI;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converts item into a string label
	/// </summary>
	public sealed class ItemLabelConverter : OneWayToTargetMultiValueConverter
	{
		#region MultiValueConverter

		/// <summary>
		/// Converts object to string label
		/// </summary>
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null)
			{
				return DependencyProperty.UnsetValue;
			}

			if (values.Length != 4)
			{
				Debug.Assert(false, "The number of values is unexpected in the ItemLabelConverter.");
				return DependencyProperty.UnsetValue;
			}

			string itemLabel = string.Empty;

			//Item name
			var item = values[0] as Item;
			if (item != null)
			{
				itemLabel = item.Name.Trim();

				var individualItem = item as IndividualItem;
				var compositeItem = item as CompositeItem;
				var aggregateItem = item as AggregateItem;

				if (individualItem == null && compositeItem == null && aggregateItem == null)
				{
					return itemLabel;
				}

				//Item description
				itemLabel = ConcatenateLabelParts(itemLabel, String.IsNullOrWhiteSpace(item.Description) ? string.Empty : item.Description.Trim());
				// Composite and aggregate items stop after the description, so only individual
				// items can receive a length.
				if ((compositeItem != null) || (aggregateItem != null))
				{
					return itemLabel;
				}

				//Item length
				var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
				// The item manager decides whether the piece is stock-length material. Only then
				// is the measurement formatted through the units LengthConverter with the "Small"
				// parameter.
				if (itemManagerBC.IsStockLengthMaterial(individualItem))
				{
					var itemLength = new LengthConverter().Convert(individualItem.Piece.ActualMeasurement, targetType, "Small", culture);
					// A null or UnsetValue length is skipped, which leaves the label as name and
					// description.
					if (itemLength != null && itemLength != DependencyProperty.UnsetValue)
					{
						itemLabel = ConcatenateLabelParts(itemLabel, itemLength.ToString().Trim());
					}
				}
			}

			return itemLabel;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Concatenates two strings with a separator only between the two
		/// </summary>
		/// <param name="part1">First part</param>
		/// <param name="part2">Second part</param>
		/// <returns>The string made from concatenation of both strings with a separator only between them</returns>
		private string ConcatenateLabelParts(string part1, string part2)
		{
			string concatenatedPart = part1;
			if (String.IsNullOrWhiteSpace(part2) == false)
			{
				if (String.IsNullOrWhiteSpace(part1))
				{
					concatenatedPart = part2;
				}
				else if (string.Compare(part1, part2, true) != 0)
				{
					concatenatedPart = part1 + Separator + part2;
				}
			}
			return concatenatedPart;
		}

		#endregion

		#region Fields

		private const string Separator = " - ";

		#endregion
	}
}
