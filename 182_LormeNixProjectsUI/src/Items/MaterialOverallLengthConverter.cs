/*
 * Multi-value converter that picks which overall length to show for an item and formats it in the
 * "Small" external length unit. It expects exactly three values in order: item type, the item's
 * overall length and the material's overall length, and either length may be absent.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Units.UI;

namespace LormeNix.Projects.UI.Items
{
    public class MaterialOverallLengthConverter
        : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object result = DependencyProperty.UnsetValue;
            // A wrong count or a first value that is not an ItemAndPieceType returns
            // DependencyProperty.UnsetValue, which tells WPF to use the binding's fallback value.
            if (values == null || values.Length != 3)
            {
                return result;
            }
            var itemType = values[0] as ItemAndPieceType?;
            if (!itemType.HasValue)
            {
                return result;
            }
            float? itemOverallLength = values[1] as float?;
            float? materialOverallLength = values[2] as float?;
            var lengthConverter = new LormeNix.Foundation.Units.UI.LengthConverter
            {
                ExternalUnits = "Small"
            };
            // Components show the item's own length, the listed material-based types show the
            // material length, and any other type, such as Operation, keeps UnsetValue.
            switch (itemType.Value)
            {
                case ItemAndPieceType.Component:
                    result = lengthConverter.Convert(itemOverallLength, targetType, parameter, culture);
                    break;
                case ItemAndPieceType.Dimension:
                case ItemAndPieceType.Tag:
                case ItemAndPieceType.Connection:
                case ItemAndPieceType.Accessory:
                case ItemAndPieceType.Sheet:
                case ItemAndPieceType.Plate:
                case ItemAndPieceType.Process:
                    result = lengthConverter.Convert(materialOverallLength, targetType, parameter, culture);
                    break;
            }
            return result;
        }
    }
}
