/*
 * Formats the actual measurement of an item's only piece as a length. It does so only when the
 * item is an individual or aggregate item with exactly one piece whose material the materials cost
 * API reports as stock-length. Every other input, including null, yields an empty string.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Units.UI;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{
    public class ActualLengthConverter : LengthConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // An IndividualItem is tried first, then an AggregateItem; any other type leaves the
            // reference null and falls through to the empty result.
            Item itemWrapper = value as IndividualItem;
            if (itemWrapper == null)
            {
                itemWrapper = value as AggregateItem;
            }

            if (itemWrapper != null && itemWrapper.Pieces != null && itemWrapper.Pieces.Count == 1)
            {
                var piece = itemWrapper.Pieces[0];

                if (MaterialApi.Costs.IsStockLengthMaterial(piece.Material))
                {
                    return base.Convert(piece.ActualMeasurement, targetType, parameter, culture);
                }
            }

            return string.Empty;
        }
    }
}
