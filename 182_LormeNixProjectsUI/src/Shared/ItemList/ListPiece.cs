/*
 * Builds a read-only row for an item list from an item and one of its pieces, computing every
 * shown value once in the constructor. Quantity and total cost are scaled by the item's total
 * quantity, or by 1 when the item is null. Costs are formatted with the default country's
 * currency. Lengths, widths and depths are turned into display strings by converters and then
 * parsed back into numbers. The properties only return these stored fields, so the computed values
 * do not follow later changes to the item or piece.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Fusion.Model;
using LormeNix.Materials.View.Converters;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Item = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item;
using Piece = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Piece;
using Country = LormeNix.Common.BusinessEntities.ContactInformation.Country;
using LormeNix.Projects.UI.Converters;
using LormeNix.Projects.UI.Items;
using LormeNix.Foundation.Units.UI;
using LormeNix.Common.UI.Helpers;

namespace LormeNix.Projects.UI.Shared.ItemList
{
    public class ListPiece
    {
        public ListPiece(Item item, Piece piece)
        {
            _item = item;
            _piece = piece;

            var itemQuantity = item?.TotalQuantity ?? 1;
            // Ply count multiplies the quantity only when it has a value: ply 3, piece quantity 2
            // and item quantity 4 give 24, while with no ply count the result is 2 × 4 = 8.
            _quantity = piece.PlyCount.HasValue ? (piece.PlyCount.Value * piece.Quantity * itemQuantity) : piece.Quantity * itemQuantity;
            // The display text is rounded to two decimals and formatted with the current culture,
            // while Quantity keeps the unrounded value.
            _quantityDisplay = Math.Round(_quantity, 2).ToString();
            // The first country flagged as default drives the currency formatting, and
            // FirstOrDefault yields null when none is flagged.
            var country = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            // Unlike the quantity, the total cost is scaled only by the item quantity, never by
            // the ply count.
            _totalCost = (decimal)itemQuantity * piece.TotalCost;
            _totalCostDisplay = LormeNix.Common.UI.Helpers.NumberFormattingHelper.GetFormattedCurrency(country, _totalCost, 2);
            
            // Unit cost keeps four decimals against two for the total, so small per-unit prices
            // stay visible.
            _unitCostDisplay = LormeNix.Common.UI.Helpers.NumberFormattingHelper.GetFormattedCurrency(country, piece.UnitCost, 4);
            var pieceRateConverter = new PieceRateConverter();
            var materialCategoryConverter = new MaterialCategoryNameConverter();
            
            var materialOverallLengthConverter = new MaterialOverallLengthConverter();
            var pieceWidthOrDepthConverter = new PieceWidthOrDepthConverter();
            // One length converter instance does every ConvertBack below, so all numeric lengths
            // are parsed with the same units setting.
            var lengthConverter = new LengthConverter { ExternalUnits = "Small" };
            var objectIdConverter = new BusinessObjectIdConverter();
            var itemLocationConverter = new ItemLocationConverter { UseReferenceWhenNameNotAvailable = true, IncludeItemName = true};
            _rateDisplay = (string)pieceRateConverter.Convert(piece, typeof(string), null, CultureInfo.InvariantCulture);

            _stockLengthDisplay = (string) lengthConverter.Convert(_piece.StockLength, typeof(float), null, CultureInfo.InvariantCulture);
            // The numeric stock length is parsed back from the display string, so it matches the
            // shown text rather than the raw piece value.
            _stockLength = (float) lengthConverter.ConvertBack(_stockLengthDisplay, typeof(float), null, CultureInfo.InvariantCulture);
            // Without a component member, CenterLineLength stays 0 and both
            // CenterLineLengthDisplay and IsManualMember stay null.
            if (_piece.ComponentMember != null)
            {
                _centerLineLengthDisplay = (string) lengthConverter.Convert(_piece.ComponentMember.CenterLineLength, typeof(double), null, CultureInfo.InvariantCulture);
                _centerLineLength = (double) lengthConverter.ConvertBack(_centerLineLengthDisplay, typeof(double), null, CultureInfo.InvariantCulture);
                _isManualMember = piece.ComponentMember.IsManualMember.ToString();
            }
            
            
            // The overall length converter receives the piece type, the member's overall length (0
            // when there is no member) and the actual measurement. It is given a null culture
            // where the other calls pass the invariant culture.
            _overallLengthDisplay = (string) materialOverallLengthConverter.Convert(new object[] {piece.PieceType, (piece.ComponentMember != null?  piece.ComponentMember.OverallLength: 0f), piece.ActualMeasurement}, typeof (float), null, (CultureInfo)null);
            _overallLength =
                (float)
                   lengthConverter.ConvertBack(_overallLengthDisplay, typeof(float), null,
                        CultureInfo.InvariantCulture);
            
            // Width is chosen from the item type, the nominal width and the actual width, and
            // depth below follows the same pattern with the actual thickness.
            _widthDisplay = (string) pieceWidthOrDepthConverter.Convert(new object[] { item.ItemType, piece.Width, piece.ActualWidth }, typeof(float), null, CultureInfo.InvariantCulture);
            _width = (float)
                    lengthConverter.ConvertBack(_widthDisplay, typeof (float), null,
                    CultureInfo.InvariantCulture);

            _depthDisplay = (string)pieceWidthOrDepthConverter.Convert(new object[] { item.ItemType, piece.Depth, piece.ActualThickness }, typeof(float), null, CultureInfo.InvariantCulture);
            _depth = (float)
                lengthConverter.ConvertBack(_depthDisplay, typeof(float), null,
                CultureInfo.InvariantCulture);

            _materialCategory = (string)materialCategoryConverter.Convert(piece.MaterialCategoriesID, typeof (string), null, CultureInfo.InvariantCulture);
            // The usage argument, passed in the parameter slot, tells the id converter to render
            // the structure id as a structure reference.
            _structureReference = (string) objectIdConverter.Convert(item.StructureId, null, BusinessObjectIdConverterUsage.StructureReference, null);
            // Hierarchy text comes from the converter set up earlier to include the item name and
            // to fall back to a reference when no name is available.
            _hierarchy = (string) itemLocationConverter.Convert(item, null, null, null);
        }
        /// <summary>
        /// Every field is assigned only in the constructor, and each property simply returns one of
        /// them.
        /// </summary>
        private readonly Item _item;
        private readonly Piece _piece;
        private readonly string _unitCostDisplay;
        private readonly decimal _totalCost;
        private readonly string _totalCostDisplay;
        private readonly string _rateDisplay;
        private readonly string _stockLengthDisplay;
        private readonly float _stockLength;
        private readonly float _quantity;
        private readonly string _quantityDisplay;
        private readonly string _centerLineLengthDisplay;
        private readonly double _centerLineLength;
        private readonly string _materialCategory;
        private readonly float? _overallLength;
        private readonly string _overallLengthDisplay;
        private readonly float? _width;
        private readonly string _widthDisplay;
        private readonly float? _depth;
        private readonly string _depthDisplay;
        private readonly string _structureReference;
        private readonly string _hierarchy;
        private readonly string _isManualMember;
        public Item Item { get { return _item; } }
        public Piece Piece { get { return _piece; } }

        public float Quantity { get { return _quantity; } }

        public decimal TotalCost { get { return _totalCost; } }

        public string TotalCostDisplay{ get { return _totalCostDisplay; } }
        public string UnitCostDisplay { get { return _unitCostDisplay; } }
        public string RateDisplay { get { return _rateDisplay; } }
        public float StockLength { get { return _stockLength; } }
        public string StockLengthDisplay { get { return _stockLengthDisplay; } }
        public double CenterLineLength { get { return _centerLineLength; } }
        public string CenterLineLengthDisplay { get { return _centerLineLengthDisplay; } }
        public float? OverallLength { get { return _overallLength; } }
        public string OverallLengthDisplay { get { return _overallLengthDisplay; } }
        public float? Width { get { return _width; } }
        public string WidthDisplay { get { return _widthDisplay; } }
        public float? Depth { get { return _depth; } }
        public string DepthDisplay { get { return _depthDisplay; } }
        public string MaterialCategoryName { get { return _materialCategory; } }
        public string QuantityDisplay { get { return _quantityDisplay; } }
        public string StructureReference { get { return _structureReference; } }
        public string Hierarchy { get { return _hierarchy; } 
        }
        public string IsManualMember { get { return _isManualMember;} }
    }
}
