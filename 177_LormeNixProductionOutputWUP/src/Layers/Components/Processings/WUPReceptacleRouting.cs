/*
 * Builds a receptacle cutout as a routing and writes it as either a closed rectangular path or a
 * circular MP record. Each constructor converts its record's geometry to single-precision points
 * and records the shape; only the Rectangle and Circle shapes set a polygon. The scheme's opening
 * trimming type decides the routing header through the base class.
 */
using System;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.Geometry;


namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public class WUPReceptacleRouting : WUPRouting
    {
        private PolygonN _routingPolygon;

        private RoutingShape _shape;

        /// <summary>
        /// For any other obstruction shape, the polygon stays null and the shape keeps its default
        /// Rectangular, so Write emits nothing.
        /// </summary>
        public WUPReceptacleRouting(IOutputAssemblyObstructionRecord receptacleRecord, Double sheathingDepth, WUPScheme scheme, Double zPosition) : base(scheme.OpeningTrimming, sheathingDepth, zPosition)
        {
            if (receptacleRecord.Shape == ObstructionShape.Rectangle)
            {
                PolygonN polygon = new PolygonN(receptacleRecord.Polygon.Select(p => new FPoint((Single)p.X, (Single)p.Y)));
                // Counterclockwise ordering gives the rectangle path one winding direction before
                // it is written point by point.
                _routingPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(polygon);
                _shape = RoutingShape.Rectangular;
            }
            else if (receptacleRecord.Shape == ObstructionShape.Circle)
            {
                // The circle is kept as two points, the first and last polygon corners;
                // WriteCircularPolygon writes the first as the position and the last point's X,
                // negated, as the size.
                Point2 topLeft = receptacleRecord.Polygon.First();
                Point2 bottomRight = receptacleRecord.Polygon.Last();

                FPoint topLeftPoint = new FPoint((Single)topLeft.X, (Single)topLeft.Y);
                FPoint bottomRightPoint = new FPoint((Single)bottomRight.X, (Single)bottomRight.Y);

                _routingPolygon = new PolygonN(new FPoint[] { topLeftPoint, bottomRightPoint });
                _shape = RoutingShape.Circular;
            }
        }


        public WUPReceptacleRouting(IOutputReceptacleRecord receptacleRecord, Double sheathingDepth, WUPScheme scheme, Double zPosition) : base(scheme.OpeningTrimming, sheathingDepth, zPosition)
        {
            if (receptacleRecord.Shape == ObstructionShape.Rectangle)
            {
                PolygonN polygon = new PolygonN(receptacleRecord.GetRectangleReceptacleRoutHole().Select(p => new FPoint((Single)p.X, (Single)p.Y)));

                _routingPolygon = WUPGeometryHelper.OrderPolygonCounterClockwise(polygon);
                _shape = RoutingShape.Rectangular;
            }
            else if (receptacleRecord.Shape == ObstructionShape.Circle)
            {
                receptacleRecord.GetCircleReceptacleRoutHole(out Point2 center, out Single radius);

                FPoint topLeftPoint = new FPoint((Single)center.X, (Single)center.Y);
                // Here the second point carries the radius in both coordinates, so the size
                // written for this overload is the negated radius.
                FPoint bottomRightPoint = new FPoint(radius, radius);

                _routingPolygon = new PolygonN(new FPoint[] { topLeftPoint, bottomRightPoint });
                _shape = RoutingShape.Circular;
            }
        }

        #region IWUPComponent implementation

        public override void Write(WUPWriter writer)
        {
            // The null check covers records whose shape matched neither branch and so left no
            // polygon.
            if (_shape == RoutingShape.Rectangular && _routingPolygon != null)
            {
                WriteRectangularPolygon(writer, _routingPolygon, Type);
            }
            else if (_shape == RoutingShape.Circular)
            {
                WriteCircularPolygon(writer, _routingPolygon, Type);
            }
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            // Shifts the stored polygon along X only; a null polygon stays null.
            _routingPolygon = _routingPolygon?.Translation((Single)xAmount, 0);
        }

        #endregion
    }
}
