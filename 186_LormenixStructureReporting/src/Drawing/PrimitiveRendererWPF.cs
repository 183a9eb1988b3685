/*
 * Draws a PrimitiveBuffer of report drawing primitives into a WPF DrawingContext. RenderPrimitives
 * measures the visible world bounds and picks a view scale that fits them into the fixed view
 * size. From that scale it derives a pen weight, a default pen and brush, and a world transform
 * that centres the bounds with Y pointing up. Each primitive is then dispatched by type, and
 * groups recurse into their children. Visibility combines a printable and non-reportable test, a
 * hidden bit mask built by SetVisibility, and per-layer flags from SetLayerVisibility. Text takes
 * its own path, which can rewrite distance strings into the report units, chooses a fixed,
 * span-based or per-primitive font size, and places the text with its own flip and rotation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Units;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.Drawing
{
    /// <summary>
    /// PrimitiveRendererWPF - This class is WPF UI specific.
    /// </summary>
    public class PrimitiveRendererWPF
    {
        #region ColorType enum

        /// <summary>
        /// Color Type enumeration.
        /// </summary>
        public enum ColorType
        {
            /// <summary>
            /// Neither SystemSettings nor None is handled by GetDefaultPen or GetDefaultBrush, so
            /// both leave the defaults null and each primitive's pen and brush then come from its
            /// own colour mask.
            /// </summary>
            SystemSettings = 0,

            /// <summary>
            /// Default line and fill colours are read from the member report mask through
            /// RuntimeDrawingDataManager.
            /// </summary>
            MemberReportColorLineStyle = 1,

            /// <summary>
            /// Default line and fill colours come from FixedLineColor and FixedFillColor.
            /// </summary>
            FixedColors = 2,
            // The truss display's fill modes: shading fills in the member report colours; no fill
            // mode gives no default brush, so each primitive keeps its own.
            None = 3
        }

        #endregion

        /// <summary>
        /// Mask used to look up the member report line and fill colours when a colour mode is
        /// MemberReportColorLineStyle; it is built once and shared by every instance.
        /// </summary>
        private static readonly Mask MemberReportMask = Types.MaskDetail(FamilyType.MemberReport, ReportDrawingID.ReportDrawing);

        #region class members

        /// <summary>
        /// World-to-view scale. RenderPrimitives sets it before the pen weight, world transform and
        /// font sizes are derived from it, and resets it to -1 when drawing ends, so those helpers
        /// see a meaningful value only during a render pass.
        /// </summary>
        private double _currViewScale = -1.0;
        private ColorType _lineColorMode = ColorType.MemberReportColorLineStyle;
        private ColorType _fillColorMode = ColorType.MemberReportColorLineStyle;
        /// <summary>
        /// Fixed colours are System.Drawing values; each use copies their A, R, G and B channels
        /// into a WPF Color.
        /// </summary>
        private System.Drawing.Color _fixedLineColor = System.Drawing.Color.Black;
        private System.Drawing.Color _fixedFillColor = System.Drawing.Color.Transparent;

        /// <summary>
        /// Target size in view units; the constructor rejects negative values. Both feed the fit
        /// ratio in RenderPrimitives and the centring in GetWorldTransform.
        /// </summary>
        readonly double _viewWidth = 0.0;
        readonly double _viewHeight = 0.0;
        /// <summary>
        /// When set and no fixed font size is given, text height follows _span through
        /// CalculateLinearDependantAndLimitResult; together with _allowScalableText it also enables
        /// the standardized and dimension sizes.
        /// </summary>
        bool _dynamicToSpan = false;
        float _span = 0.0F;
        /// <summary>
        /// Sizes above zero are treated as view-space sizes and divided by the view scale in
        /// GetFontSize.
        /// </summary>
        int _fixedFontSize = 0;
        int _fixedDimensionFontSize = 0;
        bool _allowScalableText = false;

        /// <summary>
        /// Current view scale.
        /// </summary>
        /// <returns></returns>
        public double CurrViewScale
        {
            get
            {
                return _currViewScale;
            }
            set
            {
                // RenderPrimitives overwrites any value set here at the start of each pass and
                // sets it to -1 at the end.
                _currViewScale = value;
            }
        }

        private PrimitiveBuffer _primitives = null;
        /// <summary>
        /// Bits of primitives hidden through SetVisibility; a primitive counts as hidden only when
        /// all of its mask bits are set here.
        /// </summary>
        private Mask _primitiveMaskHidden;

        /// <summary>
        /// Per-layer flags keyed by layer ID; layers without an entry don't affect visibility.
        /// </summary>
        private readonly Dictionary<Guid, bool> _layerVisibility;
        private bool _drawNonPrintablePrimitives;

        /// <summary>
        /// Draw non-printable primitives.
        /// </summary>
        /// <returns></returns>
        public bool DrawNonPrintablePrimitives
        {
            get
            {
                return _drawNonPrintablePrimitives;
            }
            set
            {
                // When true, primitives whose IsPrintable is false still pass the printable test
                // in PrimitiveIsVisible.
                _drawNonPrintablePrimitives = value;
            }
        }

        /// <summary>
        /// The line color of primitives as specified by the query string
        /// parameter LineColor.
        /// </summary>
        public ColorType LineColorMode
        {
            get
            {
                return _lineColorMode;
            }
            set
            {
                // Only MemberReportColorLineStyle and FixedColors produce a default pen; other
                // modes make every primitive use a pen built from its own colour mask.
                _lineColorMode = value;
            }
        }

        /// <summary>
        /// The fill color of primitives as specified by the query string
        /// parameter FillColor.
        /// </summary>
        public ColorType FillColorMode
        {
            get
            {
                return _fillColorMode;
            }
            set
            {
                // Only MemberReportColorLineStyle and FixedColors produce a default brush; with
                // other modes GetBrush takes the fill from each primitive's colour mask.
                _fillColorMode = value;
            }
        }

        private ICriUnitsService _reportUnits;
        /// <summary>
        /// Units under which measurements will be displayed to the user.  (Imperial or Metric.)
        /// </summary>
        public ICriUnitsService ReportUnits
        {
            get { return _reportUnits; }
            // When null, RenderTextString leaves distance strings exactly as they are.
            set { _reportUnits = value; }
        }

        /// <summary>
        /// Get/Set the fixed line color.
        /// </summary>
        public System.Drawing.Color FixedLineColor
        {
            get { return _fixedLineColor; }
            // Read only while LineColorMode is FixedColors.
            set { _fixedLineColor = value; }
        }

        /// <summary>
        /// Get/Set the fixed fill color.
        /// </summary>
        public System.Drawing.Color FixedFillColor
        {
            get { return _fixedFillColor; }
            // Read only while FillColorMode is FixedColors.
            set { _fixedFillColor = value; }
        }

        /// <summary>
        /// Should non-reportable primitives be shown?
        /// </summary>
        public bool ShowNonReportables { get; set; }

        /// <summary>
        /// Our layering container for checking visiblity of primitives.
        /// </summary>
        public ILayeringContainer LayeringContainer { get; set; }
        #endregion
        /// <summary>
        /// PrimitiveRendererWPF constructor.
        /// </summary>
        /// <param name="viewWidth">View width</param>
        /// <param name="viewHeight">View height</param>
        /// <param name="fontSize">The fixed font size for text</param>
        /// <param name="dimensionFontSize">The fixed font size for dimensions</param>
        /// <param name="dynamicToSpan">Should we size text dynamically to the pixel width of the joist span?</param>
        /// <param name="span">The pixel width of the joist span</param>
        /// <param name="allowScalableText">Should we allow text to be re-sized when zooming in and out?</param>
        public PrimitiveRendererWPF(double viewWidth, double viewHeight, ICriUnitsService units, int fontSize = 0, int dimensionFontSize = 0, bool dynamicToSpan = false, float span = 0.0F, bool allowScalableText = false)
        {
            // Zero sizes pass this check; only negative ones throw.
            if (viewWidth < 0.0 || viewHeight < 0.0)
            {
                throw new ArgumentException(
                    "Invalid viewWidth or viewHeight arguments specified, must be greater than zero.");
            }
            _allowScalableText = allowScalableText;
            _fixedFontSize = fontSize;
            _fixedDimensionFontSize = dimensionFontSize;
            _dynamicToSpan = dynamicToSpan;
            _span = span;
            _viewWidth = viewWidth;
            _viewHeight = viewHeight;
            _reportUnits = units;
            // Layer flags start empty, so every layer counts as visible until SetLayerVisibility
            // records it.
            _layerVisibility = new Dictionary<Guid, bool>();
        }

        public void SetPrimitives(PrimitiveBuffer buffer)
        {
            // Passing null clears the buffer but keeps the current hidden mask; a non-null buffer
            // starts with nothing hidden.
            _primitives = buffer;
            if (_primitives == null)
                return;
            _primitiveMaskHidden = 0;
        }

        public Mask GetHiddenMask()
        {
            // RenderPrimitives inverts this mask to build the visibility checker used for the
            // world bounds.
            return _primitiveMaskHidden;
        }

        /// <summary>
        /// Set the visibility of a layer. 
        /// </summary>
        /// <param name="layerID">ID of the layer to modify</param>
        /// <param name="visible">New layer visibility</param>
        public void SetLayerVisibility(Guid layerID, bool visible)
        {
            // Overwrites any earlier flag for the same layer; PrimitiveIsVisible reads it for
            // groups that carry an entity ID.
            _layerVisibility[layerID] = visible;
        }

        /// <summary>
        /// Set the visibility of a line primitive and its dependents.
        /// </summary>
        /// <param name="currPrimMask">Mask of the primitive to modify</param>
        /// <param name="visible">New primitive visibility</param>
        public void SetVisibility(Mask currPrimMask, bool visible)
        {
            // Hiding ORs the mask in; showing clears exactly those bits by ANDing with their ones'
            // complement, so other hidden bits stay set. Example: hidden 0b0110, showing 0b0010,
            // leaves 0b0100.
            if (visible == false)
                _primitiveMaskHidden |= currPrimMask;
            else
                _primitiveMaskHidden = _primitiveMaskHidden &= Mask.OnesComplement(currPrimMask);
        }

        private bool PrimitiveIsVisible(Primitive primitive)
        {
            bool visibility;

            // Non-reportable primitives are rejected outright unless ShowNonReportables is set;
            // the later tests can't bring them back.
            if (!ShowNonReportables && primitive.IsNonReportable)
                visibility = false;
            else
            {
                // Need visibility to pass one of the following visibility tests
                visibility = _drawNonPrintablePrimitives || primitive.IsPrintable;

                // and has to pass this other visibility test
                if (!_primitiveMaskHidden.IsZero)
                {
                    // A primitive is hidden only when every bit of its own mask is in the hidden
                    // mask. Example: primitive mask 0b0110 is hidden under a hidden mask of 0b0111
                    // but stays visible under 0b0100.
                    bool doHide = (_primitiveMaskHidden & primitive.Mask) == primitive.Mask;
                    visibility = visibility && !doHide;
                }
            }

            if (visibility)
            {
                GroupPrimitive group = primitive as GroupPrimitive;
                // The layer test applies only to groups with a non-empty entity ID while a
                // layering container is set; any of the group's layers recorded as false hides it,
                // and unrecorded layers are ignored.
                if (group != null && group.EntityID != Guid.Empty && LayeringContainer != null)
                {
                    foreach (Guid layerGuid in LayeringContainer.GetLayers(group.EntityID))
                    {
                        if (_layerVisibility.TryGetValue(layerGuid, out bool visibilityFromLayer))
                        {
                            visibility = visibility && visibilityFromLayer;
                        }
                    }
                }
            }

            return visibility;
        }

        /// <summary>
        /// Render the primitive buffer to DrawingContext.
        /// </summary>        
        /// <param name="drawingContext"> Graphics </param>
        /// <param name="showShading"></param>
        public void Render(DrawingContext drawingContext, bool showShading = false)
        {
            // Draws the buffer given to SetPrimitives; nothing is drawn if none was set.
            RenderPrimitives(drawingContext, _primitives, showShading);
        }

        /// <summary>
        /// Render the primitive buffer to DrawingContext.
        /// </summary>
        /// <param name="drawingContext">Graphics</param>  
        /// <param name="buffer">Primitive buffer to be rendered</param>
        /// <param name="showShading">Show primitive shading</param>
        public void RenderPrimitives(DrawingContext drawingContext, PrimitiveBuffer buffer, bool showShading)
        {
            if (drawingContext == null)
                throw new ArgumentNullException("drawingContext");

            // An empty or missing buffer draws nothing and leaves the view scale untouched.
            if (buffer == null || buffer.Count == 0)
                return;

            //Calculate world dimensions
            VisibilityChecker visChecker = new VisibilityChecker();
            // World bounds are measured with the hidden primitives masked out, so the view is
            // fitted to what will be drawn.
            visChecker.OverallMask = Mask.OnesComplement(GetHiddenMask());

            System.Drawing.RectangleF bounds = new System.Drawing.RectangleF();
            buffer.CalculateWorldBounds(visChecker, 0, true, ref bounds);

            // When the measured bounds differ from the buffer's cached ones, the cache is
            // invalidated so it can be recomputed.
            if (buffer.WorldBounds != bounds)
                buffer.InvalidateCachedWorldBounds(true);

            // Infinite bounds give no usable scale, so the pass ends before any transform is
            // pushed.
            if ((float.IsInfinity(bounds.Width)) || (float.IsInfinity(bounds.Height)))
                return;

            double ratioWidth = _viewWidth / bounds.Width;
            double ratioHeight = _viewHeight / bounds.Height;
            // The smaller ratio fits both dimensions. Example: an 800 by 600 view and bounds 400
            // wide by 100 high give ratios 2 and 6, so the scale is 2 and the drawing fills the
            // width.
            double viewScale = Math.Min(ratioWidth, ratioHeight);
            // Must be stored before the helpers below run, because they read the field instead of
            // taking the scale as an argument.
            _currViewScale = viewScale;

            // Example: at scale 2 the weight is 0.25 world units, which the world transform turns
            // into half a view unit.
            double penWeight = GetPenWeight();
            Pen defaultPen = GetDefaultPen(penWeight, LineColorMode, _fixedLineColor);
            SolidColorBrush defaultBrush = GetDefaultBrush(FillColorMode, _fixedFillColor);
            TransformGroup worldTransform = GetWorldTransform(bounds);

            drawingContext.PushTransform(worldTransform);
            // Font sizes are computed once here for top-level text; nested groups recompute them
            // at the same scale.
            var fontSize = GetFontSize(out var fontYOffset, out var standardizedFontSize, out var dimensionFontSize);
            foreach (Primitive primitive in buffer)
            {
                // Text goes straight to the text path; everything else, including groups, goes
                // through RenderPrimitive.
                if (primitive is ITextPrimitive)
                    RenderTextPrimitive(this.ReportUnits, drawingContext, penWeight, defaultPen, primitive, fontSize, fontYOffset, standardizedFontSize, dimensionFontSize);
                else
                    RenderPrimitive(drawingContext, penWeight, defaultPen, defaultBrush, primitive, showShading);
            }
            // Pops the world transform pushed above, so the caller's DrawingContext state is
            // restored.
            drawingContext.Pop();

            _currViewScale = -1;
        }

        private void RenderTextPrimitive(ICriUnitsService reportUnits, DrawingContext drawingContext, double penWeight, Pen defaultPen, Primitive primitive, float fontOverrideSize, float textVerticalOffset, float standardizedFontSize, float dimensionFontSize)
        {
            if (!PrimitiveIsVisible(primitive))
                return;

            Pen pen = GetPen(defaultPen, penWeight, primitive);

            // The scaled text path for ScalableTextString needs both scalable text and span-based
            // sizing.
            bool scaleTextFont = _allowScalableText && _dynamicToSpan;

            float fontSize;
            float heightOffset;
            // When FindFinalFontSize supplies a standardized or dimension size, that size replaces
            // the incoming override and the vertical offset is dropped; otherwise the span-based
            // offset from GetFontSize is kept.
            if (FindFinalFontSize(primitive, standardizedFontSize, dimensionFontSize, out fontSize))
            {
                fontOverrideSize = fontSize;
                heightOffset = 0;
            }
            else
            {
                heightOffset = textVerticalOffset;
            }

            // Types are checked in the order TextString, MultiLineTextString, TextLinePrimitive;
            // any other ITextPrimitive draws nothing here.
            TextString textPrim = primitive as TextString;
            if (textPrim != null)
            {
                RenderTextString(reportUnits, drawingContext, textPrim, fontOverrideSize, heightOffset, scaleTextFont);
                return;
            }
            MultiLineTextString multiLineText = primitive as MultiLineTextString;
            if (multiLineText != null)
            {
                foreach (var textString in multiLineText.TextStrings)
                {
                    // Each line of a multi-line text is drawn with the shared size and offset and
                    // flagged as multi-line, so it keeps its Location instead of moving to its
                    // first text corner.
                    RenderTextString(reportUnits, drawingContext, textString, fontOverrideSize, heightOffset, scaleTextFont, true);
                }
                return;
            }
            TextLinePrimitive textLinePrim = primitive as TextLinePrimitive;
            if (textLinePrim != null)
            {
                // Text lines don't use the computed font size or offset; RenderTextLine draws each
                // of their strings at its own height.
                RenderTextLine(reportUnits, drawingContext, textLinePrim, scaleTextFont);
                return;
            }
        }

        private bool FindFinalFontSize(Primitive prim, float standardizedFontSize, float dimensionFontSize, out float newFontSize)
        {
            newFontSize = 0.0F;
            ScalableTextString text1 = prim as ScalableTextString;

            // Only a ScalableTextString can take a standardized or dimension size. GetFontSize
            // sets both to -1 outside the fixed-font, span-scaled mode, so both tolerance checks
            // fail there and the method returns false.
            if (text1 != null)
            {
                // for dimensions, just set to the dimension font size if it's valid
                if (dimensionFontSize > Units.ToleranceDistance && (text1.ScalableType == ScaleTextTypes.Numeric || text1.ScalableType == ScaleTextTypes.NumericHorizontal || text1.ScalableType == ScaleTextTypes.NumericRotationAllowed || text1.ScalableType == ScaleTextTypes.NumericRotationNotAllowed))
                {
                    // Numeric scale types count as dimension values.
                    newFontSize = dimensionFontSize;
                    return true;
                }

                // for non- dimensions, translate horizontalness to fixed width
                if (standardizedFontSize > Units.ToleranceDistance && (text1.ScalableType == ScaleTextTypes.NoScaleHorizontal || text1.ScalableType == ScaleTextTypes.OverstrikingHorizontal || text1.ScalableType == ScaleTextTypes.FixedHorizontal))
                {
                    // Horizontal non-numeric types use the standardized size.
                    newFontSize = standardizedFontSize;
                    return true;
                }
            }

            return false;
        }

        private void RenderPrimitive(DrawingContext drawingContext, double penWeight, Pen defaultPen, SolidColorBrush defaultBrush, Primitive primitive, bool showShading)
        {
            // A hidden group hides all of its children, since they are reached only through it.
            if (!PrimitiveIsVisible(primitive))
                return;

            var pen = GetPen(defaultPen, penWeight, primitive);
            var brush = GetBrush(defaultBrush, primitive);

            // A rotated group pushes a rotation about its origin so all its children draw rotated,
            // then pops it; the children use the incoming defaults and are tested for visibility
            // one by one.
            var group = primitive as TransformedGroupPrimitive;
            if (group != null)
            {
                RotateTransform rotation = null;
                // An angle of zero pushes nothing, and the null check below keeps the push and pop
                // paired.
                if (group.Angle != 0)
                {
                    rotation = new RotateTransform(group.Angle, group.OriginPoint.X, group.OriginPoint.Y);
                    drawingContext.PushTransform(rotation);
                }

                foreach (Primitive cur in ((GroupPrimitive)group).Primitives)
                    RenderPrimitive(drawingContext, penWeight, defaultPen, defaultBrush, cur, showShading);

                if (rotation != null)
                    drawingContext.Pop();
                return;
            }
            var groupPrim = primitive as GroupPrimitive;
            if (groupPrim != null)
            {
                // Font sizes are derived again at the current view scale, so text inside groups
                // gets the same sizes as top-level text.
                float fontSize = GetFontSize(
                    out float yOffset, out float standardizedFontSize,
                    out float dimensionFontSize);

                foreach (var subPrim in groupPrim.Primitives)
                {
                    if (subPrim is ITextPrimitive)
                    {
                        RenderTextPrimitive(_reportUnits, drawingContext, penWeight, defaultPen, subPrim, fontSize, yOffset, standardizedFontSize, dimensionFontSize);
                    }
                    else
                    {
                        var subPen = defaultPen;
                        var subBrush = defaultBrush;
                        // With shading on, a child that carries its own colour style gets a pen in
                        // its line colour and, if it can be filled, a brush in its fill colour;
                        // otherwise it takes the group's defaults.
                        if (subPrim.ColorLineStyle != null && showShading)
                        {
                            var calculatedWidth = penWeight * subPrim.ColorLineStyle.LineWeight;
                            penWeight = calculatedWidth == 0 ? 0.01 : calculatedWidth > 0.01 ? penWeight : calculatedWidth;
                            subPen = new Pen(new SolidColorBrush(Color.FromArgb(subPrim.ColorLineStyle.LineColor.A, subPrim.ColorLineStyle.LineColor.R, subPrim.ColorLineStyle.LineColor.G, subPrim.ColorLineStyle.LineColor.B)), penWeight);
                            if (CanPrimitiveHaveFill(subPrim))
                            {
                                subBrush = new SolidColorBrush(Color.FromArgb(subPrim.ColorLineStyle.FillColor.A, subPrim.ColorLineStyle.FillColor.R, subPrim.ColorLineStyle.FillColor.G, subPrim.ColorLineStyle.FillColor.B));
                            }
                        }
                        // The recursion accepts any primitive type, so nested groups are drawn
                        // too.
                        RenderPrimitive(drawingContext, penWeight, subPen, subBrush, subPrim, showShading);
                    }
                }
                return;
            }

            var line = primitive as Line;
            if (line != null)
            {
                drawingContext.DrawLine(pen, new Point(line.Start.X, line.Start.Y), new Point(line.End.X, line.End.Y));
                return;
            }
            var poly = primitive as PolyLine;
            if (poly != null)
            {
                RenderPoly(drawingContext, poly, pen, brush);
                return;
            }
            // Tables are skipped and draw nothing.
            if (primitive is Table)
                return;
            var circle = primitive as Circle;
            if (circle != null)
            {
                // The brush is applied only when the circle's Fill flag is set; the radius is used
                // for both axes.
                drawingContext.DrawEllipse(circle.Fill ? brush : null, pen, new Point(circle.Center.X, circle.Center.Y),
                    circle.Radius, circle.Radius);
                return;
            }
            var ellipse = primitive as Ellipse;
            if (ellipse != null)
            {
                // Width and height are diameters, so they are halved to get the WPF radii.
                drawingContext.DrawEllipse(ellipse.Fill ? brush : null, pen, new Point(ellipse.Center.X, ellipse.Center.Y),
                    ellipse.Width / 2, ellipse.Height / 2);
                return;
            }
            var arc = primitive as Arc;
            if (arc != null)
            {
                RenderArc(drawingContext, arc, pen);
                return;
            }
            var revisionCloud = primitive as RevisionCloud;
            if (revisionCloud != null)
            {
                RenderRevisionCloud(revisionCloud, drawingContext, pen, brush);
                return;
            }
            var hatch = primitive as Hatch;
            if (hatch != null)
            {
                // Hatch patterns are expanded into individual line segments, and each segment is
                // stroked.
                Line[] lines = hatch.ConvertToDetailedLines(out bool isClosed);
                // The pen is frozen, so it is cloned before the output-suppression hint can be set
                // on it.
                Pen etpPen1 = pen.Clone();
                if (hatch.SuppressETP)
                {
                    etpPen1.SetValue(RenderingHints.EtpSuppressOutputProperty, true);
                }
                foreach (var l in lines)
                    drawingContext.DrawLine(etpPen1, new Point(l.Start.X, l.Start.Y), new Point(l.End.X, l.End.Y));
                return;
            }
            // Text reached here comes through recursion, for example as a child of an embedded
            // view or a rotated group, and gets font sizes at the current scale.
            if (primitive is ITextPrimitive)
            {
                float fontSize = GetFontSize(out float yOffset, out float standardizedFontSize, out float dimensionFontSize );

                RenderTextPrimitive(_reportUnits, drawingContext, penWeight, defaultPen, primitive, fontSize, yOffset, standardizedFontSize, dimensionFontSize);
                return;
            }
            var embeddedView = primitive as EmbeddedView;
            if (embeddedView != null)
            {
                // Embedded views are expanded into output primitives, and each one is drawn with
                // the incoming defaults.
                foreach (Primitive prim in embeddedView.GenerateOutputPrimitives())
                    RenderPrimitive(drawingContext, penWeight, defaultPen, defaultBrush, prim, showShading);
                return;
            }

            var imageFile = primitive as FileImage;
            if (imageFile != null)
            {
                // RotateFlip changes the bitmap itself. Rotate180FlipX amounts to a vertical flip,
                // which counters the Y flip of the world transform so the picture appears upright.
                imageFile.ImageFile.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
                ImageSource imgSrc = Convert(imageFile.ImageFile);
                // The image is stretched to fill its world bounds.
                Point p1 = new Point(((Primitive)imageFile).WorldBounds().Left, ((Primitive)imageFile).WorldBounds().Top);
                Size mysize = new Size(((Primitive)imageFile).WorldBounds().Size.Width, ((Primitive)imageFile).WorldBounds().Size.Height);
                Rect mynewrect = new Rect(p1, mysize);
                drawingContext.DrawImage(imgSrc, mynewrect);
                return;
            }
        }

        /// <summary>
        /// Copies a GDI+ bitmap into a WPF BitmapImage by encoding it as BMP into a memory stream.
        /// </summary>
        public BitmapImage Convert(System.Drawing.Bitmap value)
        {
            var image = new BitmapImage();
            var mem = new MemoryStream();
            value.Save(mem, System.Drawing.Imaging.ImageFormat.Bmp);
            // Save leaves the stream at its end; rewinding lets BitmapImage read from the start.
            mem.Seek(0, System.IO.SeekOrigin.Begin);

            image.BeginInit();
            image.StreamSource = mem;
            image.EndInit();

            return image;
        }

        /// <summary>
        /// Fill is possible only for polylines, circles, revision clouds, ellipses and arcs whose
        /// Fill flag is set; every other type returns false.
        /// </summary>
        private static bool CanPrimitiveHaveFill(Primitive primitive)
        {
            var polyLine = primitive as PolyLine;
            if (polyLine != null && polyLine.Fill)
                return true;
            var cicle = primitive as Circle;
            if (cicle != null && cicle.Fill)
                return true;
            var revisionCloud = primitive as RevisionCloud;
            if (revisionCloud != null && revisionCloud.Fill)
                return true;
            var ellipse = primitive as Ellipse;
            if (ellipse != null && ellipse.Fill)
                return true;
            var arc = primitive as Arc;
            return arc != null && arc.Fill;
        }

        private TransformGroup GetWorldTransform(System.Drawing.RectangleF primitiveBounds)
        {
            //// flip the y axis so up is positive
            //// also sets our origin to be the bottom left of view
            TransformGroup transformGroup = new TransformGroup() { Children = { new ScaleTransform(_currViewScale, _currViewScale), new ScaleTransform(1, -1), new TranslateTransform(0, _viewHeight) } };

            // center view around primitive bounds
            // fill the view with the primitive bounds
            // calculate half of each dimension of our view
            Point viewCenter = new Point(_viewWidth / 2.0, _viewHeight / 2.0);

            // calculate the center of the primitive bounds
            Point primitiveBoundsCenter = new Point(primitiveBounds.X + primitiveBounds.Width / 2.0f, primitiveBounds.Y + primitiveBounds.Height / 2.0f);

            // calculate the visual center for translation
            double translateX = viewCenter.X - primitiveBoundsCenter.X * _currViewScale;
            double translateY = viewCenter.Y - primitiveBoundsCenter.Y * _currViewScale;

            // Example: a view of 800 by 600, bounds x 0..400 and y 0..100, and scale 2 give a
            // centre of (200, 50) and a translate of (0, −200). The corner (400, 100) lands at
            // (800, 200) and the centre at (400, 300).
            transformGroup.Children.Add(new TranslateTransform(translateX, -translateY));  // + because we already did a flip above
            return transformGroup;
        }

        private double GetPenWeight()
        {
            // Half a view unit converted to world units, with a floor of 0.002. Example: scale 2
            // gives 0.25; scale 1000 would give 0.0005, which is raised to 0.002.
            return Math.Max((1.0 / _currViewScale) / 2.0, 0.002);
        }

        private static Pen GetDefaultPen(double penWeight, ColorType lineColorMode, System.Drawing.Color fixedLineColor)
        {
            Pen pen = null;
            if (lineColorMode == ColorType.MemberReportColorLineStyle)
            {
                var color = RuntimeDrawingDataManager.GetMaskColor(MemberReportMask);
                SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
                if (brush.CanFreeze) brush.Freeze();
                pen = new Pen(brush, penWeight);
            }
            else if (lineColorMode == ColorType.FixedColors)
            {
                System.Drawing.Color color = fixedLineColor;
                SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
                if (brush.CanFreeze) brush.Freeze();
                pen = new Pen(brush, penWeight);
            }

            // Frozen pens and brushes can't be altered afterwards, so GetPen builds new pens
            // instead of changing the default.
            if (pen != null && pen.CanFreeze) pen.Freeze();
            // Returns null for SystemSettings and None, which tells GetPen to build a pen from
            // each primitive's colour mask.
            return pen;
        }

        private static SolidColorBrush GetDefaultBrush(ColorType fillColorMode, System.Drawing.Color fixedFillColor)
        {
            SolidColorBrush brush = null;
            if (fillColorMode == ColorType.MemberReportColorLineStyle)
            {
                var color = RuntimeDrawingDataManager.GetMaskFillColor(MemberReportMask);
                brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }
            else if (fillColorMode == ColorType.FixedColors)
            {
                System.Drawing.Color color = fixedFillColor;
                brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }

            if (brush != null && brush.CanFreeze) brush.Freeze();
            return brush;
        }

        private static Pen GetPen(Pen defaultPen, double penWeight, Primitive primitive)
        {
            Pen pen = defaultPen;
            if (pen == null)
            {
                // Without a default pen, the colour comes from the primitive's own colour mask and
                // the weight is the base weight times its style line weight, or times 1 when it
                // has none. Example: base 0.25 and line weight 2 give 0.5.
                double localPenWeight = 1.0;
                if (primitive.ColorLineStyle?.LineWeight > 0)
                    localPenWeight = primitive.ColorLineStyle.LineWeight;

                var color = RuntimeDrawingDataManager.GetMaskColor(primitive.ColorMask);
                var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
                if (brush.CanFreeze) brush.Freeze();
                pen = new Pen(brush, penWeight * localPenWeight);
            }
            else if (primitive.ColorLineStyle?.LineWeight > 0)
            {
                pen = new Pen(defaultPen.Brush, penWeight * primitive.ColorLineStyle.LineWeight);
            }

            if (pen.CanFreeze) pen.Freeze();
            return pen;
        }

        private static Brush GetBrush(SolidColorBrush defaultBrush, Primitive primitive)
        {
            Brush brush = defaultBrush;
            // The mask fill colour is looked up even when a default brush exists, because its
            // alpha is the fallback opacity.
            var color = RuntimeDrawingDataManager.GetMaskFillColor(primitive.ColorMask);
            if (brush == null)
            {
                brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
            }
            else
            {
                // A default brush keeps its RGB but takes the alpha of the primitive's style fill
                // colour, or of its mask fill colour when it has no style. The result is never
                // null.
                byte alpha = color.A;
                if (primitive.ColorLineStyle != null)
                    alpha = primitive.ColorLineStyle.FillColor.A;
                brush = new SolidColorBrush(Color.FromArgb(alpha, defaultBrush.Color.R, defaultBrush.Color.G, defaultBrush.Color.B));
            }

            if (brush.CanFreeze) brush.Freeze();
            return brush;
        }

        private static void RenderArc(DrawingContext drawingContext, Arc arc, Pen penLine)
        {
            var path = new PathGeometry();
            var figure = new PathFigure();

            // A sweep beyond 180 degrees in either direction needs the large-arc flag.
            var isLargeArc = (Math.Abs(arc.SweepAngle) > 180);

            // A negative sweep runs counterclockwise and any other sweep runs clockwise in WPF's
            // local terms, where clockwise is the direction of increasing angle from +X towards
            // +Y.
            var arcSweepDirection = (arc.SweepAngle < 0)
                ? SweepDirection.Counterclockwise
                : SweepDirection.Clockwise;

            var arcStartAngleRadians = arc.StartAngle * Math.PI / 180;
            // Start and end points lie on the circle at StartAngle and at StartAngle + SweepAngle.
            // Example: centre (0, 0), radius 2, start 0 and sweep 90 give a start of (2, 0) and an
            // end very close to (0, 2).
            figure.StartPoint = new Point(
                arc.Center.X + Math.Cos(arcStartAngleRadians) * arc.Radius,
                arc.Center.Y + Math.Sin(arcStartAngleRadians) * arc.Radius);

            var arcEndAngleRadians = (arc.StartAngle + arc.SweepAngle) * Math.PI / 180;
            // The 90-degree rotation has no effect because both radii are equal.
            var arcSegement = new ArcSegment(new Point(
                arc.Center.X + Math.Cos(arcEndAngleRadians) * arc.Radius,
                arc.Center.Y + Math.Sin(arcEndAngleRadians) * arc.Radius),
                new Size(arc.Radius, arc.Radius),
                90,
                isLargeArc,
                arcSweepDirection,
                true);

            figure.Segments.Add(arcSegement);
            path.Figures.Add(figure);

            // Drawn with no brush, so arcs are stroked only.
            drawingContext.DrawGeometry(null, penLine, path);
        }

        private static void RenderRevisionCloud(RevisionCloud revisionCloud, DrawingContext drawingContext, Pen penLine, Brush brushFill)
        {
            bool isClosed;
            var prims = revisionCloud.ConvertToDetailedLines(out isClosed);

            // A filled cloud becomes one path so the brush can fill the enclosed area; an unfilled
            // one is stroked segment by segment.
            if (revisionCloud.Fill)
            {
                var path = new PathGeometry();
                var figure = new PathFigure();
            
                var vertices = revisionCloud.ConvertToPoints(out isClosed);
                // The figure starts at the first vertex, so a filled cloud needs at least one
                // point.
                figure.StartPoint = new Point(vertices[0].X, vertices[0].Y);
                foreach (var prim in prims)
                {
                    var inPoint = new Point(prim.Start.X, prim.Start.Y);
                    var outPoint = new Point(prim.End.X, prim.End.Y);

                    var startFPoint = new FPoint(prim.Start.X, prim.Start.Y);
                    var endFPoint = new FPoint(prim.End.X, prim.End.Y);
                    var lineSeg = new LineSeg(startFPoint, endFPoint);
                    var midPoint = new Point(lineSeg.MidPoint.X, lineSeg.MidPoint.Y);

                    // Each detailed line becomes a cubic Bézier whose control points are the
                    // line's start and midpoint and which ends at the line's end; all four points
                    // lie on that line.
                    var bezSeg = new BezierSegment(inPoint, midPoint, outPoint, true);
                    figure.Segments.Add(bezSeg);
                }
                path.Figures.Add(figure);
                drawingContext.DrawGeometry(brushFill, penLine, path);
            }
            else
            {
                foreach (var prim in prims)
                {
                    drawingContext.DrawLine(penLine, new Point(prim.Start.X, prim.Start.Y), new Point(prim.End.X, prim.End.Y));
                }
            }
        }

        private static void RenderPoly(DrawingContext drawingContext, PolyLine polyPrim, Pen penLine, Brush brushFill)
        {
            if (polyPrim.Fill)
            {
                // Hatching other than OutlineOnly gives a closed, stroked figure with a hatch
                // brush. With OutlineOnly the path is drawn with the fill brush and no pen and
                // carries the output-suppression hint.
                bool fill = polyPrim.Hatching != PolyLineHatchingStyle.OutlineOnly;

                var path = new PathGeometry();
                var figure = new PathFigure();
                if (fill)
                {
                    figure.IsClosed = true;
                }

                // Point 0 starts the figure, so a filled polyline needs at least one point; each
                // later point adds a segment that is stroked only when fill is on.
                figure.StartPoint = new Point(polyPrim.Points[0].X, polyPrim.Points[0].Y);
                for (int i = 1; i < polyPrim.Points.Length; i++)
                {
                    figure.Segments.Add(new LineSegment(new Point(polyPrim.Points[i].X, polyPrim.Points[i].Y), fill));
                }
                path.Figures.Add(figure);

                Pen etpPen = fill ? penLine : null;
                var etpBrush = fill ? new SolidColorBrush() : brushFill;

                if (fill)
                {
                    RenderingHints.EtpHatchStyle hatchStyle = RenderingHints.EtpHatchStyle.NotHatched;
#pragma warning disable CS0472
                    // SolidHatch maps to Solid; every other value leaves NotHatched.
                    switch (polyPrim.Hatching)
                    {
                        case PolyLineHatchingStyle.SolidHatch: hatchStyle = RenderingHints.EtpHatchStyle.Solid; break;
                        case PolyLineHatchingStyle.OutlineOnly: hatchStyle = RenderingHints.EtpHatchStyle.NotHatched; break;
                        case PolyLineHatchingStyle.None:
                        case PolyLineHatchingStyle.HorizontalHatch:
                        case PolyLineHatchingStyle.VerticalHatch:
                        case PolyLineHatchingStyle.DownwardHatch:
                        case PolyLineHatchingStyle.UpwardHatch:
                        case PolyLineHatchingStyle.XHatch: break;
                        default: hatchStyle = RenderingHints.EtpHatchStyle.NotHatched; break;
                    }
#pragma warning restore CS0472

                    // The hatch style travels as an attached value on the otherwise default brush.
                    etpBrush.SetValue(RenderingHints.EtpHatchBrushProperty, hatchStyle);
                }
                else
                {
                    path.SetValue(RenderingHints.EtpSuppressOutputProperty, true);
                }

                drawingContext.DrawGeometry(etpBrush, etpPen, path);
            }

            // Borders are drawn separately from the fill, one line per consecutive pair of points,
            // so a polyline can have a border with or without a fill.
            if (polyPrim.DrawBorder)
            {
                for (int i = 0; i < polyPrim.Points.Length - 1; i++)
                {
                    Point start = new Point(polyPrim.Points[i].X, polyPrim.Points[i].Y);
                    Point end = new Point(polyPrim.Points[i + 1].X, polyPrim.Points[i + 1].Y);
                    drawingContext.DrawLine(penLine, start, end);
                }

                // Closed polylines add the edge from the last point back to the first. Example:
                // points A, B and C give AB and BC, plus CA when closed.
                if (polyPrim.Closed)
                {
                    int index = polyPrim.Points.Length - 1;
                    Point start = new Point(polyPrim.Points[index].X, polyPrim.Points[index].Y);
                    Point end = new Point(polyPrim.Points[0].X, polyPrim.Points[0].Y);
                    drawingContext.DrawLine(penLine, start, end);
                }
            }
        }

        private static void RenderTextLine(ICriUnitsService reportUnits, DrawingContext drawingContext, TextLinePrimitive textLinePrim, bool scaleTextFont)
        {
            var groupableTextLinePrimitive = textLinePrim as GroupableTextLinePrimitive;
            // Groupable text lines rotate about their origin point; the push and the pop test the
            // same type, which keeps them paired.
            if (groupableTextLinePrimitive != null)
                drawingContext.PushTransform(new RotateTransform(textLinePrim.Angle, groupableTextLinePrimitive.OriginPoint.X, groupableTextLinePrimitive.OriginPoint.Y));
            foreach (TextString textString in textLinePrim.TextDetails)
                RenderTextString(reportUnits, drawingContext, textString, -1.0F, 0.0F, scaleTextFont);
            if (textLinePrim is GroupableTextLinePrimitive)
                drawingContext.Pop();
        }

        private static void RenderTextString(ICriUnitsService reportUnits, DrawingContext drawingContext, TextString textPrim, float fixedFontSize, float yOffset, bool scaleText, bool isMultiLineText = false)
        {
            // Distance text is converted only when report units are set and the string is marked
            // for system units.
            if (reportUnits != null && textPrim.UnitsType == TextString.OutputUnits.system)
            {
                string distanceString = textPrim.Text;
                int indexOfFirstNumeric = -1;
                // Everything before the first digit is kept as a prefix, and the rest is parsed as
                // a distance. Example: "Span 12" splits into "Span " and "12"; a string with no
                // digit is left alone.
                for (int i = 0; i < distanceString.Length; i++)
                {
                    if (char.IsDigit(distanceString[i]))
                    {
                        indexOfFirstNumeric = i;
                        break;
                    }
                }

                if (indexOfFirstNumeric >= 0)
                {
                    string junk = distanceString.Substring(0, indexOfFirstNumeric);

                    string distanceStringWithOutJunk = distanceString.Substring(indexOfFirstNumeric);

                    float num = Daldaren.Shared.UnitsFactory.DefaultInstance.DisplayStringToInternal(distanceStringWithOutJunk, Daldaren.Shared.Units.Type.Distance, out bool b);
                        // Only a successful parse is reformatted in the report units.
                        if (b == true)
                        {
                            string reportDistanceString = ConvertUtils.ConvertDistance(num, reportUnits, Daldaren.Shared.UnitsFactory.DefaultInstance);

                            if (distanceStringWithOutJunk != reportDistanceString)
                            {
                                // The primitive's Text is overwritten, so later renders see the
                                // converted string.
                                textPrim.Text = junk + reportDistanceString;
                            }
                        }
                }
            }

            // Types listed in AlwaysScaleThisText take the scalable path regardless of settings;
            // other ScalableTextString types do so only when scaleText is set. The cast holds
            // because both conditions require a ScalableTextString.
            if (AlwaysScaleThisText(textPrim) ||
                (scaleText && textPrim is ScalableTextString))
            {
                RenderScalableTextPrimitive((ScalableTextString)textPrim, fixedFontSize, yOffset, isMultiLineText, drawingContext);
                return;
            }
            RenderTextPrimitive(textPrim, fixedFontSize, isMultiLineText, drawingContext);
        }

        static bool AlwaysScaleThisText(TextString prim)
        {
            var text = prim as ScalableTextString;
            return text != null &&
                (text.ScalableType == ScaleTextTypes.ScalingRotationValid ||
                text.ScalableType == ScaleTextTypes.ScalingNumericRotationAllowed ||
                text.ScalableType == ScaleTextTypes.ScalingHorizontal ||
                text.ScalableType == ScaleTextTypes.OverstrikingHorizontal);
        }

        private static void RenderScalableTextPrimitive(ScalableTextString textPrim, float fontOverrideSize, float yOffset, bool isMultiLineText, DrawingContext drawingContext)
        {
            System.Drawing.Color color = textPrim.Color;
            Brush brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));

            Typeface face = new Typeface(textPrim.FontFamily);
            float useFontHeight = 0.0f;
            // The override is used unless it is below the tolerance, as the -1 default sizes are,
            // or the type is OverstrikingHorizontal, which always uses the primitive's own height.
            if (fontOverrideSize < Units.ToleranceDistance || textPrim.ScalableType == ScaleTextTypes.OverstrikingHorizontal)
                useFontHeight = textPrim.Height;
            else
                useFontHeight = fontOverrideSize;
            float additionalScaleFactor = 1.0F;
            // Heights below 1 are laid out at size 1 and scaled down by the transform instead.
            // Example: height 0.25 formats the text at 1 with a scale factor of 0.25.
            if (useFontHeight < 1.0F)
            {
                additionalScaleFactor = useFontHeight;
                useFontHeight = 1.0F;
            }

            var dpi = VisualTreeHelper.GetDpi(new DrawingVisual()).PixelsPerDip;
            var text = new FormattedText(textPrim.Text, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, face, useFontHeight, brush, dpi);
            ConvertFontStyle(text, textPrim);
            Point textBoxStartPosition = new Point(textPrim.Location.X, textPrim.Location.Y);

            float fontRelatedWidthAdjustmentX = 0.0F;
            float fontRelatedHeightAdjustmentY = 0.0F;
            float angleForTextRendering = textPrim.Angle;

            switch (textPrim.ScalableType)
            {
                // For rotating scalable types the angle is folded into -90..90 so the text never
                // reads upside down. Example: 120 becomes -60 and -135 becomes 45.
                case ScaleTextTypes.ScalingNumericRotationAllowed:
                case ScaleTextTypes.ScalingRotationValid:
                    {
                        //each text angle shouldn't be over 90 degree
                        angleForTextRendering = (textPrim.Angle > 90)
                            ? textPrim.Angle - 180
                            : ((textPrim.Angle < -90) ? 180 + textPrim.Angle : textPrim.Angle);

                        // The width passed is the measured width times the scale factor, which is
                        // the text's width in world units.
                        FindLocationAdjustmentsForScalableTextStrings(
                            textPrim, 
                            additionalScaleFactor, 
                            fontOverrideSize, 
                            (float)text.Width * additionalScaleFactor, 
                            angleForTextRendering, 
                            out fontRelatedWidthAdjustmentX, 
                            out fontRelatedHeightAdjustmentY);
                        break;
                    }
                case ScaleTextTypes.Numeric:
                case ScaleTextTypes.NumericHorizontal:
                case ScaleTextTypes.NumericRotationAllowed:
                case ScaleTextTypes.NumericRotationNotAllowed:
                case ScaleTextTypes.ScalingHorizontal:
                    {
                        bool useCenterJustificationStyle = textPrim.UseJustification && textPrim.HorizontalAlignment == TextJustificationStyles.Center;
                        // Centred justification lets the FormattedText centre itself; otherwise,
                        // outside multi-line text, the start moves to the first text corner.
                        FindLocationAdjustmentsForTextStrings(
                            textPrim, 
                            fontOverrideSize, 
                            yOffset, 
                            text, 
                            useCenterJustificationStyle, 
                            out fontRelatedWidthAdjustmentX, 
                            out fontRelatedHeightAdjustmentY);

                        // not sure about this... but everything seems good so far with it
                        if (!useCenterJustificationStyle && !isMultiLineText)
                            textBoxStartPosition = new Point(textPrim.TextCorners[0].X, textPrim.TextCorners[0].Y);
                        break;
                    }
                default:
                    {
                        // CADOutputText gets no offset and stays at its Location.
                        if(textPrim.ScalableType != ScaleTextTypes.CADOutputText)
                        {
                            //based on actual drawing
                            System.Drawing.RectangleF boundBox = textPrim.WorldBounds();
                            // Offsets come from the primitive's world bounds and the laid-out
                            // text: the vertical one follows the anchor's vertical justification
                            // and the horizontal one its horizontal justification. Example: a left
                            // anchor with bounds 10 wide gives −5.
                            float textBoundBoxHeight = Math.Abs(boundBox.Top - boundBox.Bottom);
                            float baseLine = (float)text.Baseline * additionalScaleFactor;
                            float ascender = (float)text.Extent - (float)text.Baseline;
                            if (textPrim.AnchorVerticalJustification == TextVerticalJustificationStyles.Bottom)
                                fontRelatedHeightAdjustmentY = -textBoundBoxHeight / 2 + baseLine;
                            else if (textPrim.AnchorVerticalJustification == TextVerticalJustificationStyles.Center)
                                fontRelatedHeightAdjustmentY = baseLine / 2 + ascender / 2;
                            else //top
                                fontRelatedHeightAdjustmentY = textBoundBoxHeight / 2;

                            float textBoundBoxWidth = Math.Abs(boundBox.Right - boundBox.Left);
                            float textWidth = (float)text.Width * additionalScaleFactor;
                            if (textPrim.AnchorHorizontalJustification == TextJustificationStyles.Left)
                                fontRelatedWidthAdjustmentX = -textBoundBoxWidth / 2;
                            else if (textPrim.AnchorHorizontalJustification == TextJustificationStyles.Center)
                                fontRelatedWidthAdjustmentX = -textWidth / 2;
                            else //right
                                fontRelatedWidthAdjustmentX = textBoundBoxWidth / 2 - textWidth;
                        }
                        break;
                    }
            }

            TransformGroup angleTransform = new TransformGroup();
            // In the text's own space WPF's Y points down. Rotating by the negative angle and then
            // flipping Y equals flipping the text upright and turning it counterclockwise by the
            // angle in the Y-up world. The order is rotate, then scale and flip, then move to the
            // start point plus the adjustments.
            angleTransform.Children.Add(new RotateTransform(-angleForTextRendering));
            angleTransform.Children.Add(new ScaleTransform(additionalScaleFactor, -additionalScaleFactor)); //we need to flip it since WPF use inverted Y axis
            angleTransform.Children.Add(new TranslateTransform(
                textBoxStartPosition.X + fontRelatedWidthAdjustmentX,
                textBoxStartPosition.Y + fontRelatedHeightAdjustmentY));
            drawingContext.PushTransform(angleTransform);
            // The text is drawn at the local origin because the pushed transform supplies its
            // placement; Pop restores the outer world transform.
            drawingContext.DrawText(text, new Point(0, 0));
            drawingContext.Pop();
        }

        private static bool RequiresScalableChangesToLocation(Primitive prim)
        {
            var text = prim as ScalableTextString;
            return text != null && (text.ScalableType == ScaleTextTypes.ScalingRotationValid ||
                                    text.ScalableType == ScaleTextTypes.ScalingNumericRotationAllowed);
        }

        /// <summary>
        /// Used for ScalableTextString types
        /// Because there's text rotation wrote a formulas to calcul, shift origin position to different positon with angle
        /// Three scenaior :
        /// 1. Horizontal move 0.5 scale ahead(center) 
        /// 2. Count as primAngleDeg fix origin position that we move ahead for horizontal part (primAngleDeg in degree)
        /// 3. Count as text length fix the original position for vertical part (because there's scalable value calcualtion, need to divided by scale)
        /// 4. For Rotation(like", ', -), if not rotated, just adjust the height (literal: pull to rotation can't touch main text)
        /// </summary>
        private static void FindLocationAdjustmentsForScalableTextStrings(
            TextString textPrim, 
            float textScale, 
            float fixedFontSize, 
            float textWidth, 
            float primAngleDeg, 
            out float changeX, 
            out float changeY)
        {
            //Step 1
            changeY = textScale / 2;
            // The vertical shift starts at half the scale factor for every type handled here.
            changeX = 0.0f;
            //Step 4
            if (((ScalableTextString)textPrim).ScalableType == ScaleTextTypes.ScalingNumericRotationAllowed)
            {
                // The cosine uses the signed angle and the sine uses its absolute value, so the
                // sine terms stay non-negative for both directions.
                float cosAlpha = (float)Math.Cos(primAngleDeg * (Math.PI / 180.0));
                float sinAlpha = (float)Math.Sin(Math.Abs(primAngleDeg) * (Math.PI / 180.0));
                var width = textPrim.WorldBounds().Width;
                // Dividing the world-bounds width by sin/0.5336462 + cos gives the width used for
                // centring; at 0 degrees the divisor is 1, so the bounds width is used unchanged.
                var adjustedWidth = width / (sinAlpha / 0.5336462f + cosAlpha);
                
                // Positive angles shift left by half that width, further left by a third of the
                // fixed size times the sine when a fixed size is set, and down by the scale factor
                // times angle/90. Example: at 90 degrees the vertical shift becomes half the
                // factor minus the whole factor, which is minus half the factor.
                if (primAngleDeg > 0)
                {
                    // We don't know if this dimension string has a dash before it (ex.: -1-1/8), so add fixedFontSize / 3 to account for this.  (The sin of 90 is 1 so this will
                    // happen all the time if cut off.)
                    var translation = fixedFontSize > 0 ? -fixedFontSize * (sinAlpha / 3) : 0;

                    changeX = -adjustedWidth / 2 + translation;
                    changeY = changeY + (-textScale * primAngleDeg / 90);
                    return;
                }

                var translationValue = fixedFontSize > 0 ? -fixedFontSize * (cosAlpha / 3) : 0;

                // For zero and negative angles the shift adds the text width times the sine, a
                // font correction scaled by the cosine, and half the average character width.
                // Example at 0 degrees: bounds 10 wide, text 8 wide with 4 characters and no fixed
                // size give −5 + 0 + 0 + 1 = −4.
                changeX = -adjustedWidth / 2 + textWidth * (float)Math.Sin(Math.Abs(primAngleDeg) * (Math.PI / 180.0)) +
                translationValue +
                // Also translate over based on the length of this string.  We don't know the length of the complete string until we generate it so we need to reconstruct it.
                (textWidth / textPrim.Text.Length) / 2.0f;

                // The vertical shift drops further by a third of the scale factor times the sine.
                changeY = changeY + (-textScale / 3 * (float)Math.Sin(Math.Abs(primAngleDeg) * (Math.PI / 180.0)));
                return;
            }

            //Step 3
            var translation2 = 0.0f;

            // ScalingRotationValid moves right by half the bounds width less the text width.
            // Example: bounds 10 wide and text 4 wide give +1, while text 8 wide gives −3.
            var boundBox = textPrim.WorldBounds();
            changeX = boundBox.Width / 2 - (textWidth + translation2);
        }

        private static void FindLocationAdjustmentsForTextStrings(TextString textPrim, float fixedFontSize, float yOffset, System.Windows.Media.FormattedText text, bool useCenterJustificationStyle, out float changeX, out float changeY)
        {
            Point loc = new Point();

            var textSize = textPrim.TextSize;
            // Offsets are computed only for a positive fixed size; otherwise loc stays at the
            // origin, and only the centring below can change it.
            if (fixedFontSize > 0.0F)
            {

                bool autoSizing = false;
                ScalableTextString dim = textPrim as ScalableTextString;
                autoSizing = dim?.AnchorVerticalJustification == TextVerticalJustificationStyles.Top;

                // With no span offset, and unless the text is top-anchored, the text shifts by the
                // fixed size minus its own height; otherwise the span offset is used. Example:
                // fixed size 3 and height 2 give 1.
                loc.Y += yOffset == 0.0F && !autoSizing ? fixedFontSize - textPrim.Height : yOffset;
                // adjust the location of dimension values to use the input font height as opposed to the drawing scaled into modelspace

                var normalizedHeight = textPrim.Height / fixedFontSize;
                // Scaling the width by the fixed size over the height gives the width at the fixed
                // size, and the difference is the extra width. Example: width 10, height 2 and
                // fixed size 3 give 15, so loc.X becomes 5.
                var normalizedWidth = textSize.Width / normalizedHeight;
                // make for width = textSize.Width
                loc.X += normalizedWidth - textSize.Width;
            }

            // Right alignment shifts back by the full extra width, centre by half of it, and left
            // not at all; in the example above that is −5, −2.5 or 0.
            switch (textPrim.HorizontalAlignment)
            {
                case TextJustificationStyles.Right:
                    loc.X *= -1;
                    break;
                case TextJustificationStyles.Center:
                    loc.X *= -0.5;
                    break;
                case TextJustificationStyles.Left:
                    loc.X = 0;
                    break;
            }

            if (textPrim.Angle != 0)
            {
                RotateTransform rtEntry = new RotateTransform(textPrim.Angle);
                // The offset is rotated by the text angle, so it points along the rotated text
                // instead of the world axes.
                loc = rtEntry.Transform(loc);
            }

            if (useCenterJustificationStyle)
            {
                // Centring is handed to FormattedText, which changes the passed text object; only
                // half the text height remains as a vertical shift.
                text.TextAlignment = TextAlignment.Center;
                loc.X = 0;
                loc.Y = loc.Y + textPrim.TextSize.Height / 2;
            }

            changeX = (float)loc.X;
            changeY = (float)loc.Y;
        }

        private static void RenderTextPrimitive(TextString textPrim, float fixedFontSize, bool isMultiLineText, DrawingContext drawingContext)
        {
            System.Drawing.Color color = textPrim.Color;
            Brush brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));

            Typeface face = new Typeface(textPrim.FontFamily);
            // A fixed size below the tolerance, such as -1, falls back to the primitive's own
            // height; heights under 1 are formatted at 1 and scaled down, as in the scalable path.
            float fontHeight = fixedFontSize < Units.ToleranceDistance ? textPrim.Height : fixedFontSize;
            float additionalScaleFactor = 1.0F;
            if (fontHeight < 1.0F)
            {
                additionalScaleFactor = fontHeight;
                fontHeight = 1.0F;
            }

            var dpi = VisualTreeHelper.GetDpi(new DrawingVisual()).PixelsPerDip;
            var text = new FormattedText(textPrim.Text, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, face, fontHeight, brush, dpi);
            ConvertFontStyle(text, textPrim);

            Point textBoxOffset = new Point();
            bool useCenterJustificationStyle = textPrim.UseJustification && textPrim.HorizontalAlignment == TextJustificationStyles.Center;
            switch (textPrim.HorizontalAlignment)
            {
                case TextJustificationStyles.Right:
                    textBoxOffset.X *= -1;
                    break;
                case TextJustificationStyles.Center:
                    textBoxOffset.X *= -0.5;
                    break;
                case TextJustificationStyles.Left:
                    textBoxOffset.X = 0;
                    break;
            }

            if (textPrim.Angle != 0)
            {
                RotateTransform rtEntry = new RotateTransform(textPrim.Angle);
                textBoxOffset = rtEntry.Transform(textBoxOffset);
            }

            FPoint textBoxStartPosition;
            var scalableText = textPrim as ScalableTextString;
            // Fixed-location scalable text is placed exactly at its Location, and FormattedText
            // centres it when its justification asks for that.
            if (scalableText != null && scalableText.FixedLocation)
            {
                if (useCenterJustificationStyle)
                {
                    text.TextAlignment = TextAlignment.Center;
                }
                textBoxStartPosition = (FPoint)scalableText.Location;
            }
            else if (useCenterJustificationStyle)
            {
                text.TextAlignment = TextAlignment.Center;
                // Centred text moves down by half its text height from its Location.
                textBoxOffset.Y = textBoxOffset.Y + textPrim.TextSize.Height / 2;
                textBoxStartPosition = new FPoint(textPrim.Location.X + (float)textBoxOffset.X, textPrim.Location.Y + (float)textBoxOffset.Y);
            }
            else if (isMultiLineText)
            {
                // Multi-line text starts at its Location.
                textBoxStartPosition = new FPoint(textPrim.Location.X + (float)textBoxOffset.X, textPrim.Location.Y + (float)textBoxOffset.Y);
            }
            else
            {
                // Plain single-line text starts at its first text corner.
                textBoxStartPosition = new FPoint((float)(textPrim.TextCorners[0].X + textBoxOffset.X), (float)(textPrim.TextCorners[0].Y + textBoxOffset.Y));
            }

            TransformGroup angleTransform = new TransformGroup();
            // Uses the same rotate, flip and translate sequence as the scalable path, with no
            // extra adjustments.
            angleTransform.Children.Add(new RotateTransform(-textPrim.Angle));
            angleTransform.Children.Add(new ScaleTransform(additionalScaleFactor, -additionalScaleFactor)); //we need to flip it since WPF use inverted Y axis
            angleTransform.Children.Add(new TranslateTransform(textBoxStartPosition.X, textBoxStartPosition.Y));
            drawingContext.PushTransform(angleTransform);
            drawingContext.DrawText(text, new Point(0, 0));
            drawingContext.Pop();
        }

        /// <summary>
        /// Returns the font size for the current view scale and outputs the span-based vertical
        /// offset and the standardized and dimension sizes; -1 marks a size that isn't set. It
        /// needs the view scale of a running RenderPrimitives pass.
        /// </summary>
        public float GetFontSize(out float yOffset, out float standardizedFontSize, out float dimensionFontSize)
        {
            yOffset = 0.0F;
            standardizedFontSize = -1.0F;
            dimensionFontSize = -1.0F;
            float fontSize = 10.0F;
            if (_fixedFontSize > 0.0F)
            {
                // A fixed size is converted to world units by dividing by the view scale, so it
                // keeps the same on-screen size at any zoom. Example: size 10 at scale 2 gives
                // 1.3571428 × 10 / 2 ≈ 6.79.
                fontSize = 1.3571428F * _fixedFontSize / (float)_currViewScale;

                if (_allowScalableText && _dynamicToSpan)
                {
                    // The standardized and dimension sizes exist only in this mode; elsewhere they
                    // stay -1, which FindFinalFontSize rejects.
                    standardizedFontSize = 9.5F / (float)_currViewScale;
                    dimensionFontSize = 1.3571428F * _fixedDimensionFontSize / (float)_currViewScale;
                }
            }
            else if (_dynamicToSpan)
            {
                Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(7.0F, Daldaren.Shared.Units.LengthUnits.Inches);
                // Span-based sizing grows linearly with the span and is clamped between 0.3 and
                // 0.6 inches in internal units; the vertical offset uses the same line, clamped
                // between 0 and 0.3 inches.
                var maxRun = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(120.0F, Daldaren.Shared.Units.LengthUnits.Inches);
                var minRise = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.3F, Daldaren.Shared.Units.LengthUnits.Inches);
                var maxRise = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.6F, Daldaren.Shared.Units.LengthUnits.Inches);
                fontSize = CalculateLinearDependantAndLimitResult(_span, maxRun, minRise, maxRise);

                float minOffsetRise = 0.0F;
                maxRise = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(0.3F, Daldaren.Shared.Units.LengthUnits.Inches);
                yOffset = CalculateLinearDependantAndLimitResult(_span, maxRun, minOffsetRise, maxRise);
            }
            else
            {
                // -1 is below the tolerance, so each text uses its own height.
                fontSize = -1.0F;
                standardizedFontSize = (_allowScalableText && _dynamicToSpan) ? 6.785714F / (float)_currViewScale : -1.0F;
            }

            return fontSize;
        }

        private static void ConvertFontStyle(FormattedText displayText, TextString textString)
        {
            var style = textString.FontStyle;
            // Each case applies one style. A value that combines several flags matches no case,
            // and Regular leaves the text unchanged.
            switch (style)
            {
                case System.Drawing.FontStyle.Bold:
                    displayText.SetFontWeight(FontWeights.Bold);
                    break;
                case System.Drawing.FontStyle.Italic:
                    displayText.SetFontStyle(FontStyles.Italic);
                    break;
                case System.Drawing.FontStyle.Strikeout:
                    displayText.SetTextDecorations(TextDecorations.Strikethrough);
                    break;
                case System.Drawing.FontStyle.Underline:
                    displayText.SetTextDecorations(TextDecorations.Underline);
                    break;
            }

        }


        private static float CalculateLinearDependantAndLimitResult(float variable, float maxRun, float minRise, float maxRise)
        {
            // The result lies on a line through (maxRun, maxRise) with this slope and is clamped
            // to [minRise, maxRise]. Example: maxRun 100, minRise 1 and maxRise 3 give a slope of
            // 2/97 ≈ 0.0206 and an intercept of ≈ 0.938; a variable of 50 yields ≈ 1.97, 0 is
            // clamped up to 1, and 200 is clamped down to 3.
            float slope = (maxRise - minRise) / (maxRun - maxRise);
            float yIntercept = maxRise - (maxRun * slope);

            float result = (variable * slope) + yIntercept;
            if (result < minRise)
                result = minRise;
            else if (result > maxRise)
                result = maxRise;
            return result;
        }
    }
}
