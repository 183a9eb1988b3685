/*
 * Translates a WPF Drawing tree into ETP drawing commands written through an EtpFileHelper.
 * Convert resets all state and builds a transform group that maps WPF units (96 per inch) to ETP
 * units (1000 per inch), flips Y and shifts to the output rectangle; it then walks the tree
 * recursively. Each group's transform and clip are pushed before its children and popped after
 * them. Geometry becomes polygons, polylines, line segments or native ellipses, glyph runs become
 * text and images are rasterised to bitmaps. Pen, brush and font state is cached, so a select
 * command is written only when the requested state differs from the last one written.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities;
using SysDrawing = System.Drawing;
using SysDrawingColor = System.Drawing.Color;
using EtpHatchStyle = LormeNix.Reporting.ReportEngine.CustomReportItems.RenderingHints.EtpHatchStyle;

namespace LormeNix.Reporting.ReportEngine.Core {
    using FontStyles = System.Windows.FontStyles;
    using System.Windows.Media;
    using Point = System.Windows.Point;
    using System.Linq;

    /// <summary>
    /// This class is used for converting WPF shapes (as presented to the 
    /// custom PDF renderer) into native ETP commands that plot to a DSDB 
    /// file.
    /// </summary>
    internal class WpfToEtpConverter : BaseDisposable {
        #region Private Fields

        /// <summary>
        /// Two points one unit apart along the diagonal, shared by all instances and only read.
        /// ScaleLengthToEtp maps both through the current transforms and measures the distance
        /// between them.
        /// </summary>
        private static Point[] _unitVectorPoints;

        private EtpFileHelper _etpOutput;
        /// <summary>
        /// Children are applied in list order. Pushed group transforms are inserted at index 0, so
        /// the innermost group's transform is applied first. After the group transforms come the
        /// optional image scale, the ETP scale and the output translate that Convert adds.
        /// </summary>
        private GeneralTransformGroup _transformStack;
        /// <summary>
        /// One entry per pushed context, held in ETP coordinates. The top entry is the active clip,
        /// and Rect.Empty means "not clipped".
        /// </summary>
        private List<Rect> _clipStack;

        /// <summary>
        /// The last brush colour written. Null means no brush has been written since Reset, which
        /// forces the next SelectFill to write one.
        /// </summary>
        private SysDrawingColor? _selectedBrushColour;
        private SysDrawingColor _selectedPenColour;
        /// <summary>
        /// Set to NaN by Reset so that the first SelectPen call always writes a pen, whatever
        /// colour it is given.
        /// </summary>
        private float _selectedPenThickness;
        private BorderStyleEnum _selectedPenStyle;
        private EtpHatchStyle _selectedHatchStyle;

        private float _selectedFontHeightInPoints;
        private double _selectedFontAngle;
        private bool _selectedFontIsBold;
        private bool _selectedFontIsItalic;
        private string _selectedFontFamily;

        /// <summary>
        /// Reset does not clear this, so a scale given to SetImageScale applies to every later
        /// Convert call.
        /// </summary>
        private bool _imageScaleSet;
        private float _imageScaleX;
        private float _imageScaleY;

        #endregion
        #region Construction

        /// <summary>
        /// The components are 1/√2 so that the vector has length exactly 1. A transformed copy
        /// therefore measures the length of one local unit in ETP space.
        /// </summary>
        static WpfToEtpConverter() {
            // The following guy is sufficient to work out the number of 
            // dots per inch for the current transform.
            double unit = (1.0 / Math.Sqrt(2.0));
            _unitVectorPoints = new Point[] {
                new Point(0.0, 0.0),
                new Point(unit, unit)
            };
        }

        /// <summary>
        /// Constructs a type that is used to convert WPF primitives into ETP 
        /// primitives and vice-versa.
        /// </summary>
        /// <param name="etpOutput">
        /// An ETP output helper class that allows us to interact with an ETP file.
        /// </param>
        public WpfToEtpConverter(EtpFileHelper etpOutput) {
            // Nothing is written here. If the output helper is null, Convert only resets state.
            _transformStack = new GeneralTransformGroup();
            _clipStack = new List<Rect>();
            _etpOutput = etpOutput;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Converts the provided WPF drawing into ETP output.
        /// </summary>
        /// <param name="drawingRoot">a WPF drawing</param>
        /// <param name="outputRect">the output rectangle to map the image onto</param>
        public void Convert(Drawing drawingRoot, RectangleF outputRect) {
            // Reset our local state ...

            Reset();

            // Convert to native primitives ...
            if(_etpOutput != null) {
                // Assume a scaling factor pending reworking of ETP functionality
                double etpUnitsPerPixel = 1000.0f / 96.0f;

                // Added first, so the image scale acts on WPF coordinates before they are
                // converted to ETP units.
                if(_imageScaleSet) {
                    _transformStack.Children.Add(new ScaleTransform(_imageScaleX, _imageScaleY));
                }

                // Each WPF unit becomes about 10.4167 ETP units (1000/96). The negative Y factor
                // makes ETP Y point upward, which is why ellipse and image corners are swapped
                // later.
                ScaleTransform scaleTransform = new ScaleTransform(etpUnitsPerPixel, -etpUnitsPerPixel);
                // Added last, so outputRect.X and Y are offsets in ETP units, applied after
                // scaling.
                TranslateTransform translateTransform = new TranslateTransform(outputRect.X, outputRect.Y);
                _transformStack.Children.Add(scaleTransform);
                _transformStack.Children.Add(translateTransform);

                RecursivelyConvertDrawing(drawingRoot);
            }
        }

        /// <summary>
        /// Must be called before Convert, because Convert reads these fields while it builds the
        /// transform group.
        /// </summary>
        public void SetImageScale(float imageScaleX, float imageScaleY) {
            _imageScaleX = imageScaleX;
            _imageScaleY = imageScaleY;
            _imageScaleSet = true;
        }

        #endregion
        #region Private Methods: State Capture

        /// <summary>
        /// Leaves the output helper and the image scale untouched. Clearing the selected font
        /// family and brush colour and setting the pen thickness to NaN makes the next select of
        /// each kind write unconditionally.
        /// </summary>
        private void Reset() {
            _transformStack.Children.Clear();
            _clipStack.Clear();

            _selectedBrushColour = null;
            _selectedPenColour = SysDrawingColor.Transparent;
            _selectedPenThickness = float.NaN;
            _selectedPenStyle = BorderStyleEnum.None;

            _selectedFontFamily = null;
            _selectedFontHeightInPoints = 0;
            _selectedFontAngle = 0;
            _selectedFontIsBold = false;
            _selectedFontIsItalic = false;
        }

        /// <summary>
        /// Returns true when a brush command was issued, or would have been if the output were
        /// present. Hatched brushes write a hatch brush, a zero-alpha colour writes a null brush,
        /// and anything else writes a solid brush.
        /// </summary>
        private bool SelectFill(Brush fillBrush) {
            Color wpfColour = FillColourFromBrush(fillBrush);
            EtpHatchStyle hatchStyle = HatchStyleFromBrush(fillBrush);

            SysDrawingColor colour;
            if(hatchStyle == EtpHatchStyle.NotHatched) {
                // NormaliseColour discards partial alpha, so any visible fill is written fully
                // opaque.
                colour = NormaliseColour(wpfColour);
            }
            else {
                // For hatches, a brush with no usable colour yields Colors.Transparent and is
                // drawn in black rather than as nothing.
                colour = NormaliseHatchColour(wpfColour);
            }

            // Any pure white that is not fully transparent is written as 254,254,254, so exact
            // white never reaches the brush command.
            if(colour.R == 255 && colour.G == 255 && colour.B == 255 && colour.A != 0) {
                colour = SysDrawingColor.FromArgb(254, 254, 254);
            }

            bool selected;
            // A repeat request with the same colour and hatch style writes nothing, which keeps
            // unchanged fills from emitting duplicate brush commands.
            if(_selectedBrushColour != null) {
                if(_selectedBrushColour.Value != colour || _selectedHatchStyle != hatchStyle) {
                    selected = true;
                    _selectedHatchStyle = hatchStyle;
                    _selectedBrushColour = colour;
                }
                else {
                    selected = false;
                }
            }
            else {
                _selectedHatchStyle = hatchStyle;
                _selectedBrushColour = colour;
                selected = true;
            }

            if(selected && _etpOutput != null) {
                if(_selectedHatchStyle != EtpHatchStyle.NotHatched) {
                    _etpOutput.WriteHatchBrush(_selectedBrushColour.Value, (int)_selectedHatchStyle);
                }
                else if(_selectedBrushColour.Value.A == 0) {
                    _etpOutput.WriteNullBrush();
                }
                else {
                    _etpOutput.WriteBrush(_selectedBrushColour.Value);
                }
            }

            return selected;
        }

        /// <summary>
        /// A null pen means "no outline". It keeps the current thickness and style and asks for a
        /// transparent colour, so only the colour change can trigger a write.
        /// </summary>
        private bool SelectPen(Pen wpfPen) {
            SysDrawingColor colour;
            float thickness;
            BorderStyleEnum borderStyle;
            if(wpfPen == null) {
                colour = SysDrawingColor.Transparent;
                thickness = _selectedPenThickness;
                borderStyle = _selectedPenStyle;
            }
            else {
                colour = NormaliseColour(FillColourFromBrush(wpfPen.Brush));
                // Thickness is measured in ETP units under the current transforms, rounded to a
                // whole unit and divided by 1000. For example, a 1-unit pen with no other
                // transforms measures about 10.42, rounds to 10 and is written as 0.01.
                thickness = (float)Math.Round(ScaleLengthToEtp(wpfPen.Thickness)) / 1000f;

                // Any dash style other than Dot or Dash is written as Solid.
                if(wpfPen.DashStyle == DashStyles.Dot) {
                    borderStyle = BorderStyleEnum.Dotted;
                }
                else if(wpfPen.DashStyle == DashStyles.Dash) {
                    borderStyle = BorderStyleEnum.Dashed;
                }
                else {
                    borderStyle = BorderStyleEnum.Solid;
                }
            }

            if(
                float.IsNaN(_selectedPenThickness) ||
                _selectedPenColour != colour ||
                _selectedPenThickness != thickness ||
                _selectedPenStyle != borderStyle) {
                // A transparent pen writes a null pen, passing the current brush colour (black if
                // none) to the helper. Thickness 0 and style None are cached so that a later
                // visible pen of any size is detected as a change.
                if(colour.A == 0) {
                    _etpOutput.WriteNullPen(_selectedBrushColour ?? SysDrawingColor.Black);
                    thickness = 0;
                    borderStyle = BorderStyleEnum.None;
                }
                else {
                    _etpOutput.WritePen(colour, thickness, borderStyle);
                }
                _selectedPenColour = colour;
                _selectedPenThickness = thickness;
                _selectedPenStyle = borderStyle;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true and writes a font command only when no font has been selected since Reset
        /// or when any attribute differs from the cached one. An identical request writes nothing.
        /// </summary>
        private bool SelectFont(float heightInPoints, double angle, bool isBold, bool isItalic, string fontFamily) {
            // See if the current font is different to the previous font...

            bool selected = string.IsNullOrEmpty(_selectedFontFamily);
            if(!selected) {

                if(_selectedFontHeightInPoints != heightInPoints ||
                    _selectedFontAngle != angle ||
                    _selectedFontIsBold != isBold ||
                    _selectedFontIsItalic != isItalic ||
                    _selectedFontFamily != fontFamily) {
                    selected = true;
                }
                else {
                    // Compare the angles once both are normalised to positive values.

                    double existing = _selectedFontAngle;
                    // Both angles are shifted into the non-negative range before comparing, so for
                    // example -90 and 270 compare equal within the 0.1 degree tolerance.
                    double incoming = angle;
                    while(existing < 0) {
                        existing += 360d;
                    }
                    while(incoming < 0) {
                        incoming += 360d;
                    }

                    selected = Math.Abs(existing - incoming) > 0.1;
                }
            }

            // If it is different, let's select it ...
            if(selected) {
                _selectedFontHeightInPoints = heightInPoints;
                _selectedFontAngle = angle;
                _selectedFontIsBold = isBold;
                _selectedFontIsItalic = isItalic;
                _selectedFontFamily = fontFamily;
                _etpOutput.WriteFont(heightInPoints, angle, isBold, isItalic, fontFamily);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The transform is inserted before the clip is measured, so the clip geometry's bounds are
        /// mapped through the new transform and every outer one into ETP space. The new clip is
        /// combined with the current top so that nested clips only shrink.
        /// </summary>
        private void PushContext(GeneralTransform transform, Geometry clipGeometry) {
            if(transform == null) {
                // A null transform still takes a slot, so every push has something for PopContext
                // to remove at index 0.
                transform = System.Windows.Media.Transform.Identity;
            }
            _transformStack.Children.Insert(0, transform);

            // We need to grab the clipping rectangle and transform it ...
            Rect clipRect;
            int topIndex = _clipStack.Count - 1;
            if(clipGeometry != null) {
                Rect originalClipRect = clipGeometry.Bounds;
                clipRect = _transformStack.TransformBounds(originalClipRect);
            }
            else {
                if(topIndex >= 0) {
                    clipRect = _clipStack[topIndex];
                }
                else {
                    clipRect = Rect.Empty;
                }
            }

            // See if we can intersect them ...
            if(topIndex >= 0) {
                Rect existingClipRect = _clipStack[topIndex];
                // An empty top means the outer context is unclipped, so the new rectangle, which
                // may itself be empty, becomes the clip unchanged.
                if(existingClipRect.IsEmpty) {
                    _clipStack.Add(clipRect);
                    return;
                }
                else {
                    Rect topRect = _clipStack[topIndex];
                    // A context without its own clip inherits the enclosing clip unchanged.
                    if(clipRect.IsEmpty) {
                        _clipStack.Add(topRect);
                        return;
                    }
                    else {
                        if(topRect.IntersectsWith(clipRect)) {
                            clipRect.Intersect(topRect);
                            _clipStack.Add(clipRect);
                            return;
                        }
                        else {
                            // Disjoint clips leave a zero-area rectangle. Unlike Rect.Empty, a
                            // zero-area rectangle is not IsEmpty, so it still counts as a clip
                            // that nothing can fall inside.
                            _clipStack.Add(new Rect(topRect.X, topRect.Y, 0, 0));
                            return;
                        }
                    }
                }
            }

            _clipStack.Add(clipRect);
        }

        /// <summary>
        /// Must be paired with exactly one earlier PushContext. It removes the transform at index 0
        /// and the top clip entry.
        /// </summary>
        private void PopContext() {
            _transformStack.Children.RemoveAt(0);
            _clipStack.RemoveAt(_clipStack.Count - 1);
        }
        #endregion
        #region Private Methods: Transformations and Simplifications

        /// <summary>
        /// ETP coordinates are written as whole units. Math.Round uses round-half-to-even by
        /// default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private PointF RoundToEtp(Point point) {
            return new PointF((float)Math.Round(point.X), (float)Math.Round(point.Y));
        }

        private PointF[] RoundToEtp(IList<Point> accuratePoints) {
            PointF[] etpPoints = new PointF[accuratePoints.Count];
            for(int index = 0; index < accuratePoints.Count; index++) {
                Point point = accuratePoints[index];
                float x = (float)Math.Round(point.X);
                float y = (float)Math.Round(point.Y);
                etpPoints[index] = new PointF(x, y);
            }

            return etpPoints;
        }

        /// <summary>
        /// Maps a local WPF point through the group transforms, the image scale, the ETP scale and
        /// the translate, in that order.
        /// </summary>
        private Point TransformToEtp(Point wpfVertex) {
            return _transformStack.Transform(wpfVertex);
        }

        private Rect TransformBoundsToEtp(Rect wpfRect) {
            return _transformStack.TransformBounds(wpfRect);
        }

        private List<Point> TransformToEtp(IList<Point> wpfVerticies) {
            List<Point> wpfPoints = new List<Point>(wpfVerticies.Count);
            for(int index = 0; index < wpfVerticies.Count; index++) {
                wpfPoints.Add(TransformToEtp(wpfVerticies[index]));
            }

            return wpfPoints;
        }

        /// <summary>
        /// Because the probe vector has length 1 and the two ends are subtracted, translation
        /// cancels. The result is the local length scaled by the current transform. With only the
        /// base ETP scale, the result is the length times about 10.4167.
        /// </summary>
        private double ScaleLengthToEtp(double lengthInLocalWpfUnits) {
            List<Point> transformed = this.TransformToEtp(_unitVectorPoints);
            double deltaX = (transformed[1].X - transformed[0].X) * lengthInLocalWpfUnits;
            double deltaY = (transformed[1].Y - transformed[0].Y) * lengthInLocalWpfUnits;

            return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
        }

        #endregion
        #region Private Methods: WPF Conversion

        /// <summary>
        /// Only GeometryDrawing, GlyphRunDrawing, ImageDrawing and DrawingGroup are converted; any
        /// other Drawing type produces no output. An empty group is skipped together with its
        /// transform and clip.
        /// </summary>
        private void RecursivelyConvertDrawing(Drawing drawing) {
            DrawingGroup drawingGroup = drawing as DrawingGroup;
            if(drawingGroup == null) {
                // Process as single drawing
                if(drawing is GeometryDrawing) {
                    ConvertGeometryPrimitive((GeometryDrawing)drawing);
                }
                else if(drawing is GlyphRunDrawing) {
                    ConvertTextPrimitive((GlyphRunDrawing)drawing);
                }
                else if(drawing is ImageDrawing) {
                    ConvertImagePrimitive((ImageDrawing)drawing);
                }
            }
            else {

                // DrawingGroup
                if(drawingGroup.Children.Count > 0) {
                    bool pushed = false;
                    // A context is pushed only when the group has a transform or clip, and is
                    // popped after all children, so siblings never see each other's contexts.
                    if(drawingGroup.Transform != null || drawingGroup.ClipGeometry != null) {
                        this.PushContext(drawingGroup.Transform, drawingGroup.ClipGeometry);
                        pushed = true;
                    }

                    // Try merged text ...
                    if(!TryMergeDrawingGroup(drawingGroup)) {
                        foreach(Drawing child in drawingGroup.Children) {
                            RecursivelyConvertDrawing(child);
                        }
                    }

                    if(pushed) {
                        this.PopContext();
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on the geometry type. Rectangles and stream geometries are flattened, path
        /// geometries are walked segment by segment, and lines are drawn with the current clip. Any
        /// other geometry type, such as a group or combined geometry, produces no output.
        /// </summary>
        private void ConvertGeometryPrimitive(GeometryDrawing primitive) {
            // Don't output anything that is flagged to be suppressed from ETP output ...
            if(
                ExcludeFromEtp(primitive.Geometry) ||
                ExcludeFromEtp(primitive.Pen)) {
                return;
            }

            if(primitive.Geometry is RectangleGeometry) {
                RectangleGeometry rect = (RectangleGeometry)primitive.Geometry;
                ConvertPathGeometry(primitive, rect.GetFlattenedPathGeometry());
            }
            else if(primitive.Geometry is EllipseGeometry) {
                EllipseGeometry ellipse = (EllipseGeometry)primitive.Geometry;

                Color filledWith = FillColourFromBrush(primitive.Brush);
                bool isFilled = filledWith.A != 0;
                // A filled ellipse, or one under rotation, skew or non-uniform scale, cannot use
                // the native ellipse command. It is tessellated into a polygon instead; the
                // polygon is left open when filled and closed when outline-only.
                if(isFilled || HasDistortingTransforms()) {
                    double stepSize = CalculateStepSize(ellipse);
                    Point[] etpVerticies = SimplifyEllipseGeometry(ellipse, stepSize, isFilled == false);
                    List<Point> etpPoints = this.TransformToEtp(etpVerticies);
                    this.DrawClippedPolygon(etpPoints, primitive.Brush, primitive.Pen);
                }
                else {
                    Rect bounds = this.TransformBoundsToEtp(ellipse.Bounds);

                    Rect clipRect;
                    bool isClipped = this.IsClipped(out clipRect);
                    // The native ellipse command is used only when it cannot cross the clip:
                    // either nothing is clipped or the clip fully contains the ellipse's bounds.
                    // Otherwise a tessellated outline is clipped as a polyline.
                    if(!isClipped || (isClipped && clipRect.Contains(bounds))) {
                        SelectFill(primitive.Brush);
                        SelectPen(primitive.Pen);
                        // The transformed bounds are in Y-up ETP space, so Y plus Height is the
                        // top edge. That value is passed as the rectangle's Y.
                        _etpOutput.WriteEllipse(
                            new RectangleF(
                                (float)bounds.X,
                                (float)(bounds.Y + bounds.Height), // invert Y's
                                (float)bounds.Width,
                                (float)bounds.Height));
                    }
                    else {
                        double stepSize = CalculateStepSize(ellipse);
                        Point[] etpVerticies = SimplifyEllipseGeometry(ellipse, stepSize, isFilled == false);
                        List<Point> etpPoints = this.TransformToEtp(etpVerticies);
                        this.DrawClippedPolyline(etpPoints, true, primitive.Pen);
                    }
                }
            }
            else if(primitive.Geometry is LineGeometry) {
                LineGeometry lineGeometry = (LineGeometry)primitive.Geometry;

                // Line geometry has no fill, so only the pen is selected before the clipped
                // segment is written.
                SelectPen(primitive.Pen);
                Point start = this.TransformToEtp(lineGeometry.StartPoint);
                Point end = this.TransformToEtp(lineGeometry.EndPoint);
                this.DrawClippedLineSegment(start, end);
            }
            else if(primitive.Geometry is PathGeometry) {
                this.ConvertPathGeometry(primitive, (PathGeometry)primitive.Geometry);
            }
            else if(primitive.Geometry is StreamGeometry) {
                PathGeometry simplifiedGeometry = ((StreamGeometry)primitive.Geometry).GetFlattenedPathGeometry();
                this.ConvertPathGeometry(primitive, simplifiedGeometry);
            }
        }

        private void ConvertPathGeometry(GeometryDrawing source, PathGeometry simplifiedGeometry) {
            if(source != null && simplifiedGeometry != null) {
                foreach(PathFigure figure in simplifiedGeometry.Figures) {
                    this.ConvertFigure(source.Brush, source.Pen, figure);
                }
            }
        }

        /// <summary>
        /// Chooses between three paths based on the segments' IsStroked flags. When every segment
        /// is stroked, one polygon or polyline carries both the fill and the outline. When no
        /// segment is stroked, only a fill is written. A mixed figure gets a fill polygon and then
        /// each stroked segment drawn on its own.
        /// </summary>
        private void ConvertFigure(Brush fill, Pen outline, PathFigure figure) {
            Color filledWith = FillColourFromBrush(fill);
            // The figure counts as filled only if it asks to be filled and the brush is hatched or
            // has a visible colour.
            bool isFilled = figure.IsFilled &&
                (HatchStyleFromBrush(fill) != EtpHatchStyle.NotHatched ||
                filledWith.A != 0);

            bool allStroked, nonStroked;
            // A figure with no segments comes back both all-stroked and non-stroked, and takes the
            // first branch.
            ScanFigure(figure, out allStroked, out nonStroked);
            if(allStroked) {
                List<Point> points = new List<Point>();
                points.Add(figure.StartPoint);
                Point previous = figure.StartPoint;
                foreach(PathSegment segment in figure.Segments) {
                    StrokeFigureSegment(segment, ref previous, points);
                }

                if(isFilled) {
                    List<Point> etpPoints = this.TransformToEtp(points);
                    DrawClippedPolygon(etpPoints, fill, outline);
                }
                else {
                    List<Point> etpPoints = this.TransformToEtp(points);
                    this.SelectPen(outline);
                    // The outline's closed state follows the figure's IsClosed flag. The pen was
                    // selected just above, because the polyline helpers do not select it for a
                    // null outline.
                    this.DrawClippedPolyline(etpPoints, figure.IsClosed, outline);
                }
            }
            else if(nonStroked) {
                // Figure has no strokes selected... can only be a fill...
                if(isFilled) {
                    List<Point> points = new List<Point>();
                    points.Add(figure.StartPoint);
                    Point previous = figure.StartPoint;
                    foreach(PathSegment segment in figure.Segments) {
                        StrokeFigureSegment(segment, ref previous, points);
                    }
                    List<Point> etpPoints = this.TransformToEtp(points);
                    // The fill is drawn with a null pen, so the polygon gets no outline even if a
                    // pen was given.
                    DrawClippedPolygon(etpPoints, fill, null);
                }
            }
            else {
                // Figure has a mixture of strokes... and we must convert... sigh...
                Point previous = figure.StartPoint;
                // The fill polygon is built from every segment, stroked or not. previous is reset
                // afterwards so that the stroking pass starts from the figure's start point again.
                if(isFilled) {
                    List<Point> strokeContext = new List<Point>();
                    strokeContext.Add(figure.StartPoint);
                    foreach(PathSegment segment in figure.Segments) {
                        StrokeFigureSegment(segment, ref previous, strokeContext);
                    }
                    List<Point> etpPoints = this.TransformToEtp(strokeContext);
                    DrawClippedPolygon(etpPoints, fill, null);
                }

                if(outline != null) {
                    SelectPen(outline);
                    previous = figure.StartPoint;
                    foreach(PathSegment segment in figure.Segments) {
                        // Passing null for the point list makes each segment draw itself
                        // immediately when its IsStroked flag is set. That is how unstroked gaps
                        // are skipped.
                        StrokeFigureSegment(segment, ref previous, null);
                    }
                }
            }
        }

        /// <summary>
        /// Works in two modes. With a point list, it appends the segment's points in local
        /// coordinates for a later polygon or polyline. With null, it draws the segment at once in
        /// ETP space if the segment is stroked. In both modes previous is advanced to the segment's
        /// end, so consecutive calls chain correctly.
        /// </summary>
        private void StrokeFigureSegment(PathSegment segment, ref Point previous, List<Point> combinedPoints) {
            if(segment is LineSegment) {
                LineSegment line = (LineSegment)segment;

                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        DrawClippedLineSegment(TransformToEtp(previous), TransformToEtp(line.Point));
                    }
                }
                else {
                    combinedPoints.Add(line.Point);
                }

                previous = line.Point;
            }
            else if(segment is PolyLineSegment) {
                PolyLineSegment segmentSegment = (PolyLineSegment)segment;

                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        List<Point> subpath = new List<Point>(segmentSegment.Points.Count + 1);
                        // Prefixing the previous end point joins this polyline to the one before
                        // it.
                        subpath.Add(previous);
                        subpath.AddRange(segmentSegment.Points);

                        List<Point> etpPoints = this.TransformToEtp(subpath);

                        DrawClippedPolyline(etpPoints, false, null);
                    }
                }
                else {
                    combinedPoints.AddRange(segmentSegment.Points);
                }

                previous = segmentSegment.Points[segmentSegment.Points.Count - 1];
            }
            else if(segment is ArcSegment) {
                ArcSegment arcSegment = (ArcSegment)segment;
                WpfHelper.ArcParameters arcParameters = WpfHelper.ArcSegmentToArc(previous, arcSegment);

                // What is an appropriate tessellation angle?
                double radius = Math.Max(arcParameters.Radii.Width, arcParameters.Radii.Height);
                double radianStepSize = Math.Min(45.0, 180.0 / radius) * Math.PI / 180.0;
                Point[] tessellatedPoints = arcParameters.Approximate(radianStepSize);

                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        List<Point> etpPoints = this.TransformToEtp(tessellatedPoints);

                        DrawClippedPolyline(etpPoints, false, null);
                    }
                }
                else {
                    combinedPoints.AddRange(tessellatedPoints);
                }

                previous = arcSegment.Point;
            }
            else if(segment is BezierSegment) {
                BezierSegment bezierSegment = (BezierSegment)segment;

                // Cubic curves are reduced to their chord: only the end point, Point3, is kept and
                // the control points are dropped.
                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        DrawClippedLineSegment(TransformToEtp(previous), TransformToEtp(bezierSegment.Point3));
                    }
                }
                else {
                    combinedPoints.Add(bezierSegment.Point3);
                }

                previous = bezierSegment.Point3;
            }
            else if(segment is PolyBezierSegment) {
                PolyBezierSegment polyBezierSegment = (PolyBezierSegment)segment;
                List<Point> search = new List<Point>(polyBezierSegment.Points.Count / 3 + 1);

                if(combinedPoints == null) {
                    // If no cominations are required, we stroke as we go, so include the
                    // starting point.
                    search.Add(previous);
                }

                // Points come in threes (two controls, one end), so indexes 2, 5, 8 and so on are
                // the curve end points. For example, 6 points give the end points at 2 and 5.
                for(int index = 2; index < polyBezierSegment.Points.Count; index += 3) {
                    search.Add(polyBezierSegment.Points[index]);
                }

                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        List<Point> etpPoints = this.TransformToEtp(search);

                        DrawClippedPolyline(etpPoints, false, null);
                    }
                }
                else {
                    combinedPoints.AddRange(search);
                }

                previous = search[search.Count - 1];
            }
            else if(segment is QuadraticBezierSegment) {
                QuadraticBezierSegment quadraticBezier = (QuadraticBezierSegment)segment;

                // Quadratic curves are likewise reduced to a straight line to their end point,
                // Point2.
                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        DrawClippedLineSegment(TransformToEtp(previous), TransformToEtp(quadraticBezier.Point2));
                    }
                }
                else {
                    combinedPoints.Add(quadraticBezier.Point2);
                }

                previous = quadraticBezier.Point2;
            }
            else if(segment is PolyQuadraticBezierSegment) {
                PolyQuadraticBezierSegment quadraticBezierSegment = (PolyQuadraticBezierSegment)segment;
                List<Point> search = new List<Point>(quadraticBezierSegment.Points.Count / 2 + 1);

                if(combinedPoints == null) {
                    // If no cominations are required, we stroke as we go, so include the
                    // starting point.
                    search.Add(previous);
                }

                // Points come in pairs (control, end), so odd indexes 1, 3, 5 and so on are the
                // end points.
                for(int index = 1; index < quadraticBezierSegment.Points.Count; index += 2) {
                    search.Add(quadraticBezierSegment.Points[index]);
                }

                if(combinedPoints == null) {
                    if(segment.IsStroked) {
                        List<Point> etpPoints = this.TransformToEtp(search);

                        this.DrawClippedPolyline(etpPoints, false, null);
                    }
                }
                else {
                    combinedPoints.AddRange(search);
                }

                previous = quadraticBezierSegment.Points[quadraticBezierSegment.Points.Count - 1];
            }
        }

        /// <summary>
        /// Both flags start true and are ANDed per segment. A figure with no segments therefore
        /// reports both as true.
        /// </summary>
        private static void ScanFigure(PathFigure figure, out bool allStroked, out bool nonStroked) {
            allStroked = true;
            nonStroked = true;
            foreach(PathSegment segment in figure.Segments) {
                allStroked = allStroked & segment.IsStroked;
                nonStroked = nonStroked & !segment.IsStroked;
            }
        }

        /// <summary>
        /// Returns false, having written nothing, unless text merging is enabled, there are at
        /// least two children, and every child is a glyph run with characters on the same typeface
        /// instance and the same baseline Y (within 1e-6). The merged text uses the first run's
        /// origin, brush and font.
        /// </summary>
        private bool TryMergeDrawingGroup(DrawingGroup group) {
            if(_etpOutput != null && _etpOutput.MergeText && group != null && group.Children.Count > 1) {
                GlyphRunDrawing sampleDrawing = null;
                GlyphTypeface font = null;
                List<char> characters = new List<char>();
                double? verticalOrigin = null;
                foreach(Drawing drawing in group.Children) {
                    GlyphRunDrawing runDrawing = drawing as GlyphRunDrawing;
                    if(runDrawing == null || runDrawing.GlyphRun == null || runDrawing.GlyphRun.Characters == null) {
                        return false;
                    }

                    GlyphRun run = runDrawing.GlyphRun;
                    if(sampleDrawing == null && font == null) {
                        sampleDrawing = runDrawing;
                        font = run.GlyphTypeface;
                        verticalOrigin = run.BaselineOrigin.Y;
                    }
                    else {
                        // The typefaces are compared by reference, not by family name, so only
                        // runs sharing one GlyphTypeface object merge.
                        if((object)font != (object)run.GlyphTypeface) {
                            return false;
                        }

                        if(!Tolerance.IsNearEqual(run.BaselineOrigin.Y, verticalOrigin.Value, 1e-6)) {
                            return false;
                        }
                    }

                    characters.AddRange(run.Characters);
                }

                string text = new string(characters.ToArray());
                DrawText(text, sampleDrawing.GlyphRun, sampleDrawing.ForegroundBrush);
                return true;
            }

            return false;
        }

        private void ConvertTextPrimitive(GlyphRunDrawing primitive) {
            string text = new string(primitive.GlyphRun.Characters.ToArray());
            DrawText(text, primitive.GlyphRun, primitive.ForegroundBrush);
        }

        /// <summary>
        /// Whitespace-only text writes nothing, not even a font change. The baseline origin is
        /// mapped to ETP space together with points one unit to the right and one unit below it,
        /// and those give the rotation and effective scale.
        /// </summary>
        private void DrawText(string text, GlyphRun glyphRun, Brush foregroundBrush) {
            if(!string.IsNullOrWhiteSpace(text)) {
                Point originWpfPoint = new Point(glyphRun.BaselineOrigin.X + 1, glyphRun.BaselineOrigin.Y);
                Point verticalWpfPoint = new Point(glyphRun.BaselineOrigin.X, glyphRun.BaselineOrigin.Y + 1);
                Point originEtpPoint = this.TransformToEtp(glyphRun.BaselineOrigin);
                Point horizontalEtpPoint = this.TransformToEtp(originWpfPoint);
                Point verticalEtpPoint = this.TransformToEtp(verticalWpfPoint);

                // Because of the Y flip, unrotated text gives a zero angle. For example, the
                // right-hand probe maps to a difference of (10.4167, 0), and atan2(0, 10.4167) =
                // 0.
                double angle = Math.Atan2(horizontalEtpPoint.Y - originEtpPoint.Y, horizontalEtpPoint.X - originEtpPoint.X);

                double deltaX = verticalEtpPoint.X - originEtpPoint.X;
                double deltaY = verticalEtpPoint.Y - originEtpPoint.Y;
                // The length of the one-unit downward probe, times 96/1000, is the scale applied
                // by the group transforms. With none it is about 10.4167 × 0.096 = 1.0. A 2× group
                // scale gives 2.0 and doubles the em size. Changes under 1% are ignored.
                double scaleFactor = Math.Sqrt(deltaX * deltaX + deltaY * deltaY) * 96.0 / 1000.0;
                double fontRenderingEmSize = glyphRun.FontRenderingEmSize;
                if(Math.Abs(scaleFactor - 1.0) > 0.01) {
                    fontRenderingEmSize = fontRenderingEmSize * scaleFactor;
                }

                this.SelectFont(glyphRun.GlyphTypeface, fontRenderingEmSize, angle);

                Color foreground = FillColourFromBrush(foregroundBrush);
                SysDrawingColor foreSysDrawingColor = NormaliseColour(foreground);

                PointF point = RoundToEtp(originEtpPoint);
                // Text is anchored at its baseline origin with left and bottom alignment. Colour
                // alpha is discarded as for fills.
                _etpOutput.WriteText(point.X, point.Y, TextAlignEnum.Left, VerticalAlignEnum.Bottom, foreSysDrawingColor, text);
            }
        }

        /// <summary>
        /// Works out the family name, bold, italic, angle in degrees and height, then passes them
        /// to the caching overload, which writes a font only when something changed.
        /// </summary>
        private void SelectFont(GlyphTypeface font, double emSize, double angle) {
            // CONTEXT: emSize is 96 dots per inch based, so we need to scale it 
            // to the scale of the document (72.27dpi).

            string fontName;
            // The family name for the current culture is used when the typeface has one. Otherwise
            // the en-US name is looked up.
            if(!font.FamilyNames.TryGetValue(System.Globalization.CultureInfo.CurrentCulture, out fontName)) {
                // Fallback ...
                fontName = font.FamilyNames[System.Globalization.CultureInfo.GetCultureInfo("EN-US")];
            }

            double degrees = angle * 180.0 / Math.PI;
            // OpenType weight 700 is Bold, so Bold and heavier weights count as bold.
            bool isBold = font.Weight.ToOpenTypeWeight() >= 700;
            bool isItalic = font.Style == FontStyles.Italic;

            // Direct points ...
            float wpfEmSizeInPoints = EtpDrawHelper.CalculateCharacterHeightFromFontSize(emSize / 96.0 * 72.27f, font.CapsHeight);

            // Weight and style simulated by WPF are not reflected in the typeface's own weight and
            // style, so the simulations are added to the flags here.
            switch(font.StyleSimulations) {
                case StyleSimulations.BoldItalicSimulation:
                    isBold = true;
                    isItalic = true;
                    break;
                case StyleSimulations.BoldSimulation:
                    isBold = true;
                    break;
                case StyleSimulations.ItalicSimulation:
                    isItalic = true;
                    break;
            }

            this.SelectFont(wpfEmSizeInPoints, degrees, isBold, isItalic, fontName);
        }

        /// <summary>
        /// Renders the image drawing into a 96-dpi bitmap the size of its local bounds, over a
        /// white background, and writes it across its transformed bounds. Clipping is not applied
        /// to images. Any exception, such as from bounds that round to zero size, skips the image
        /// silently.
        /// </summary>
        private void ConvertImagePrimitive(ImageDrawing primitive) {
            try {
                Rect bounds = primitive.Bounds;
                Rect transformedBounds = TransformBoundsToEtp(primitive.Bounds);
                DrawingVisual drawingVisual = new DrawingVisual();
                using(DrawingContext ctx = drawingVisual.RenderOpen()) {
                    // Shifting by the negative bounds origin puts the image's top-left corner at
                    // the bitmap's pixel 0,0.
                    ctx.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
                    ctx.DrawRectangle(Brushes.White, null, bounds);
                    ctx.DrawDrawing(primitive);
                    ctx.Pop();
                }

                RenderTargetBitmap wpfImage = new RenderTargetBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height), 96.0, 96.0, PixelFormats.Pbgra32);
                wpfImage.Render(drawingVisual);

                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(wpfImage));
                SysDrawing.Bitmap sysDrawingImage;
                using(MemoryStream memoryStream = new MemoryStream()) {
                    encoder.Save(memoryStream);
                    // The bitmap is copied out of the stream-backed one, so the result stays
                    // usable after the memory stream is disposed.
                    using(SysDrawing.Bitmap streamImage = new SysDrawing.Bitmap(memoryStream)) {
                        sysDrawingImage = new SysDrawing.Bitmap(streamImage);
                    }
                }

                PointF topLeft = RoundToEtp(transformedBounds.TopLeft);
                PointF bottomRight = RoundToEtp(transformedBounds.BottomRight);
                // In ETP space the larger Y is the image's top edge, because Y is flipped. The
                // call therefore receives left, bottom-right Y, right, top-left Y.
                _etpOutput.WriteImage(topLeft.X, bottomRight.Y, bottomRight.X, topLeft.Y, sysDrawingImage);
            }
            catch(Exception) {
                // Ignore images that cannot be processed
            }
        }
        #endregion
        #region Private Methods: Clipping and Simplification

        /// <summary>
        /// Reports false with Rect.Empty when no context is pushed or when the active clip is
        /// empty.
        /// </summary>
        private bool IsClipped(out Rect clipRect) {
            int stackIndex = _clipStack.Count - 1;
            if(stackIndex < 0) {
                clipRect = Rect.Empty;
                return false;
            }

            clipRect = _clipStack[stackIndex];
            return !clipRect.IsEmpty;
        }

        /// <summary>
        /// Points are already in ETP space. A polygon fully inside the clip is drawn as-is with
        /// fill and outline, and one fully outside writes nothing. A polygon that crosses the clip
        /// has its clipped shape filled with no pen. Its outline is then clipped separately as a
        /// closed polyline, because the clipped polygon's edges along the clip boundary must not be
        /// stroked.
        /// </summary>
        private void DrawClippedPolygon(IList<Point> points, Brush fill, Pen outline) {
            Rect clipRect;
            if(IsClipped(out clipRect)) {
                List<Point> clippedPolygon;
                ClippingHelper.Status fillStatus = ClippingHelper.ClipPolygon(clipRect, points, out clippedPolygon);
                if(fillStatus == ClippingHelper.Status.Inside) {
                    SelectFill(fill);
                    SelectPen(outline);
                    _etpOutput.WritePolygon(RoundToEtp(points));
                }
                else if(fillStatus != ClippingHelper.Status.Outside) {
                    SelectFill(fill);
                    SelectPen(null);
                    _etpOutput.WritePolygon(RoundToEtp(clippedPolygon));

                    if(outline != null) {
                        List<Point[]> clippedPolylines;
                        ClippingHelper.Status strokeStatus = ClippingHelper.ClipPolyline(clipRect, points, true, out clippedPolylines);
                        if(strokeStatus == ClippingHelper.Status.Inside) {
                            this.DrawPolyline(points, outline, true);
                        }
                        else if(strokeStatus == ClippingHelper.Status.Overlapping) {
                            this.DrawPolylines(clippedPolylines, outline);
                        }
                    }
                }
            }
            else {
                SelectFill(fill);
                SelectPen(outline);
                _etpOutput.WritePolygon(RoundToEtp(points));
            }
        }

        /// <summary>
        /// Points are in ETP space and are trimmed in place to the clip. A segment entirely outside
        /// writes nothing. The caller must have selected the pen already.
        /// </summary>
        private void DrawClippedLineSegment(Point start, Point end) {
            Rect clipRect;
            if(IsClipped(out clipRect)) {
                if(ClippingHelper.ClipLineSegment(clipRect, ref start, ref end) == ClippingHelper.Status.Outside) {
                    return;
                }
            }

            PointF etpStart = this.RoundToEtp(start);
            PointF etpEnd = this.RoundToEtp(end);
            _etpOutput.WriteMoveTo(etpStart.X, etpStart.Y);
            _etpOutput.WriteLineTo(etpEnd.X, etpEnd.Y);
        }

        /// <summary>
        /// Fewer than two points writes nothing. The outline is drawn whole when inside the clip,
        /// in clipped pieces when it overlaps the clip, and not at all when outside.
        /// </summary>
        private void DrawClippedPolyline(IList<Point> points, bool isClosed, Pen outline) {
            if(points.Count > 1) {
                Rect clipRect;
                if(IsClipped(out clipRect)) {
                    List<Point[]> clippedPolylines;
                    ClippingHelper.Status status = ClippingHelper.ClipPolyline(clipRect, points, isClosed, out clippedPolylines);
                    if(status == ClippingHelper.Status.Overlapping) {
                        this.DrawPolylines(clippedPolylines, outline);
                    }
                    else if(status == ClippingHelper.Status.Inside) {
                        this.DrawPolyline(points, outline, isClosed);
                    }
                }
                else {
                    this.DrawPolyline(points, outline, isClosed);
                }
            }
        }

        /// <summary>
        /// A null outline leaves the current pen in place, which lets callers that already selected
        /// a pen reuse it.
        /// </summary>
        private void DrawPolyline(IList<Point> points, Pen outline, bool isClosed) {
            if(points.Count > 1) {
                if(outline != null) {
                    SelectPen(outline);
                }
                _etpOutput.WritePolyline(RoundToEtp(points), isClosed);
            }
        }

        /// <summary>
        /// The pen is selected only when the first polyline arrives, so an empty list writes
        /// nothing. Each polyline is written as one move followed by line commands.
        /// </summary>
        private void DrawPolylines(IEnumerable<Point[]> polylines, Pen outline) {
            if(polylines != null) {
                bool penSelectedYet = outline == null;

                foreach(Point[] polyline in polylines) {
                    if(!penSelectedYet) {
                        penSelectedYet = true;
                        this.SelectPen(outline);
                    }

                    bool isStart = true;

                    foreach(Point point in polyline) {
                        PointF etpPoint = this.RoundToEtp(point);
                        if(isStart) {
                            _etpOutput.WriteMoveTo(etpPoint.X, etpPoint.Y);
                            isStart = false;
                        }
                        else {
                            _etpOutput.WriteLineTo(etpPoint.X, etpPoint.Y);
                        }
                    }
                }
            }
        }

        #endregion
        #region Private Methods: Helper Methods and Shared State Normalisation

        /// <summary>
        /// Returns a solid brush's colour, or the first stop of a gradient without any blending. A
        /// null brush, a gradient with no stops, or any other brush type gives Colors.Transparent.
        /// </summary>
        public static Color FillColourFromBrush(Brush brush) {
            Color colour = Colors.Transparent;
            if(brush is SolidColorBrush) {
                colour = ((SolidColorBrush)brush).Color;
            }
            else if(brush is GradientBrush) {
                GradientBrush gradientBrush = (GradientBrush)brush;
                if(gradientBrush.GradientStops.Count > 0) {
                    colour = gradientBrush.GradientStops[0].Color;
                }
            }

            return colour;
        }

        /// <summary>
        /// Alpha is reduced to two cases. Zero becomes Transparent; anything else becomes fully
        /// opaque, so a half-transparent red is written as solid red.
        /// </summary>
        public static SysDrawingColor NormaliseColour(Color fill) {
            SysDrawingColor colour;
            if(fill.A == 0) {
                colour = SysDrawingColor.Transparent;
            }
            else {
                colour = SysDrawingColor.FromArgb(fill.R, fill.G, fill.B);
            }

            return colour;
        }

        private static SysDrawingColor NormaliseHatchColour(Color fill) {
            SysDrawingColor colour;
            // Only the exact Colors.Transparent value maps to black. Other zero-alpha colours keep
            // their RGB and become opaque.
            if(fill == Colors.Transparent) {
                colour = SysDrawingColor.Black;
            }
            else {
                colour = SysDrawingColor.FromArgb(fill.R, fill.G, fill.B);
            }

            return colour;
        }

        /// <summary>
        /// Builds points on the unit circle and maps them through a matrix that scales by the radii
        /// and then moves to the centre. The step angle is capped at 90 degrees and there are at
        /// least 4 points. For example, a step of 45 gives 8 points, and 9 when closed, because the
        /// first point is repeated at the end.
        /// </summary>
        private static Point[] SimplifyEllipseGeometry(EllipseGeometry geometry, double stepSize, bool close) {
            System.Windows.Media.Matrix ellipseToLocalTransform = new System.Windows.Media.Matrix();
            ellipseToLocalTransform.Scale(geometry.RadiusX, geometry.RadiusY);
            ellipseToLocalTransform.Translate(geometry.Center.X, geometry.Center.Y);

            double absStepSize = Math.Min(90.0, Math.Abs(stepSize));
            int steps = Math.Max((int)Math.Round(360.0 / absStepSize), 4);
            int n = close ? steps + 1 : steps;
            double angleStep = (Math.PI * 2.0) / steps;
            double angle = 0;
            Point[] points = new Point[n];
            for(int index = 0; index < steps; index++) {
                Point point = new Point(Math.Cos(angle), Math.Sin(angle));
                points[index] = ellipseToLocalTransform.Transform(point);
                angle += angleStep;
            }

            if(close) {
                points[steps] = points[0];
            }

            return points;
        }

        /// <summary>
        /// True only for a non-null object whose ETP-suppress hint is set. A null pen or geometry
        /// is never excluded.
        /// </summary>
        private static bool ExcludeFromEtp(DependencyObject testObject) {
            return testObject != null && RenderingHints.GetEtpSuppressOutput(testObject);
        }

        private static EtpHatchStyle HatchStyleFromBrush(Brush brush) {
            if(brush != null) {
                return RenderingHints.GetEtpHatchBrush(brush);
            }

            return EtpHatchStyle.NotHatched;
        }

        /// <summary>
        /// Checks every transform except the last two, which are the ETP scale and the output
        /// translate that Convert adds. The pushed group transforms and any image scale are
        /// therefore included.
        /// </summary>
        private bool HasDistortingTransforms() {
            int transformCount = _transformStack.Children.Count - 2;
            if(transformCount > 0) {
                for(int index = 0; index < transformCount; index++) {
                    GeneralTransform transform = _transformStack.Children[index];
                    if(IsDistortingTransform(transform)) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Translations, the identity instance and uniform scales (including mirrored ones, where
        /// only the signs differ) keep circles circular. Any other transform, such as a rotation,
        /// skew, matrix or non-uniform scale, counts as distorting. Groups are checked child by
        /// child.
        /// </summary>
        private bool IsDistortingTransform(GeneralTransform rootTransform) {
            TransformGroup transformGroup = rootTransform as TransformGroup;
            if(transformGroup != null) {
                foreach(GeneralTransform transform in transformGroup.Children) {
                    if(IsDistortingTransform(transform)) {
                        return true;
                    }
                }
            }
            else if(rootTransform != System.Windows.Media.Transform.Identity) {
                if(rootTransform is TranslateTransform) {
                    return false;
                }

                ScaleTransform scaleTransform = rootTransform as ScaleTransform;
                if(scaleTransform == null || Math.Abs(scaleTransform.ScaleX) != Math.Abs(scaleTransform.ScaleY)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Measures the radii in ETP units under the current transforms and returns the step angle
        /// in degrees: 180 divided by the larger radius, capped at 45. For example, radius 50 with
        /// only the base scale gives about 520.8 units and a step of about 0.35 degrees. A zero
        /// radius divides to infinity and is capped at 45.
        /// </summary>
        private double CalculateStepSize(EllipseGeometry ellipseGeometry) {
            // Work out 1 pixel for the current transform and compare that to the ellipse ...
            Point unitZero = this.TransformToEtp(new Point(0, 0));
            Point unitXY = this.TransformToEtp(new Point(ellipseGeometry.RadiusX, ellipseGeometry.RadiusY));

            double radiusInPixels = Math.Max(unitXY.X - unitZero.X, unitXY.Y - unitZero.Y);
            return Math.Min(45, 180.0 / radiusInPixels);
        }
        #endregion
        #region BaseDisposable Members

        /// <summary>
        /// Drops the output helper, so a later Convert only resets state and writes nothing.
        /// </summary>
        protected override void DisposeOfManagedResources() {
            this.Reset();
            _etpOutput = null;
        }

        #endregion
    }
}
