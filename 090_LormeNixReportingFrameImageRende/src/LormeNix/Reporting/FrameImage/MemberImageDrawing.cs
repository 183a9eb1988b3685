using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImage
{
    /// <summary>
    /// The member image front end, as the member image report items and settings preview (part 123)
    /// call it: a member's outline drawn to scale across the output area's width (the longest length
    /// drawn together fills it), kept within the greatest height given, or a reduction's outline
    /// blown up to fill the area. WPF output leaves the drawing in the target's WpfImage.
    /// </summary>
    public static class MemberImageDrawing
    {
        /// <summary>
        /// The context the member is drawn with; a member image reads nothing of the frame settings,
        /// so its settings are those it was given.
        /// </summary>
        public static FrameOutputContext UpdateWithResolvedSettings(FrameOutputContext context)
        {
            return context;
        }

        public static void DrawMemberImage(FrameOutputContext context, IMember member, double longestLength, double maximumHeight)
        {
            double usedHeight;
            DrawDynamicMemberImage(context, member, longestLength, maximumHeight, out usedHeight);
        }

        /// <summary>Draws the member; usedHeight is the height its outline takes at the scale drawn.</summary>
        public static void DrawDynamicMemberImage(FrameOutputContext context, IMember member, double longestLength, double maximumHeight, out double usedHeight)
        {
            Rectangle area = context.RenderTarget.OutputArea;
            Rectangle extents = member.Points.Extents;
            double length = longestLength > 0.0 ? longestLength : extents.Width;
            double scale = length > 0.0 ? area.Width / length : 0.0;
            if (maximumHeight > 0.0 && extents.Height * scale > maximumHeight)
            {
                scale = maximumHeight / extents.Height;
            }

            usedHeight = extents.Height * scale;
            DrawOutline(context, member.Points, extents, scale);
        }

        /// <summary>Draws the reduction's outline as large as the output area holds.</summary>
        public static void DrawMemberReductionBlowup(FrameOutputContext context, IReduction reduction)
        {
            Rectangle area = context.RenderTarget.OutputArea;
            Rectangle extents = reduction.Shape.Extents;
            double scale = Math.Min(extents.Width > 0.0 ? area.Width / extents.Width : 0.0, extents.Height > 0.0 ? area.Height / extents.Height : 0.0);
            DrawOutline(context, reduction.Shape.Points, extents, scale);
        }

        /// <summary>The outline, its lowest-left corner at the area's top left, Y up as in the frame.</summary>
        private static void DrawOutline(FrameOutputContext context, IList<Vector2> points, Rectangle extents, double scale)
        {
            if (context.RenderTarget.OutputMode != OutputMode.Wpf || points.Count == 0)
            {
                return;
            }

            Rectangle area = context.RenderTarget.OutputArea;
            Func<Vector2, Point> place = point => new Point(area.X + (point.X - extents.X) * scale, area.Y + (extents.ExtremeY - point.Y) * scale);
            var outline = new StreamGeometry();
            using (StreamGeometryContext geometry = outline.Open())
            {
                geometry.BeginFigure(place(points[0]), true, true);
                geometry.PolyLineTo(points.Skip(1).Select(place).ToList(), true, false);
            }

            var visual = new DrawingVisual();
            using (DrawingContext drawing = visual.RenderOpen())
            {
                drawing.DrawGeometry(Brushes.BurlyWood, new Pen(Brushes.Black, 1.0), outline);
            }

            Drawing image = visual.Drawing;
            image.Freeze();
            context.RenderTarget.WpfImage = image;
        }
    }
}
