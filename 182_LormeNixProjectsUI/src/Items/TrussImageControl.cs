/*
 * Draws a truss item onto a nested canvas, scaled and centered to fit this control. Changing
 * ItemImage or SelectedMember calls DrawCanvas through RefreshDrawing. DrawCanvas clears the inner
 * canvas, finds the bounding box of every polygon member, and builds one transform that flips Y,
 * scales uniformly and centers the box. It then adds a member canvas and a plate canvas that share
 * that transform. The bounds are kept in fields, so a size change can rebuild the transform and
 * reapply it, with a matching stroke thickness, to each shape one level inside those canvases.
 * Turbo web members can get circles drawn at their ends, with their long edges cut back to the
 * circle centers.
 */
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Line = LormeNix.Geometry.Line;

namespace LormeNix.Projects.UI.Items
{
    public partial class TrussImageControl : Canvas
    {
        #region Dependency Properties

        /// <summary>
        /// Any change to this value redraws the whole canvas through RefreshDrawing; a stored value
        /// of another type reads back as null from the getter.
        /// </summary>
        public static DependencyProperty ItemImageProperty = DependencyProperty.Register("ItemImage",
                                                                 typeof(IImageDecorator),
                                                                 typeof(TrussImageControl),
                                                                 new FrameworkPropertyMetadata(null,
                                                                                               FrameworkPropertyMetadataOptions.None,
                                                                                               new PropertyChangedCallback(RefreshDrawing)));

        /// <summary>
        /// Also triggers a full redraw, so moving the selection rebuilds every shape rather than
        /// restyling one.
        /// </summary>
        public static DependencyProperty SelectedMemberProperty = DependencyProperty.Register("SelectedMember",
                                                                typeof(IComponentMember),
                                                                 typeof(TrussImageControl),
                                                                 new FrameworkPropertyMetadata(null,
                                                                                               FrameworkPropertyMetadataOptions.None,
                                                                                               new PropertyChangedCallback(RefreshDrawing)));

        public IImageDecorator ItemImage
        {
            get { return GetValue(ItemImageProperty) as IImageDecorator; }
            set { SetValue(ItemImageProperty, value); }
        }

        public IComponentMember SelectedMember
        {
            get { return GetValue(SelectedMemberProperty) as IComponentMember; }
            set { SetValue(SelectedMemberProperty, value); }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Inner canvas that holds all drawn content; it is the only child of this control, and its
        /// size follows this control's render size.
        /// </summary>
        protected readonly Canvas _canvasTruss = new Canvas();
        protected readonly Color _lormenixBlue = Color.FromRgb(0x1, 0x77, 0xF5);
        /// <summary>
        /// Fraction of the fitting scale left as margin: the limiting axis fills 90% of the canvas,
        /// leaving 5% at each side.
        /// </summary>
        protected readonly double _scaleDifference = 0.1;
        /// <summary>
        /// Bounding box of the last drawn item, seeded inverted so that the first point compared
        /// replaces both corners.
        /// </summary>
        protected Point _minPoint = new Point(double.MaxValue, double.MaxValue);
        protected Point _maxPoint = new Point(double.MinValue, double.MinValue);

        // brushes
        private readonly SolidColorBrush _trussImageMemberFillBrush;
        private readonly SolidColorBrush _trussImageSheathingMemberFillBrush;
        private readonly SolidColorBrush _trussImageNearPosiMemberFillBrush;
        private readonly SolidColorBrush _trussImageFarPosiMemberFillBrush;
        private readonly SolidColorBrush _trussImageFullPosiMemberFillBrush;
        private readonly SolidColorBrush _trussImageSelectedMemberFillBrush;
        private readonly SolidColorBrush _trussImageSelectedSheathingMemberFillBrush;
        private readonly SolidColorBrush _trussImagePlateFillBrush;
        private readonly SolidColorBrush _fieldFramedImageMemberFillBrush;
        private readonly SolidColorBrush _turboWebMemberFillBrush;

        #endregion

        public TrussImageControl()
        {
            // 0x40 is 64 of 255, about 25% opacity, used for both sheathing brushes so sheathing
            // reads as a tint over whatever lies beneath.
            byte alpha = 0x40;

            _fieldFramedImageMemberFillBrush = new SolidColorBrush(Colors.LightGray);
            _trussImageMemberFillBrush = new SolidColorBrush(Color.FromRgb(255, 255, 0));
            _trussImageSheathingMemberFillBrush = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 0));
            _trussImageNearPosiMemberFillBrush = new SolidColorBrush(Color.FromRgb(0xF5, 0xF5, 0xF5));
            _trussImageFarPosiMemberFillBrush = new SolidColorBrush(Color.FromRgb(0xD3, 0xD3, 0xD3));
            _trussImageFullPosiMemberFillBrush = new SolidColorBrush(Color.FromRgb(0xC0, 0xC0, 0xC0));
            _trussImagePlateFillBrush = new SolidColorBrush(Color.FromRgb(0xD5, 0xD5, 0xD5)) { Opacity = 0.5 };
            _trussImageSelectedMemberFillBrush = new SolidColorBrush(_lormenixBlue);
            _trussImageSelectedSheathingMemberFillBrush = new SolidColorBrush(Color.FromArgb(alpha, 1, 119, 245));
            _turboWebMemberFillBrush = new SolidColorBrush(Colors.SandyBrown);

