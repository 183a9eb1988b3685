using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws a polygon
    /// </summary>
    public class PolygonDrawCommand : DrawCommand
    {
        private Brush _brush;
        private Pen _pen;
        private Point _start;
        private List<Point> _verticies;

        /// <summary>
        /// Draws at the given points unscaled: origin (0,0) and scale 1.0 on both axes.
        /// </summary>
        public PolygonDrawCommand(Brush brush, Pen pen, PointCollection points)
            : this(brush, pen, points, default(Point), 1.0, 1.0)
        {
        }

        /// <summary>
        /// Constructor
        /// Vertex included in Points should not be replicated as first and last point.
        /// In other words Points will be defining an closed shape by itself.
        /// Also the polygon will be close internally anyway.
        /// </summary>
        public PolygonDrawCommand(Brush brush, Pen pen, PointCollection points, Point parentOrg, double scaleX, double scaleY)
            : base(parentOrg, scaleX, scaleY)
        {
            _brush = brush;
            _pen = pen;

            bool isFirstIteration = true;

            // The first point becomes the figure start and the rest become vertices; an empty
            // collection leaves _start at (0,0) with no vertices.
            _verticies = new List<Point>();
            foreach (Point point in points)
            {
                if (isFirstIteration)
                {
                    isFirstIteration = false;
                    _start = point;
                }
                else
                {
                    _verticies.Add(point);
                }
            }

            // Some files might have the last point the same as the first one why there will be a loop created.
            // This extra step avoid the loop
            if (_verticies.Count > 0 && _verticies[_verticies.Count - 1] == _start)
                _verticies.RemoveAt(_verticies.Count - 1);
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            // A null brush skips the fill and a null pen skips the outline; with both null nothing
            // is drawn.
            bool shouldFill = _brush != null;
            bool shouldDraw = _pen != null;

            if (shouldFill || shouldDraw)
            {
                StreamGeometry streamGeometry = new StreamGeometry();
                // EvenOdd leaves self-intersecting regions of the polygon unfilled where they
                // overlap an even number of times.
                streamGeometry.FillRule = FillRule.EvenOdd;
                using (StreamGeometryContext geometryContext = streamGeometry.Open())
                {
                    // The figure is marked filled only when a brush exists, and closed, so the
                    // last vertex joins back to _start.
                    geometryContext.BeginFigure(_start, shouldFill, true);
                    // Edges are stroked only when a pen exists.
                    geometryContext.PolyLineTo(_verticies, shouldDraw, true);
                }

                // Freeze the geometry for performance benefits.
                streamGeometry.Freeze();

                context.DrawGeometry(_brush, _pen, streamGeometry);
            }
        }
    }
}
