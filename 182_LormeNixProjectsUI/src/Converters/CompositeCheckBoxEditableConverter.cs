/*
 * Decides whether a composite item's checkbox is editable from its ItemAndPieceType and quantity:
 * ResiJoist and load-bearing items never are, others only with a quantity above zero. Any failure,
 * such as a quantity not boxed as float, gives false.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
	public class CompositeCheckBoxEditableConverter : OneWayToTargetMultiValueConverter
    {
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var type = (ItemAndPieceType)values[0];
				var quantity = (float)values[1];

				switch (type)
				{
					case ItemAndPieceType.ResiJoistItem: case ItemAndPieceType.LoadBearingItem:
						return false;
					default:
						if (quantity > 0)
						{
							return true;
						}
						break;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
    }
}