            // Scale 1 and an empty translate make this an identity transform on the inner canvas;
            // shape placement comes from the transform set on each shape.
            var group = new TransformGroup();
            group.Children.Add(new ScaleTransform(1, 1));
            group.Children.Add(new TranslateTransform());
            _canvasTruss.RenderTransform = group.Clone();
            // Keeps shapes that extend beyond the inner canvas from painting outside it.
            _canvasTruss.ClipToBounds = true;
            Children.Clear();
            Children.Add(_canvasTruss);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // The inner canvas size is the input to the fitting scale, so it must be set before
            // the transform is rebuilt below.
            _canvasTruss.Height = sizeInfo.NewSize.Height;
            _canvasTruss.Width = sizeInfo.NewSize.Width;

            double scaleFactor;
            // Uses the stored bounds, so the item is not scanned again; before the first drawing
            // they are still the inverted seeds, but there are then no shapes to receive the
            // result.
            var canvasTransformGroup = GetCanvasTransformGroupAndScaleFactor(_minPoint, _maxPoint, 1.0 - _scaleDifference, out scaleFactor);

            if (_canvasTruss.Children.Count > 0)
            {
                // refresh thickness of line
                var shapes = _canvasTruss.Children.OfType<Canvas>().SelectMany(x => x.Children.OfType<Shape>());
                // Only shapes directly inside the member and plate canvases are reached; each gets
                // the newly built shared transform.
                foreach (var shape in shapes)
                {
                    shape.RenderTransform = canvasTransformGroup;
                    // Plates are recognised by their fill brush instance and keep half the stroke.
                    // Other shapes get the full scale factor, including the unfilled selection
                    // circle, whose stroke was drawn at twice the plate stroke, so the ratios set
                    // at draw time are kept.
                    shape.StrokeThickness = shape.Fill == _trussImagePlateFillBrush ? 0.5 * scaleFactor : scaleFactor;
                }
            }
        }

        /// <summary>
        /// Widens the caller's min and max corners to cover every polygon point of the given
        /// pieces; it never shrinks them, so callers seed with inverted extremes, and an empty
        /// sequence leaves both untouched.
        /// </summary>
        protected void FindMinMaxPoints(ref Point minPoint, ref Point maxPoint, IEnumerable<IPolygonMember> pieces)
        {
            // get polygon pieces, LINQ to extract points, then get min/max
            foreach (var point in pieces.SelectMany(x => x.Polygon))
            {
                if (point.X < minPoint.X)
                {
                    minPoint.X = point.X;
                }
                if (point.Y < minPoint.Y)
                {
                    minPoint.Y = point.Y;
                }
                if (point.X > maxPoint.X)
                {
                    maxPoint.X = point.X;
                }
                if (point.Y > maxPoint.Y)
                {
                    maxPoint.Y = point.Y;
                }
            }
        }

