/*
 * Shows the material description of an item's piece for any value implementing IItemDataProvider.
 * A value of another type, or a missing piece or material, yields an empty string.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Globalization;

namespace LormeNix.Projects.UI.Converters
{
	public class ItemToMaterialDescriptionConverter : OneWayToTargetValueConverter
	{
		#region TargetValueConverter

		/// <summary>
		/// Converts item into Material description
		/// </summary>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if ((value is IItemDataProvider))
			{
				IItemDataProvider item = (IItemDataProvider)value;

				if (item.Piece != null && item.Piece.Material != null)
				{
					return item.Piece.Material.Description;
				}
			}
			return string.Empty;
		}
		#endregion
	}
}
