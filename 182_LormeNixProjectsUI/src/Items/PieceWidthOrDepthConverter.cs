/*
 * Formats a piece's thickness in the "Small" external length unit from three values: item type,
 * thickness and high-density thickness. It returns null for a wrong value count or when the type
 * or thickness is absent.
 */
using LormeNix.Fusion.Resources;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Units;

namespace LormeNix.Projects.UI.Items
{
    public class PieceWidthOrDepthConverter
         : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
            {
                return null;
            }

            var itemType = values[0] as ItemAndPieceType?;
            double? thickness = values[1] as double?;
            var highDensityThickness = values[2] as float?;

            if (itemType.HasValue && thickness.HasValue)
            {
                // For dimension, connection and component items, a present high-density thickness
                // replaces the ordinary one; other types always show the ordinary thickness.
                if (highDensityThickness.HasValue && (itemType == ItemAndPieceType.Dimension || itemType == ItemAndPieceType.Connection || itemType == ItemAndPieceType.Component))
                {
                    thickness = highDensityThickness.Value;
                }
                var lengthConv = new Foundation.Units.UI.LengthConverter();
                lengthConv.ExternalUnits = "Small";
                return lengthConv.Convert(thickness, targetType, parameter, culture);
            }
            return null;
        }
    }
}