        /// <summary>
        /// Public route into the size handling, so a host can force the relayout with its own size
        /// info.
        /// </summary>
        public void RenderSizeChanged(SizeChangedInfo sizeChangedInfo)
        {
            OnRenderSizeChanged(sizeChangedInfo);
        }

        /// <summary>
        /// The point collection is cloned so each visual polygon holds its own points, independent
        /// of the collection passed in.
        /// </summary>
        protected Polygon CreatePolygon(PointCollection points, Brush brush, Transform transform)
        {
            return new Polygon
            {
                Points = points.Clone(),
                Fill = brush,
                RenderTransform = transform
            };
        }

        protected virtual void DrawCanvas()
        {
            // Cleared and shown before the check, so an item that is null or has no polygon
            // members leaves an empty canvas.
            _canvasTruss.Children.Clear();
            _canvasTruss.Visibility = Visibility.Visible;

            if (ItemImage != null && ItemImage.GetPolygonMembers().Any())
            {
                // get min and max points truss for coordinate tranformations
                _minPoint.X = _minPoint.Y = double.MaxValue;
                _maxPoint.X = _maxPoint.Y = double.MinValue;
                FindMinMaxPoints(ref _minPoint, ref _maxPoint, ItemImage.GetPolygonMembers());

                double scaleFactor;
                var canvasTransformGroup = GetCanvasTransformGroupAndScaleFactor(_minPoint, _maxPoint, 1.0 - _scaleDifference, out scaleFactor);

                // Members are added before plates, so plates render over members.
                _canvasTruss.Children.Add(DrawAllMembers(canvasTransformGroup, scaleFactor, ItemImage.GetPolygonMembers(), ItemImage.IsColorInFieldFramedItem));
                _canvasTruss.Children.Add(DrawAllPlates(canvasTransformGroup, scaleFactor, ItemImage.GetPolygonMembers()));
            }
        }

        /// <summary>
        /// Builds the model-to-canvas transform: flip Y about half the Y extent, scale uniformly,
        /// then translate so the box is centered. The scale factor returned is the model extent
        /// divided by 600 and is used as stroke thickness, so the on-screen stroke depends on
        /// canvas size rather than on the model's units.
        /// </summary>
        protected TransformGroup GetCanvasTransformGroupAndScaleFactor(Point minPoint, Point maxPoint, double scaleAdjustment, out double scaleFactor)
        {
            var width = Math.Max(maxPoint.X - minPoint.X, maxPoint.Y - _minPoint.Y);
            var canvasSize = 600.0;
            // Example: an item 1200 units across gives 2, which each shape's own scale then brings
            // down to screen size.
            scaleFactor = width / canvasSize;
            // The smaller of the two axis ratios is used so the whole box fits; for example,
            // extents 100 by 50 on a 500 by 300 canvas give min(5, 6) × 0.9 = 4.5. An axis with
            // zero extent divides to infinity, and the other axis decides.
            var scale = Math.Min(_canvasTruss.Width / Math.Abs(maxPoint.X - minPoint.X), _canvasTruss.Height / Math.Abs(maxPoint.Y - minPoint.Y)) * scaleAdjustment;

            // With the example above and minimum X 0, the X translation is 0 × 4.5 + 250 − 225 =
            // 25, so the box spans 25 to 475 across the 500-wide canvas.
            return new TransformGroup()
            {
                Children =
                    {
                        new ScaleTransform(1, -1, 0, ((maxPoint.Y - minPoint.Y) / 2.0)),
                        new ScaleTransform(scale, scale),
                        new TranslateTransform(-minPoint.X * scale + (_canvasTruss.Width/2.0) - ((maxPoint.X - minPoint.X) * scale / 2.0),
                            minPoint.Y * scale + (_canvasTruss.Height/2.0) - ((maxPoint.Y - minPoint.Y) * scale / 2.0))
                    }
            };
        }

