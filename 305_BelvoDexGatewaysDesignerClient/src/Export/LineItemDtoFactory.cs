/*
 * Turns each line-item adapter into the matching line-item DTO subtype by switching on the
 * interface it implements. Cases are tried top to bottom and the first match wins, so an adapter
 * implementing several of these interfaces gets the earliest case. Frame items copy their full
 * geometry, timber, weight and cost breakdown. The other kinds copy only label, description, cost,
 * quantity and price, and bracing also copies its length. Connector and sundry adapters both
 * produce a SundryLineItemDto, and anything unmatched throws.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    /// <summary>
    /// Stateless mapper; only its static Create method is used.
    /// </summary>
    public class LineItemDtoFactory
    {
        public static LineItemDto Create(ILineItemAdapter lineItem) 
        {
            // Type patterns never match null, so a null lineItem falls through to the default case
            // and throws InvalidOperationException rather than NullReferenceException.
            switch (lineItem) 
            {
                // Frame is tested first, so it takes precedence over any other interface the same
                // adapter may implement.
                case IFrameLineItemAdapter frame:
                    // The base fields come from the ILineItemAdapter view and the frame-specific
                    // fields from the frame view; both read the same object.
                    return new FrameLineItemDto()
                    {
                        Label = lineItem.Label,
                        Description = lineItem.Description,
                        Cost = lineItem.Cost,
                        Length = frame.Length,
                        Quantity = lineItem.Quantity,
                        Price = lineItem.Price,
                        Type = frame.Type,
                        Family = frame.Family,
                        ImageSvg = frame.ImageSvg,
                        PlyCount = frame.PlyCount,
                        MaterialCost = frame.MaterialCost,
                        LabourCost = frame.LabourCost,
                        MiscellaneousCost = frame.MiscellaneousCost,
                        FrameId = frame.FrameId,
                        TrussRef = frame.TrussRef,
                        TcPitches = frame.TcPitches,
                        BcPitches = frame.BcPitches,
                        BaseSpan = frame.BaseSpan,
                        OverallSpan = frame.OverallSpan,
                        LeftHeelHeight = frame.LeftHeelHeight,
                        RightHeelHeight = frame.RightHeelHeight,
                        OverhangDimensionLeft = frame.OverhangDimensionLeft,
                        OverhangDimensionRight = frame.OverhangDimensionRight,
                        CantileverDimensionLeft = frame.CantileverDimensionLeft,
                        CantileverDimensionRight = frame.CantileverDimensionRight,
                        StubDimensionLeft = frame.StubDimensionLeft,
                        StubDimensionRight = frame.StubDimensionRight,
                        SoftwareVersion = frame.SoftwareVersion,
                        BasisOfStructuralDesign = frame.BasisOfStructuralDesign,
                        DesignOfTimberStructures = frame.DesignOfTimberStructures,
                        HandlingWeight = frame.HandlingWeight,
                        HandlingWeightSinglePly = frame.HandlingWeightSinglePly,
                        CladdingAndPackingWeight = frame.CladdingAndPackingWeight,
                        AtticRoomWidth = frame.AtticRoomWidth,
                        AtticRoomHeight = frame.AtticRoomHeight,
                        FrameBodyHeight = frame.FrameBodyHeight,
                        FrameOverallHeight = frame.FrameOverallHeight,
                        FrameThickness = frame.FrameThickness,
                        TcDepth = frame.TcDepth,
                        TcThickness = frame.TcThickness,
                        BcDepth = frame.BcDepth,
                        BcThickness = frame.BcThickness,
                        TimberGrades = frame.TimberGrades,
                        TimberVolume = frame.TimberVolume,
                        QuantityMembers = frame.QuantityMembers,
                        ShippingHeight = frame.ShippingHeight,
                        ShippingLength = frame.ShippingLength,
                        Area = frame.Area
                    };
                // Hangers carry only the shared pricing fields; no hanger-specific data is copied.
                case IHangerLineItemAdapter hanger:
                    return new HangerLineItemDto()
                    {
                        Label = lineItem.Label,
                        Description = lineItem.Description,
                        Cost = lineItem.Cost,
                        Quantity = lineItem.Quantity,
                        Price = lineItem.Price
                    };
                // Connector line items have no DTO of their own and are sent as sundries with the
                // shared fields.
                case IConnectorLineItemAdapter connector:
                    return new SundryLineItemDto()
                    {
                        Label = lineItem.Label,
                        Description = lineItem.Description,
                        Cost = lineItem.Cost,
                        Quantity = lineItem.Quantity,
                        Price = lineItem.Price
                    };
                // Bracing is the only non-frame kind that also copies a Length.
                case IBracingLineItemAdapter bracing:
                    return new BracingLineItemDto()
                    {
                        Label = bracing.Label,
                        Description = bracing.Description,
                        Cost = bracing.Cost,
                        Quantity = bracing.Quantity,
                        Length = bracing.Length,
                        Price = bracing.Price
                    };
                case IDeckingLineItemAdapter decking:
                    return new DeckingLineItemDto()
                    {
                        Label = decking.Label,
                        Description = decking.Description,
                        Cost = decking.Cost,
                        Quantity = decking.Quantity,
                        Price = decking.Price
                    };
                case ISheetingLineItemAdapter sheeting:
                    return new SheetingLineItemDto()
                    {
                        Label = sheeting.Label,
                        Description = sheeting.Description,
                        Cost = sheeting.Cost,
                        Quantity = sheeting.Quantity,
                        Price = sheeting.Price
                    };
                case ILooseTimberLineItemAdapter looseTimber:
                    return new LooseTimberLineItemDto()
                    {
                        Label = looseTimber.Label,
                        Description = looseTimber.Description,
                        Cost = looseTimber.Cost,
                        Quantity = looseTimber.Quantity,
                        Price = looseTimber.Price
                    };
                // Produces the same DTO shape as the connector case.
                case ISundryLineItemAdapter sundry:
                    return new SundryLineItemDto()
                    {
                        Label = lineItem.Label,
                        Description = lineItem.Description,
                        Cost = lineItem.Cost,
                        Quantity = lineItem.Quantity,
                        Price = lineItem.Price,
                    };
            // A line-item type added without a case here fails the export at this point.
            default:
                throw new InvalidOperationException("Unknown line item type");
            }
        }
    }
}
