/*
 * Turns an obstruction record into a PAF routing written to WUP output. The constructor classifies
 * the shape as circular, obround or rectangular and always converts the record's polygon,
 * reordering it counterclockwise for bearing wall panels when the tool index is listed in
 * FloorCounterClockwiseToolIds. Write sends rectangles to the rectangular polygon writer and, for
 * circles, takes the center from that polygon, emitting a BOZ line for v161 schemes or a PAF
 * circle otherwise.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.CommonUtilities;
    using LormeNix.ProductionShared.CommonUtilities.Extensions;
    using LormeNix.ProductionShared.DriverControlInterfaces;
    using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using LormeNix.ProductionShared.OutputSecurity;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using System.Collections.Generic;
    using System.Linq;

    public class WUPObstructionRouting : WUPRouting
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        public WUPObstructionRouting(IOutputAssemblyObstructionRecord obstructionRecord, OutputAssemblyType assemblyType, double zPosition) : base("PAF", obstructionRecord.ShapeThickness, zPosition, 121)
        {
            if (obstructionRecord.Shape == ObstructionShape.Circle)
            {
                _shape = RoutingShape.Circular;
                // A circle keeps only its diameter from ShapeWidth; its position comes later from
                // the polygon.
                _diameter = obstructionRecord.ShapeWidth;
            }
            else if (obstructionRecord.Shape == ObstructionShape.Obround)
            {
                _shape = RoutingShape.Obround;
                _diameter = obstructionRecord.ShapeWidth;
                _cornerRadius = obstructionRecord.Radius;
                _width = obstructionRecord.ShapeWidth;
                _height = obstructionRecord.ShapeHeight;
                _shearAngle = 0;
            }
            else
            {
                // Every shape other than circle and obround is treated as rectangular and written
                // from the polygon as it stands.
                _shape = RoutingShape.Rectangular;
            }

            _obstructionPolygon = obstructionRecord.Polygon.ToPolygon();
            // The reorder applies only when both tests pass; field initializers run before the
            // base constructor, so FloorCounterClockwiseToolIds is already filled when ToolIndex
            // is compared.
            if (assemblyType == OutputAssemblyType.BEARING_WALL_PANEL && FloorCounterClockwiseToolIds.Contains(this.ToolIndex))
            {
                _obstructionPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(_obstructionPolygon);
            }
        }

        public override void Write(WUPWriter writer)
        {
            if (_shape == RoutingShape.Rectangular)
            {
                WriteRectangularPolygon(writer, _obstructionPolygon, this.Type);

            }
            else if (_shape == RoutingShape.Circular)
            {
                //use the center point of the obstruction polygon.
                FPoint centerpoint = _obstructionPolygon.Centre();
                // v161 gets one BOZ line with the full diameter and other versions a PAF circle
                // with half of it: ShapeWidth 50 writes 50 in BOZ and a radius of 25 in PAF.
                if (writer.Scheme.WUPVersion == WUPVersion.v161)
                {
                    writer.Write("BOZ " + writer.GetOutputRoundedValue(centerpoint.X, 15) + ",");
                    writer.Write(writer.GetOutputRoundedValue(centerpoint.Y, 9) + ",");
                    writer.Write(writer.GetOutputRoundedValue(_diameter, 9) + ",");
                    writer.Write(writer.GetOutputRoundedValue(SheathingDepth, 9) + ";");
                    writer.WriteLine("");
                }
                else
                {
                    if (_shape == RoutingShape.Circular)
                    {
                        base.WritePAFCircularPolygon(writer, centerpoint, _diameter / 2, this.Type);
                    }
                    else if (_shape == RoutingShape.Obround)
                    {
                        Point3 updatedLocation = new Point3(centerpoint.X, centerpoint.Y, ZPosition);
                        base.WritePAFObroundPolygon(writer, updatedLocation, _height, _width, _cornerRadius, _shearAngle, this.Type);
                    }
                }
            }
        }

        private RoutingShape _shape;
        private PolygonN _obstructionPolygon;
        private double _diameter;
        private double _cornerRadius;
        private double _width;
        private double _height;
        private double _shearAngle;
        /// <summary>
        /// Tool indexes for which bearing wall panel polygons are made counterclockwise; it holds
        /// one value, 121.
        /// </summary>
        private readonly List<int> FloorCounterClockwiseToolIds = new List<int> { 121 };
    }
}
