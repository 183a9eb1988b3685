using System;
using System.Drawing;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

// The two overlays the drawing views show: the plan view's north overview (the plan seen whole in
// a corner, with the part the view shows outlined) and the advanced zoom's overview (the whole
// drawing, with the part the view showed before outlined) (written from PlanView's and the zoom
// handler's calls; no part declares them).
namespace Daldaren.UI
{
    /// <summary>
    /// The plan seen whole, north up, in a corner of the plan view, with the view's visible part
    /// outlined.
    /// </summary>
    public class PlanNorthOverviewOverlay : DrawingViewOverlay
    {
        public PlanNorthOverviewOverlay(string name, DrawingView view, float scalingFactor, ViewType viewType, object viewedEntity,
            OverlaySettings.OverlayPosition position, OverlaySettings.OverlaySize size)
            : base(name, view, scalingFactor, viewType, viewedEntity, position, size)
        {
        }

        /// <summary>
        /// Draws the view's drawing into the corner with the visible part (topLeft..bottomRight)
        /// outlined.
        /// </summary>
        public override void Draw(Graphics grfx, PointF topLeft, PointF bottomRight)
        {
            OverlayPrimitives.Clear();
            OverlayPrimitives.Add(OverlayRectangle.Outline(topLeft, bottomRight));
            View.DrawOverlay(this, grfx, false);
        }
    }

    /// <summary>
    /// The advanced zoom's overview: the whole drawing over the whole view, with the part the
    /// view showed before (bottomLeft..topRight, world) outlined; the user picks where to zoom.
    /// It is drawn whatever the overlay settings say.
    /// </summary>
    public class AdvancedZoomOverlay : DrawingViewOverlay
    {
        private readonly RectangleF previousArea;

        public AdvancedZoomOverlay(string name, DrawingView view, float scalingFactor, ViewType viewType, object viewedEntity,
            PointF bottomLeft, PointF topRight)
            : base(name, view, scalingFactor, viewType, viewedEntity, OverlaySettings.OverlayPosition.WholeScreen, OverlaySettings.OverlaySize.Size100)
        {
            Temporary = true;
            previousArea = RectangleF.FromLTRB(System.Math.Min(bottomLeft.X, topRight.X), System.Math.Min(bottomLeft.Y, topRight.Y),
                System.Math.Max(bottomLeft.X, topRight.X), System.Math.Max(bottomLeft.Y, topRight.Y));
            OverlayPrimitives.Add(OverlayRectangle.Outline(bottomLeft, topRight));
        }

        /// <summary>
        /// The world rectangle the view showed before the overview.
        /// </summary>
        public override RectangleF Bounds
        {
            get { return previousArea; }
        }

        public override void Draw(Graphics grfx, PointF topLeft, PointF bottomRight)
        {
            View.DrawOverlay(this, grfx, false);
        }
    }

    internal static class OverlayRectangle
    {
        /// <summary>
        /// The closed outline of the rectangle with the two corners.
        /// </summary>
        internal static PolyLine Outline(PointF corner1, PointF corner2)
        {
            PointF[] points =
            {
                new PointF(corner1.X, corner1.Y),
                new PointF(corner2.X, corner1.Y),
                new PointF(corner2.X, corner2.Y),
                new PointF(corner1.X, corner2.Y)
            };
            return new PolyLine(Mask.MinusOne, points, true);
        }
    }
}
