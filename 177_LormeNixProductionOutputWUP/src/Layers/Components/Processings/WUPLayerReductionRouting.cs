/*
 * Turns a layer-reduction record into a routing that is written either as a polygon or as a
 * circle. Any shape other than circular is treated as a polygon built from the record's points in
 * counterclockwise order, while a circular record keeps its centre and radius. The routing type
 * and the tool index, 121 unless given, go to the base routing, and TranslateX shifts both the
 * polygon and the centre.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.Geometry;
using System;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components.Processings
{
    public class WUPLayerReductionRouting : WUPRouting
    {
        private RoutingShape _shape;
        private PolygonN _routingPolygon;

        private FPoint _centerPoint;
        private double _radius;

        public WUPLayerReductionRouting(IOutputLayerReductionRecord reductionRecord, string selectedTrimmingType, double sheathingDepth, double zPosition, int toolIndex = 121)
            : base(selectedTrimmingType, sheathingDepth, zPosition, toolIndex)
        {
            // These defaults keep every field defined for both shapes: the polygon stays empty
            // when points are null or empty, and the centre stays null with radius 0 unless a
            // circular record supplies them.
            this._routingPolygon = new PolygonN();
            this._centerPoint = null;
            this._radius = 0;

            if (reductionRecord.Shape != LayerReductionShape.Circular)
            {
                this._shape = RoutingShape.Polygon;

                if (reductionRecord.Points != null && reductionRecord.Points.Any())
                {
                    var auxPolygon = new PolygonN(reductionRecord.Points.Select(p => p.ConvertToFPoint()));
                    this._routingPolygon = auxPolygon.OrderPolygonCounterClockwise();
                }
            }
            else // circular
            {
                this._shape = RoutingShape.Circular;

                this._centerPoint = reductionRecord.CenterPoint?.ConvertToFPoint();
                this._radius = reductionRecord.Radius;
            }
        }
        
        public override void Write(WUPWriter writer)
        {
            if (this._shape == RoutingShape.Polygon)
            {
                WriteRectangularPolygon(writer, this._routingPolygon, this.Type);
            } 
            else if (this._shape == RoutingShape.Circular && this._centerPoint != null)
            {
                WritePAFCircularPolygon(writer, this._centerPoint, this._radius, this.Type);
            }
        }

        public override void TranslateX(double xAmount)
        {
            base.TranslateX(xAmount);
            this._routingPolygon = this._routingPolygon.Translation((float)xAmount, 0);
            this._centerPoint = this._centerPoint?.Translation((float)xAmount, 0);
        }
    }
}