        /// <summary>
        /// Reads the member polygon as two ends: indices 0 to NumPointsOnFirstEnd−1 are the first
        /// end and the rest are the second. The side from point 0 to the last point and the side
        /// from point NumPointsOnFirstEnd−1 to NumPointsOnFirstEnd are the two long edges.
        /// </summary>
        protected void DrawTurboWebOverlay(Transform transform, double scaleFactor, Canvas memberCanvas, IComponentMember componentMember, Polygon2D polygon)
        {
            // These four corners are the default ends of the two drawn edges; DrawTurboEnd moves
            // them by reference when an end gets a circle.
            Point pnt1Edge1 = new Point(polygon[0].X, polygon[0].Y);
            Point pnt2Edge1 = new Point(polygon[componentMember.NumPointsOnFirstEnd - 1].X, polygon[componentMember.NumPointsOnFirstEnd - 1].Y);
            Point pnt1Edge2 = new Point(polygon[polygon.Count - 1].X, polygon[polygon.Count - 1].Y);
            Point pnt2Edge2 = new Point(polygon[componentMember.NumPointsOnFirstEnd].X, polygon[componentMember.NumPointsOnFirstEnd].Y);

            Line edge1Line = new Line();
            Line edge2Line = new Line();
            Line centerLine = new Line();
            float halfTurboCircleDiameter = 0;
            // The circle radius is the distance from one long edge to the line halfway between
            // both edges, i.e. half the member depth; if either edge cannot be built, the radius
            // stays 0.
            if (Lines.iCalcLinePointPoint2(out edge1Line, polygon[0], polygon[polygon.Count - 1]) > 0 &&
                Lines.iCalcLinePointPoint2(out edge2Line, polygon[componentMember.NumPointsOnFirstEnd - 1], polygon[componentMember.NumPointsOnFirstEnd]) > 0)
            {
                Lines.CalcLineDivision(out centerLine, edge1Line, edge2Line, 0.5f);
                halfTurboCircleDiameter = Lines.fGetLineDistAbove(edge1Line, centerLine);
            }

            // A near-zero radius means the edges coincide or could not be built; nothing is drawn,
            // not even the edges.
            if (Math.Abs(halfTurboCircleDiameter) < 0.001f)
            {
                return;
            }

            if (componentMember.TurboLeftFlag > 0)
            {
                // The left end is the first NumPointsOnFirstEnd points; drawing it may move the
                // first-end corners of both edges.
                DrawTurboEnd(transform, scaleFactor, memberCanvas, polygon, edge1Line, edge2Line, centerLine, halfTurboCircleDiameter, 0, componentMember.NumPointsOnFirstEnd - 1, componentMember.NumPointsOnFirstEnd, ref pnt1Edge1, ref pnt2Edge1);
            }

            if (componentMember.TurboRightFlag > 0)
            {
                // The right end is the remaining points, from NumPointsOnFirstEnd to the last
                // index.
                DrawTurboEnd(transform, scaleFactor, memberCanvas, polygon, edge1Line, edge2Line, centerLine, halfTurboCircleDiameter, componentMember.NumPointsOnFirstEnd, polygon.Count - 1, polygon.Count - componentMember.NumPointsOnFirstEnd, ref pnt1Edge2, ref pnt2Edge2);
            }

            // Edges are drawn after the ends, so they use the corners as DrawTurboEnd left them.
            var memberEdge1 = new System.Windows.Shapes.Line();
            memberEdge1.X1 = pnt1Edge1.X;
            memberEdge1.Y1 = pnt1Edge1.Y;
            memberEdge1.X2 = pnt1Edge2.X;
            memberEdge1.Y2 = pnt1Edge2.Y;
            memberEdge1.Stroke = Brushes.Black;
            memberEdge1.StrokeThickness = scaleFactor;
            memberEdge1.RenderTransform = transform;
            memberCanvas.Children.Add(memberEdge1);

            var memberEdge2 = new System.Windows.Shapes.Line();
            memberEdge2.X1 = pnt2Edge1.X;
            memberEdge2.Y1 = pnt2Edge1.Y;
            memberEdge2.X2 = pnt2Edge2.X;
            memberEdge2.Y2 = pnt2Edge2.Y;
            memberEdge2.Stroke = Brushes.Black;
            memberEdge2.StrokeThickness = scaleFactor;
            memberEdge2.RenderTransform = transform;
            memberCanvas.Children.Add(memberEdge2);
        }

