/*
 * Builds the cost-rate text for a piece: the formatted cost followed by a per-unit suffix that
 * depends on the piece's costing basis. The cost is formatted as currency for the default country
 * with two decimals. Per-piece and unrecognised bases show that cost alone. Volume, length, weight
 * and area bases append the current unit scheme's price-unit symbol, while box and unit bases
 * append a resource phrase built from the currency symbol. Null or non-Piece input gives an empty
 * string.
 */
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Globalization;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Linq;
using LormeNix.Fusion.Model;
using LormeNix.Common.UI.Helpers;

namespace LormeNix.Projects.UI.Items
{
    internal class PieceRateConverter
        : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value == null)
            {
                return string.Empty;
            }
            var piece = value as Piece;
            if (piece != null)
            {
                // The default country drives both the formatted cost and the currency symbol; "$"
                // is used when no number format is found for it.
                var selectedCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
                var numberFormatInfo = NumberFormattingHelper.GetNumberFormatInfoUsingCountryName(selectedCountry);
                var currencySymbol = numberFormatInfo != null ? numberFormatInfo.CurrencySymbol : "$";
                var cost = NumberFormattingHelper.GetFormattedCurrency(selectedCountry, piece.Cost, 2);
                switch (piece.BasedUnitsType)
                {
                    case CostingUnitBaseType.Piece:
                        return cost;
                    case CostingUnitBaseType.Nominal_Volume:
                    case CostingUnitBaseType.Actual_Volume:
                        // Volume rates use the scheme's "Large" external unit, while length and
                        // weight below use "Small".
                        var pricePerVolume = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PricePerVolumeMeasurementUnit>("Large");
                        var selectedPricePerVolume = UnitsAPI.Instance.GetUnitSymbol(pricePerVolume.MeasurementUnit).GetDisplayString(UnitSymbolFormat.Short);
                        // When the unit symbol lacks the country's currency symbol, every
                        // occurrence of the symbol's first character is replaced by the currency
                        // symbol's first character, so the suffix shows the local currency; the
                        // length, weight and area cases repeat this step.
                        if(selectedPricePerVolume.IndexOf(currencySymbol) == -1)
                        {
                            selectedPricePerVolume = selectedPricePerVolume.Replace(selectedPricePerVolume[0], currencySymbol[0]);
                        }
                        // Resource.ListPiece_Rate supplies the wording around the unit symbol, and
                        // the result is appended after the formatted cost.
                        return cost + string.Format(Resource.ListPiece_Rate, selectedPricePerVolume);
                    case CostingUnitBaseType.Length:
                        var pricePerLengthUnit = LormeNix.Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LormeNix.Foundation.Units.PricePerLengthMeasurementUnit>("Small");
                        var selectedPricePerLength = LormeNix.Foundation.Units.UnitsAPI.Instance.GetUnitSymbol(pricePerLengthUnit.MeasurementUnit).GetDisplayString(LormeNix.Foundation.Units.UnitSymbolFormat.Short);
                        if(selectedPricePerLength.IndexOf(currencySymbol) == -1)
                        {
                            selectedPricePerLength = selectedPricePerLength.Replace(selectedPricePerLength[0], currencySymbol[0]);
                        }
                        return cost + string.Format(Resource.ListPiece_Rate, selectedPricePerLength);
                    case CostingUnitBaseType.Box:
                        // Box and unit rates have no unit symbol, so their resource strings
                        // receive only the currency symbol.
                        return cost + string.Format(Resource.ListPiece_RateBox, currencySymbol);
                    case CostingUnitBaseType.Unit:
                        return cost + string.Format(Resource.ListPiece_RatePiece, currencySymbol);
                    case CostingUnitBaseType.Weight:
                        var pricePerWeightUnit = LormeNix.Foundation.Units.UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LormeNix.Foundation.Units.PricePerWeightMeasurementUnit>("Small");
                        var selectedPricePerWeight = LormeNix.Foundation.Units.UnitsAPI.Instance.GetUnitSymbol(pricePerWeightUnit.MeasurementUnit).GetDisplayString(LormeNix.Foundation.Units.UnitSymbolFormat.Short);
                        if(selectedPricePerWeight.IndexOf(currencySymbol) == -1)
                        {
                            selectedPricePerWeight = selectedPricePerWeight.Replace(selectedPricePerWeight[0], currencySymbol[0]);
                        }
                        return cost + string.Format(Resource.ListPiece_Rate, selectedPricePerWeight);
                    case CostingUnitBaseType.Area:
                        LormeNix.Foundation.Units.ExternalUnit<PricePerAreaMeasurementUnit> externalUnit;
                        // Sheet materials are priced per "Small" area unit, and all other
                        // materials per "Large" area unit.
                        if(piece.Material is ISheet)
                        {
                            externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PricePerAreaMeasurementUnit>("Small");
                        }
                        else
                        {
                            externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PricePerAreaMeasurementUnit>("Large");
                        }
                        var selectedBackWardCost = UnitsAPI.Instance.GetUnitSymbol<PricePerAreaMeasurementUnit>(externalUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.Short);
                        if(selectedBackWardCost.IndexOf(currencySymbol) == -1)
                        {
                            selectedBackWardCost = selectedBackWardCost.Replace(selectedBackWardCost[0], currencySymbol[0]);
                        }
                        return cost + string.Format(Resource.ListPiece_Rate, selectedBackWardCost);
                    // Unlisted bases show the cost alone, the same as a per-piece rate.
                    default:
                        return cost;
                }
            }
            return string.Empty;
        }
    }
}
