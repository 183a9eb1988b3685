/*
 * Produces the quantity or total-cost text for a piece row, chosen by the converter parameter
 * "Quantity" or "TotalCost", from two values: the owning item and the piece. A wrong value count,
 * no parameter, no piece or any other parameter gives null.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.Helpers;
using LormeNix.Fusion.Model;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Globalization;
using System.Linq;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Items
{
    internal class MaterialQuantityAndTotalCostCalculatorConverter
        : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2 || parameter == null)
            {
                return null;
            }

            Item item = values[0] as Item;
            Piece piece = values[1] as Piece;

            if (piece != null)
            {
                // Without an item, the piece figures are multiplied by 1.
                var totalQuantity = item?.TotalQuantity ?? 1.0F;

                var param = parameter.ToString();
                if (param == "Quantity")
                {
                    // A ply count multiplies when present: 2 plies, quantity 3 and item total 4
                    // give "24".
                    return string.Format("{0}", piece.PlyCount.HasValue ? piece.PlyCount.Value * piece.Quantity * totalQuantity : piece.Quantity * totalQuantity);
                }
                else if (param == "TotalCost")
                {
                    Country selectedCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);

                    // For example, item total 2 and piece total cost 12.50 give 25.00, formatted
                    // as currency for the default country with two decimals.
                    var total_cost = (decimal)totalQuantity * piece.TotalCost;
                    return NumberFormattingHelper.GetFormattedCurrency(selectedCountry, total_cost, 2);
                }
            }
            return null;
        }
    }
}