        /// <summary>
        /// Places one end circle of the given radius, then moves each edge end point to where a
        /// line perpendicular to the center line, through the circle center, meets that long edge.
        /// </summary>
        private void DrawTurboEnd(Transform transform, double scaleFactor, Canvas memberCanvas, Polygon2D polygon, Line edge1Line, Line edge2Line, Line centerLine, float turboCircleRadius, int firstPointIndex, int lastPointIndex, int numEndPoints, ref Point edge1EndPoint, ref Point edge2EndPoint)
        {
            Point2D circleOrigin = new Point2D();
            bool originOK = false;

            // For a two-point end, the center lies on the center line one radius away from the end
            // segment; the side of the segment is chosen by testing which offset puts the center
            // inside the polygon.
            if (numEndPoints == 2)
            {
                Line turboLine = new Line();
                if (Lines.iCalcLinePointPoint2(out turboLine, polygon[firstPointIndex], polygon[lastPointIndex]) > 0)
                {
                    Line offsetLine = new Line();
                    Lines.CalcLineAbove(out offsetLine, turboLine, turboCircleRadius);
                    if (Point2DUtils.IntersectLines(out circleOrigin, offsetLine, centerLine))
                    {
                        originOK = Polygon2DUtils.IsPointInPolygon(circleOrigin, polygon);
                        if (!originOK)
                        {
                            Lines.CalcLineAbove(out offsetLine, turboLine, -turboCircleRadius);
                            if (Point2DUtils.IntersectLines(out circleOrigin, offsetLine, centerLine))
                            {
                                originOK = Polygon2DUtils.IsPointInPolygon(circleOrigin, polygon);
                            }
                        }
                    }
                }
            }
            else if (numEndPoints == 3)
            {
                // For a three-point end, the center is one radius from both end segments. It is
                // found by trying the offset signs −,−; −,+; +,−; +,+ and keeping the first
                // intersection that lies inside the polygon.
                Line edge1StartLine = new Line();
                Line edge1EndLine = new Line();
                if (Lines.iCalcLinePointPoint2(out edge1StartLine, polygon[firstPointIndex], polygon[firstPointIndex + 1]) > 0 &&
                    Lines.iCalcLinePointPoint2(out edge1EndLine, polygon[firstPointIndex + 1], polygon[lastPointIndex]) > 0)
                {
                    for (int outerMultiplier = -1; outerMultiplier <= 1 && !originOK; outerMultiplier += 2)
                    {
                        for (int innerMultiplier = -1; innerMultiplier <= 1 && !originOK; innerMultiplier += 2)
                        {
                            Line offsetStartLine = new Line();
                            Lines.CalcLineAbove(out offsetStartLine, edge1StartLine, outerMultiplier * turboCircleRadius);

                            Line offsetEndLine = new Line();
                            Lines.CalcLineAbove(out offsetEndLine, edge1EndLine, innerMultiplier * turboCircleRadius);

                            if (Point2DUtils.IntersectLines(out circleOrigin, offsetStartLine, offsetEndLine))
                            {
                                originOK = Polygon2DUtils.IsPointInPolygon(circleOrigin, polygon);
                            }
                        }
                    }
                }
            }
            // Any other point count, or no candidate inside the polygon, falls back to the
            // midpoint of the end's first and last points.
            if (!originOK)
            {
                circleOrigin = Point2DUtils.CalcMidpoint(polygon[firstPointIndex], polygon[lastPointIndex]);
            }

            Line ltCircle2 = new Line();
            Lines.CalcLinePerpPoint(out ltCircle2, centerLine, circleOrigin, 0);

            Point2D pt0 = new Point2D();
            // If the perpendicular runs parallel to an edge, no intersection is found and that
            // edge keeps its polygon corner.
            if (Point2DUtils.IntersectLines(out pt0, ltCircle2, edge1Line))
            {
                edge1EndPoint.X = pt0.X;
                edge1EndPoint.Y = pt0.Y;
            }

            Point2D pt1 = new Point2D();
            if (Point2DUtils.IntersectLines(out pt1, ltCircle2, edge2Line))
            {
                edge2EndPoint.X = pt1.X;
                edge2EndPoint.Y = pt1.Y;
            }

            var memberTurbo = new Path();
            // The radius is in model units; the shape's transform scales it the same way as the
            // polygons.
            memberTurbo.Data = new EllipseGeometry(new Point(circleOrigin.X, circleOrigin.Y), turboCircleRadius, turboCircleRadius);
            memberTurbo.Stroke = Brushes.Black;
            memberTurbo.StrokeThickness = scaleFactor;
            memberTurbo.RenderTransform = transform;
            memberCanvas.Children.Add(memberTurbo);
        }

