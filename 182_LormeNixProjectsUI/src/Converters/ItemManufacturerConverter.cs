using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converts an item into a manufacturer void the case of multiple ones
	/// </summary>
	public class ItemManufacturerConverter : IValueConverter
	{
		#region IValueConverter

		/// <summary>
		/// Convert Item to Manufacturer 
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var individualItem = value as IndividualItem;
			// An individual item without a piece falls to the empty result, not to the composite
			// branch.
			if (individualItem != null && individualItem.Piece != null)
			{
				var proprietaryMaterial = individualItem.Piece.Material as IProprietaryMaterial;
				if (proprietaryMaterial != null)
				{
					var manufacturer = proprietaryMaterial.Manufacturer;
					if (manufacturer != null)
					{
						return manufacturer.Name;
					}
				}
			}
			else
			{
				var compositeItem = value as CompositeItem;
				if (compositeItem != null && compositeItem.CompositePiece != null)
				{
					// If all children are of the same manufacturer return the name. Otherwise return nothing
					var manufacturers = compositeItem.CompositePiece.Pieces.Select(x => x.Material).OfType<IProprietaryMaterial>().ToList();
					if (manufacturers.Any())
					{
						var firstManufacturer = manufacturers.First().Manufacturer;
						// Returns a name only when every proprietary piece shares the first one's
						// manufacturer id; mixed manufacturers, or a first without a manufacturer,
						// give an empty string.
						if (firstManufacturer != null && manufacturers.All(x => x.ManufacturersId == firstManufacturer.Id))
						{
							return firstManufacturer.Name;
						}
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Convert Manufacturer to Item (not supported) 
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
