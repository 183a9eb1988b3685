/*
 * Turns a lifting-point obstruction record into a routing written to WUP output. The constructor
 * reads the record's shape once and stores circle or obround sizes, or builds a four-corner
 * polygon for every other shape. Write chooses its output from that stored state: a polygon goes
 * to the rectangular writer, otherwise v161 schemes get a BOZ line and other versions a PAF circle
 * or obround.
 */
namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    using LormeNix.Foundation.Units;
    using LormeNix.ProductionShared.CommonUtilities.Extensions;
    using LormeNix.ProductionShared.DriverControlInterfaces;
    using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
    using LormeNix.ProductionShared.DriverControlInterfaces.Common;
    using LormeNix.ProductionShared.Geometry;
    using LormeNix.ProductionShared.OutputSecurity;
    using LormeNix.Production.Output.WUP.Enums;
    using LormeNix.Production.Output.WUP.Utilities;
    using System;


    public class WUPLiftingPointRouting : WUPRouting
    {
        public WUPLiftingPointRouting(IOutputAssemblyObstructionRecord liftingPointObstructionRecord, string trimType, double zPosition) : base(trimType, liftingPointObstructionRecord.ShapeThickness, zPosition, 121)
        {
            Point3 liftingPointCenterPoint = liftingPointObstructionRecord.CenterPoint;
            // Narrowed to float for FPoint; it is the written center for circles and obrounds and
            // the anchor of the rectangle's corners.
            _centerPoint = new FPoint((float)liftingPointCenterPoint.X, (float)liftingPointCenterPoint.Y);

            if (liftingPointObstructionRecord.Shape == ObstructionShape.Circle)
            {
                _shape = RoutingShape.Circular;
                // Circles keep only the diameter; _rectanglePolygon stays null, which is what
                // sends Write to the circle and obround path.
                _diameter = liftingPointObstructionRecord.ShapeWidth;
            }
            else if (liftingPointObstructionRecord.Shape == ObstructionShape.Obround)
            {
                _shape = RoutingShape.Obround;
                // _diameter is set for obrounds too, so the v161 BOZ line, which has no obround
                // form, still has a size.
                _diameter = liftingPointObstructionRecord.ShapeWidth;
                _cornerRadius = liftingPointObstructionRecord.Radius;
                _width = liftingPointObstructionRecord.ShapeWidth;
                _height = liftingPointObstructionRecord.ShapeHeight;
                _shearAngle = 0;
            }
            else
            {
                _shape = RoutingShape.Rectangular;
                _rectanglePolygon = new PolygonN();
                // Half of ShapeHeight plus Radius is the X half-extent and half of ShapeWidth the
                // Y half-extent: center (100, 50), height 20, radius 4 and width 10 give corners
                // (88, 45), (88, 55), (112, 55), (112, 45) in that order.
                float widthMultiplier = (liftingPointObstructionRecord.ShapeHeight + liftingPointObstructionRecord.Radius) / 2;
                float heightMultiplier = liftingPointObstructionRecord.ShapeWidth / 2;
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X - widthMultiplier, _centerPoint.Y - heightMultiplier));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X - widthMultiplier, _centerPoint.Y + heightMultiplier));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X + widthMultiplier, _centerPoint.Y + heightMultiplier));
                _rectanglePolygon.AddPoint(new FPoint(_centerPoint.X + widthMultiplier, _centerPoint.Y - heightMultiplier));
            }
        }

        public override void Write(WUPWriter writer)
        {
            if (_rectanglePolygon == null)
            {
                // v161 writes one BOZ line of center, diameter and SheathingDepth for both circles
                // and obrounds.
                if (writer.Scheme.WUPVersion == WUPVersion.v161)
                {
                    writer.Write("BOZ " + writer.GetOutputRoundedValue(_centerPoint.X, 15) + ",");
                    writer.Write(writer.GetOutputRoundedValue(_centerPoint.Y, 9) + ",");
                    writer.Write(writer.GetOutputRoundedValue(_diameter, 9) + ",");
                    writer.Write(writer.GetOutputRoundedValue(SheathingDepth, 9) + ";");
                    writer.WriteLine("");
                }
                else
                {
                    if (_shape == RoutingShape.Circular)
                    {
                        // The PAF circle writer takes a radius, so the stored diameter is halved
                        // here.
                        base.WritePAFCircularPolygon(writer, _centerPoint, _diameter / 2, this.Type);
                    }
                    else if (_shape == RoutingShape.Obround)
                    {
                        // The obround writer takes a 3D location, so the 2D center is paired with
                        // the base's ZPosition.
                        Point3 updatedLocation = new Point3(_centerPoint.X, _centerPoint.Y, ZPosition);
                        base.WritePAFObroundPolygon(writer, updatedLocation, _height, _width, _cornerRadius, _shearAngle, this.Type);
                    }
                }
            }
            else
            {
                WriteRectangularPolygon(writer, _rectanglePolygon, this.Type);
            }
        }

        private FPoint _centerPoint;
        private float _diameter;
        private RoutingShape _shape;
        private double _cornerRadius;
        private double _width;
        private double _height;
        private double _shearAngle;
        private PolygonN _rectanglePolygon; //used for rectangular and square shapes
    }
}