        /// <summary>
        /// Builds a canvas of plate outlines: each plate component with at least one point becomes
        /// a half-transparent gray polygon with a black stroke at half the member stroke thickness.
        /// </summary>
        protected Canvas DrawAllPlates(Transform transform, double scaleFactor, IEnumerable<IPolygonMember> polygonMembers)
        {
            var platesCanvas = new Canvas();

            var thickness = 0.5 * scaleFactor;

            // LINQ query to extract plate polygons, used for loop to build visuals
            var plates = polygonMembers.OfType<IComponentMember>().Where(x => x.ComponentPieceType == ComponentPieceType.Plate && x.Polygon.Any());
            foreach (var plate in plates)
            {
                // replace member points with visual points
                var plateVisCollection = new PointCollection(plate.Polygon.Select(x => new Point(x.X, x.Y)));

                // add visual Polygon to canvas
                var visMember = CreatePolygon(plateVisCollection, _trussImagePlateFillBrush, transform);
                visMember.Stroke = Brushes.Black;
                visMember.StrokeThickness = thickness;
                platesCanvas.Children.Add(visMember);
            }

            // Highlight the selected item
            if (SelectedMember != null)
            {
                // Only a selected plate is marked here, and it is marked from SelectedMember
                // itself whether or not it is among polygonMembers.
                if (SelectedMember.ComponentPieceType == ComponentPieceType.Plate)
                {
                    // get multiple of 2 of radius to denote item
                    var plateMinPoint = new Point(double.MaxValue, double.MaxValue);
                    var plateMaxPoint = new Point(double.MinValue, double.MinValue);
                    FindMinMaxPoints(ref plateMinPoint, ref plateMaxPoint, new IComponentMember[]{SelectedMember});

                    var center = new Point((plateMaxPoint.X + plateMinPoint.X) / 2.0,
                                                      (plateMaxPoint.Y + plateMinPoint.Y) / 2.0);
                    // This larger bounding extent is doubled again for the ellipse radii; for
                    // example, a plate 4 by 3 gives 4, then radii of 8, so the circle is 16 across
                    // and centered on the plate's box.
                    var radius = Math.Max((plateMaxPoint.X - plateMinPoint.X), (plateMaxPoint.Y - plateMinPoint.Y));
                    var size = 2.0 * radius;

                    var member = new Path();
                    member.Data = new EllipseGeometry(center, size, size);
                    member.Stroke = Brushes.Red;
                    member.StrokeThickness = 2.0 * thickness;
                    member.RenderTransform = transform;
                    platesCanvas.Children.Add(member);
                }
            }

            return platesCanvas;
        }

        /// <summary>
        /// Static callback shared by both dependency properties; a sender of another type is
        /// ignored.
        /// </summary>
        private static void RefreshDrawing(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TrussImageControl)?.DrawCanvas();
        }
    }
}
