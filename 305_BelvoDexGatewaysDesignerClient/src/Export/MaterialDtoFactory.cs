/*
 * Turns each material adapter into the matching material DTO subtype by switching on the interface
 * it implements. Every DTO gets the common id, name, quantity, unit cost and total cost, plus the
 * fields particular to its kind. Cases are tried in order and the first match wins, so an adapter
 * implementing two of these interfaces maps by the earlier case. Timber treatments are optional: a
 * missing treatment leaves both treatment names null. A null or unknown material throws
 * InvalidOperationException.
 */
using System;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    public static class MaterialDtoFactory
    {
        /// <summary>
        /// Returns a new DTO for each call; the adapter's values are copied at this moment.
        /// </summary>
        public static MaterialDto Create(IMaterialAdapter material) {
            // Type patterns never match null, so a null material reaches the default case and
            // throws instead of failing with a null reference.
            switch (material)
            {
                // Plates carry sheet size (Length, Width) and manufacturer, kind and type.
                case IPlateAdapter plate:
                    return new PlateDto()
                    {
                        MaterialId = plate.MaterialId,
                        Name = plate.Name,
                        Quantity = plate.Quantity,
                        UnitCost = plate.UnitCost,
                        TotalCost = plate.TotalCost,
                        Length = plate.Length,
                        Width = plate.Width,
                        Manufacturer = plate.Manufacturer,
                        Kind = plate.Kind,
                        Type = plate.Type
                    };
                // Engineered wood products record both the total cut length and the stock length
                // they are cut from.
                case IEngineeredWoodProductAdapter ewp:
                    return new EngineeredWoodProductDto()
                    {
                        MaterialId = ewp.MaterialId,
                        Name = ewp.Name,
                        Quantity = ewp.Quantity,
                        UnitCost = ewp.UnitCost,
                        TotalCost = ewp.TotalCost,
                        TotalCutLength = ewp.TotalCutLength,
                        StockLength = ewp.StockLength,
                        Manufacturer = ewp.Manufacturer,
                        Description = ewp.Description,
                        EwpType = ewp.EwpType                    
                    };
                // Steel profiles carry family and grade along with stock length, but no cut
                // length.
                case ISteelProfileAdapter steelProfile:
                    return new SteelProfileDto()
                    {
                        MaterialId = steelProfile.MaterialId,
                        Name = steelProfile.Name,
                        Quantity = steelProfile.Quantity,
                        UnitCost = steelProfile.UnitCost,
                        TotalCost = steelProfile.TotalCost,
                        StockLength = steelProfile.StockLength,
                        Type = steelProfile.Type,
                        Description = steelProfile.Description,
                        Family = steelProfile.Family,
                        Grade = steelProfile.Grade,                        
                    };
            // Circular timber is tested before rectangular timber, so an adapter implementing both
            // is exported as circular.
            case ICircularTimberAdapter target:
                    return new CircularTimberDto()
                    {
                        MaterialId = target.MaterialId,
                        Name = target.Name,
                        Quantity = target.Quantity,
                        UnitCost = target.UnitCost,
                        TotalCost = target.TotalCost,
                        Grade = target.Grade,
                        Species = target.Species,
                        Diameter = target.Diameter,
                        TotalCutLength = target.TotalCutLength,
                        StockLength = target.StockLength,
                        TreatmentName = target.Treatment?.Name,
                        TreatmentShortName = target.Treatment?.ShortName
                    };
                // Rectangular timber keeps both the actual and the nominal oversize sections, plus
                // wood type and an optional treatment.
                case IRectangularTimberAdapter rectangularTimberAdapter:
                    return new RectangularTimberDto()
                    {
                        MaterialId = rectangularTimberAdapter.MaterialId,
                        Name = rectangularTimberAdapter.Name,
                        Quantity = rectangularTimberAdapter.Quantity,
                        UnitCost = rectangularTimberAdapter.UnitCost,
                        TotalCost = rectangularTimberAdapter.TotalCost,
                        Grade = rectangularTimberAdapter.Grade,
                        Species = rectangularTimberAdapter.Species,
                        Thickness = rectangularTimberAdapter.Thickness,
                        Depth = rectangularTimberAdapter.Depth,
                        NominalOversizeThickness = rectangularTimberAdapter.NominalOversizeThickness,
                        NominalOversizeDepth = rectangularTimberAdapter.NominalOversizeDepth,
                        TotalCutLength = rectangularTimberAdapter.TotalCutLength,
                        StockLength = rectangularTimberAdapter.StockLength,
                        WoodType = rectangularTimberAdapter.WoodType,
                        TreatmentName = rectangularTimberAdapter.Treatment?.Name,
                        TreatmentShortName = rectangularTimberAdapter.Treatment?.ShortName,
                    };
                // Connectors carry package quantity and fastener dimensions (length, diameter,
                // head diameter).
                case IConnectorAdapter connectorAdapter:
                    return new ConnectorDto()
                    {
                        MaterialId = connectorAdapter.MaterialId,
                        Name = connectorAdapter.Name,
                        Quantity = connectorAdapter.Quantity,
                        UnitCost = connectorAdapter.UnitCost,
                        TotalCost = connectorAdapter.TotalCost,
                        PackageQuantity = connectorAdapter.PackageQuantity,
                        Length = connectorAdapter.Length,
                        HeadDiameter = connectorAdapter.HeadDiameter,
                        Diameter = connectorAdapter.Diameter,
                        Manufacturer = connectorAdapter.Manufacturer,
                        Type = connectorAdapter.Type
                    };
                // Boards carry length, width and type, but no thickness.
                case IBoardAdapter boardAdapter:
                    return new BoardDto()
                    {
                        MaterialId = boardAdapter.MaterialId,
                        Name = boardAdapter.Name,
                        Quantity = boardAdapter.Quantity,
                        UnitCost = boardAdapter.UnitCost,
                        TotalCost = boardAdapter.TotalCost,
                        Length = boardAdapter.Length,
                        Width = boardAdapter.Width,
                        Type = boardAdapter.Type
                    };
                // Hangers carry only the common cost fields plus the manufacturer.
                case IHangerAdapter hangerAdapter:
                    return new HangerDto()
                    {
                        MaterialId = hangerAdapter.MaterialId,
                        Name = hangerAdapter.Name,
                        Quantity = hangerAdapter.Quantity,
                        UnitCost = hangerAdapter.UnitCost,
                        TotalCost = hangerAdapter.TotalCost,
                        Manufacturer = hangerAdapter.Manufacturer
                    };
                // Wall materials carry all three dimensions and a type.
                case IWallMaterialAdapter wallMaterialAdapter:
                    return new WallMaterialDto()
                    {
                        MaterialId = wallMaterialAdapter.MaterialId,
                        Name = wallMaterialAdapter.Name,
                        Quantity = wallMaterialAdapter.Quantity,
                        UnitCost = wallMaterialAdapter.UnitCost,
                        TotalCost = wallMaterialAdapter.TotalCost,
                        Length = wallMaterialAdapter.Length,
                        Width = wallMaterialAdapter.Width,
                        Thickness = wallMaterialAdapter.Thickness,
                        Type = wallMaterialAdapter.Type
                    };
                // Cladding carries type and length only.
                case ICladdingAdapter cladding:
                    return new CladdingDto()
                    {
                        MaterialId = cladding.MaterialId,
                        Name = cladding.Name,
                        Type = cladding.Type,
                        Quantity = cladding.Quantity,
                        UnitCost = cladding.UnitCost,
                        TotalCost = cladding.TotalCost,
                        Length = cladding.Length
                    };
                // A material type added without a case here stops the export at this point.
                default:
                    throw new InvalidOperationException("Unknown material type");
            }
        }
    }
}
