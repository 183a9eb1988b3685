using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.WpfContext;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using FrameData = LormeNix.Reporting.FrameImageHelper.FrameData;

namespace LormeNix.Reporting.FrameImageRenderer
{
   using LormeNix.Reporting.FrameImageHelper.FrameData;
   using LormeNix.Reporting.SystemHelper;
   using LormeNix.Reporting.SystemHelper.StorageService;
   using LormeNix.Reporting.Utilities.GraphicsHelper;
   using System.Collections.Generic;

   /// <summary>
   /// class OutputContext: A graphical context for sending instructions to devices for plotting purposes.
   /// </summary>
   internal partial class OutputContext {
        /// <summary>
        /// Defines the PenDefinition Class.
        /// </summary>
        private partial class PenDefinition : IComparable<PenDefinition> {

            /// <summary>
            /// Initializes a new instance of the <see cref="PenDefinition"/> class.
            /// Construct a pen definition object.
            /// </summary>
            /// <param name="colour">The colour to use when creating a pen object.</param>
            /// <param name="preset">The pen preset to use when creating a pen object.</param>
            /// <param name="style">The pen style to use when creating a pen object.</param>
            /// <param name="widthOverride">The optional pen width override that will be applied when a pen is being rendered.
            /// A default value will be used if this isn't set.</param>
            /// <param name="dashStyle">The optional pen dash style to apply.</param>
            public PenDefinition(Colour colour, PenList preset, FrameData.PenType style,
                double? widthOverride, double[] dashStyle) {

               _colour = colour;
               _penItem = preset;
               _drawStyle = style;
               _widthOverride = widthOverride;
               _dashStyle = dashStyle;
            }

            #region Private Data
            /// <summary>
            /// The comparer object to compare pen definitions based on the colour definition.
            /// </summary>
            private static readonly IComparer<Colour> _colourComparer = Colour.CompareByAllComponents;

            /// <summary>
            /// The colour of the pen
            /// </summary>
            private readonly Colour _colour;

            /// <summary>
            /// The indentification of the pen.
            /// </summary>
            private readonly PenList _penItem;

            /// <summary>
            /// The drawing style of the pen.
            /// </summary>
            private readonly FrameData.PenType _drawStyle;

            /// <summary>
            /// The (optional) width override for the pen.
            /// </summary>
            private readonly double? _widthOverride;

            /// <summary>
            /// The (optional) dash style of the pen.
            /// </summary>
            private readonly double[] _dashStyle;
            #endregion
        }

        /// <summary>
        /// Defines the <see cref="DashArrayComparer" /> class.
        /// </summary>
        private class DashArrayComparer : IComparer<double[]>
        {
            public static readonly DashArrayComparer Instance = new DashArrayComparer();

            /// <summary>
            /// Implements the compare method for comparing dash style arrays.
            /// </summary>
            /// <param name="lhs">Left hand side dash array to compare.</param>
            /// <param name="rhs">Right hand side dash array to compare.</param>
            /// <returns>An signed long indicating the sorting order of the arrays.</returns>
            public int Compare(double[] lhs, double[] rhs)
            {
                // Handle null arrays
                if (lhs == rhs) return 0;        // Handles both null 
                // A null array sorts before any non-null array, keeping the order total for
                // SortedDictionary.
                if (lhs == null) return -1;      // lhs is null
                if (rhs == null) return 1;       // rhs is null

                // Sort on length first
                if (lhs.Length != rhs.Length)
                {
                    return lhs.Length < rhs.Length ? -1 : 1;
                }

                // Compare each element
                int maxCount = Math.Min(lhs.Length, rhs.Length);
                for (int index = 0; index < maxCount; ++index)
                {
                    double lhsValue = lhs[index];
                    double rhsValue = rhs[index];

                    // A NaN element never compares equal, so an array containing NaN cannot match
                    // any other array.
                    if (lhsValue != rhsValue)
                    {
                        return lhsValue < rhsValue ? -1 : 1;
                    }
                }

                // All elements are equal...
                return 0;
            }
        }

      #region Private Data
      /// <summary>
      /// The black brush instance.
      /// </summary>
      private static readonly Brush _blackBrush = new SolidBrush(Colour.Black);

      /// <summary>
      /// The empty brush instance.
      /// </summary>
      private static readonly Brush _nullBrush = new SolidBrush( Colour.Transparent );

      /// <summary>
      /// The gray brush instance.
      /// </summary>
      private static readonly Brush _grayBrush = new SolidBrush( new Colour( 128, 128, 128 ) );

      /// <summary>
      /// The black pen instance
      /// </summary>
      private static readonly Pen   _blackPen   = new Pen     ( 1, Colour.Black );

      /// <summary>
      /// The empty pen instance
      /// </summary>
      private static readonly Pen   _nullPen    = new Pen     ( 1, Colour.Transparent );

      /// <summary>
      /// The standard system font instance.
      /// </summary>
      private static readonly Font  _systemFont = new Font    ( "System", 20 );

      /// <summary>
      /// The default brush used to render text text background.
      /// </summary>
      private readonly Brush _defaultBackgroundBrush = new SolidBrush( Colour.White );

      /// <summary>
      /// The line to dash-array lookup table.
      /// </summary>
      private static readonly Dictionary<FrameData.PenType, double[]> _cosmeticLineToDashStyles;

      /// <summary>
      /// The dash-array to line lookup table.
      /// </summary>
      /// <remarks>
      /// Initialised in static constructor using the opposite lookup operator.
      /// </remarks>
      private static SortedDictionary<double[], FrameData.PenType> _cosmeticDashToLineStyles;

      /// <summary>
      /// Convert from point size to logical units.
      /// </summary>
      private const double LogicalUnitsPerInch = 96;


      /// <summary>
      /// Convert from point size to logical units.
      /// </summary>
      private const double PointsPerInch = 72;

      /// <summary>
      /// Indicates how many logical units there are per point of drawing.
      /// </summary>
      public static readonly double LogicalUnitsPerPoint;

      /// <summary>
      /// The unicode nbsp (no-break space) character.
      /// </summary>
      private static readonly char _nonBreakingSpace = Convert.ToChar(160);

      /// <summary>
      /// The output view type - standard or flipped (Unused).
      /// </summary>
      private ViewType _viewType;

      /// <summary>
      /// Dictionary to keep the user defined pen table.
      /// </summary>
      private Dictionary<PenList, double> _penWidthMap;

      /// <summary>
      /// The combined pen structure containing customised line width and line type.
      /// </summary>
      private SortedDictionary<PenDefinition, Pen> _penMap;

      /// <summary>
      /// The device for rendering truss image.
      /// </summary>
      private ISimpleGraphicsContext _deviceContext;

      /// <summary>
      /// The world units scale factor.
      /// </summary>
      private double _worldUnitsScale;

      /// <summary>
      /// The output boundary rectangle.
      /// </summary>
      private Rectangle _rectangle;

      /// <summary>
      /// The rendering font to call from standard text and scale text.
      /// </summary>
      private Font _logicalFont;

      /// <summary>
      /// The scale text font.
      /// </summary>
      private string _textScaleFont;

      /// <summary>
      /// The standard text font.
      /// </summary>
      private string _textStandardFont;

      /// <summary>
      /// The scale text weight.
      /// </summary>
      private double _scaleWeight;

      /// <summary>
      /// The standard text weight.
      /// </summary>
      private double _standardWeight;

      /// <summary>
      /// The flag for image rendering.
      /// </summary>
      private bool _isOpaque;

      /// <summary>
      /// The center point for drawing.
      /// </summary>
      private double _horizontalDrawingCentre;

      /// <summary>
      /// The swap axis indicator.
      /// </summary>
      private bool _hasSwapAxis;

      /// <summary>
      /// The seed used to assign a z-order to graphical items
      /// </summary>
      private int _zOrderSeed;

      /// <summary>
      /// The origin point for drawing.
      /// </summary>
      private Vector2 _logicalOrigin;

      /// <summary>
      /// The scale factor to uniformly scale the image.
      /// </summary>
      private Vector2 _logicalUnitsToDeviceUnitsScale;

      /// <summary>
      /// The current position to start from for drawing.
      /// </summary>
      private Vector2 _currentPosition;  // current position for move-to functions

      /// <summary>
      /// The current pen instance for rendering.
      /// </summary>
      private Pen   _pen;

      /// <summary>
      /// The current brush instance for rendering.
      /// </summary>
      private Brush _brush;

      /// <summary>
      /// The current font instance for rendering.
      /// </summary>
      private Font  _font;

      /// <summary>
      /// The current colour of the text.
      /// </summary>
      private Colour          _textColor;

      /// <summary>
      /// The current text alignment.
      /// </summary>
      private uint            _textAlign;

      /// <summary>
      /// The maximum width for rendering a block of text.
      /// </summary>
      private double?         _maximumTextWidthInDeviceUnits;

      /// <summary>
      /// The vertical alignment of the text.
      /// </summary>
      private VerticalTextAlignment _verticalTextAlignment;

      /// <summary>
      /// The horizontal alignment for the text.
      /// </summary>
      private HorizontalTextAlignment _horizontalTextAlignment;
      #endregion
  
      #region Constructors
      /// <summary>
      /// Initializes the <see cref="OutputContext" /> class.
      /// </summary>
      static OutputContext() {

         _cosmeticLineToDashStyles = new Dictionary<FrameData.PenType, double[]>();
         // The dash arrays are lengths in pen-width units, alternating dash and gap.
         _cosmeticLineToDashStyles.Add(FrameData.PenType.DashPen, new[] { 10.0, 2.5 });
         _cosmeticLineToDashStyles.Add(FrameData.PenType.HiddenPen, new[] { 5.0, 2.5 });
         _cosmeticLineToDashStyles.Add(FrameData.PenType.ChainDashPen, new[] { 10.0, 2.5, 5.0, 2.5 });
         _cosmeticLineToDashStyles.Add(FrameData.PenType.ChainDotPen, new[] { 10.0, 2.5, 5.0, 2.5, 5.0, 2.5 });
         _cosmeticLineToDashStyles.Add(FrameData.PenType.LongDashPen, new[] { 10.0, 12.0 });

         // This reverse table uses DashArrayComparer so that any array with the same values finds
         // the style. Each pattern must be unique, or Add throws.
         _cosmeticDashToLineStyles = new SortedDictionary<double[], FrameData.PenType>(DashArrayComparer.Instance);
         _cosmeticDashToLineStyles.Add(_cosmeticLineToDashStyles[FrameData.PenType.DashPen], FrameData.PenType.DashPen);
         _cosmeticDashToLineStyles.Add(_cosmeticLineToDashStyles[FrameData.PenType.HiddenPen], FrameData.PenType.HiddenPen);
         _cosmeticDashToLineStyles.Add(_cosmeticLineToDashStyles[FrameData.PenType.ChainDashPen], FrameData.PenType.ChainDashPen);
         _cosmeticDashToLineStyles.Add(_cosmeticLineToDashStyles[FrameData.PenType.ChainDotPen], FrameData.PenType.ChainDotPen);
         _cosmeticDashToLineStyles.Add(_cosmeticLineToDashStyles[FrameData.PenType.LongDashPen], FrameData.PenType.LongDashPen);

         // 96 / 72 = 1.333 logical units per point.
         LogicalUnitsPerPoint = LogicalUnitsPerInch / PointsPerInch;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="OutputContext"/> class.
      /// </summary>
      /// <param name="deviceContext">A graphic context for outputting truss image.</param>
      /// <param name="outputArea">The output area to render the graphic in.</param>
      /// <param name="assignZValues"><c>true</c> to assign z-order values to graphical items.</param>
      public OutputContext(ISimpleGraphicsContext deviceContext,
                            Rectangle outputArea, bool assignZValues) {
         // With z-values on, numbering starts at 1. A seed of 0 disables assignment for good,
         // because it is never incremented.
         _zOrderSeed = assignZValues ? 1 : 0;
         _deviceContext = deviceContext;
         // The Y scale is negated so that logical Y, which grows upward, maps to device Y, which
         // grows downward. Each axis scale is device pixels per inch divided by 96 logical units
         // per inch, so 96 dpi gives 1 and -1.
         _logicalUnitsToDeviceUnitsScale = new Vector2(
                                                          _deviceContext.HorizontalPixelsPerInch / LogicalUnitsPerInch,
                                                         -_deviceContext.VerticalPixelsPerInch / LogicalUnitsPerInch);
         _rectangle = outputArea;

         _viewType = ViewType.Standard;
         _penWidthMap = new Dictionary<PenList, double>();
         _penMap = new SortedDictionary<PenDefinition, Pen>();

         // Set up the system pens, use scale factor of (1:1)
         //
            foreach (PenList element in Enum.GetValues(typeof(PenList))) {
               // MaxPenList is a count marker, not a pen, so it gets no width entry.
               if (element != PenList.MaxPenList) {
                  _penWidthMap.Add(element, 1.0);
               }
            }
         // Drawing defaults...
         //
         _worldUnitsScale = 1.0;
         _logicalFont = new Font("Arial", 8);
         _textScaleFont = "Arial";
         _textStandardFont = "Arial";
         _isOpaque = false;
         _horizontalDrawingCentre = 0;
         _hasSwapAxis = false;
         // A new context starts with the null pen and null brush, so nothing is visible until a
         // pen or brush is selected.
         _pen = _nullPen;
         _brush = _nullBrush;
         _font = _systemFont;
         _textColor = Colour.Black;
         _textAlign = TextAlignment.Left | TextAlignment.Top;
         _verticalTextAlignment = VerticalTextAlignment.Default;
         _horizontalTextAlignment = HorizontalTextAlignment.Default;
         _logicalOrigin = new Vector2(0, 0);
         _currentPosition = Vector2.Origin;
      }
      #endregion

      #region Properties
      /// <summary>
      /// Gets or sets the graphical context for rendering.
      /// </summary>
      public double WorldUnitsScale {
         get => _worldUnitsScale;
         set => _worldUnitsScale = value;
      }

      /// <summary>
      /// Gets a value indicating the world units scale for image rendering.
      /// </summary>
      public double EffectiveWorldUnitsScale {
         // A world scale within 0.001 of zero falls back to 1, so the effective conversions never
         // divide by zero. The raw scale is still 0 in the other paths.
         get {
            double scale = _worldUnitsScale;

            // If the world scale is too small, reset it.
            // Fall back to a default.
            //
            if (Tolerance.IsNearZero(_worldUnitsScale, 0.001)) {
               scale = 1.0;
            }

            return scale;
         }
      }

      /// <summary>
      /// Gets the width of the output drawing area in pixels.
      /// </summary>
      public double OutputWidth => _rectangle.Width;

      /// <summary>
      /// Gets the height of the output drawing area in pixels.
      /// </summary>
      public double OutputHeight => _rectangle.Height;

      /// <summary>
      /// Gets or sets the brush to be used for filling objects.
      /// </summary>
      /// <value>
      /// The current <see cref="Brush"/>.
      /// </value>
      public Brush CurrentBrush {
         get => _brush;
         set {
            if (_brush != value) {
               _brush = value;
            }
         }
      }

      /// <summary>
      /// Gets or sets the pen to be used to draw the lines.
      /// </summary>
      /// <value>
      /// The current <see cref="Pen"/>.
      /// </value>
      public Pen CurrentPen {
         get => _pen;
         set {
            if (_pen != value) {
               _pen = value;
            }
         }
      }

      /// <summary>
      /// Gets or sets the font to be used for all text output.
      /// </summary>
      /// <value>
      /// The current <see cref="Font"/>.
      /// </value>
      /// <remarks>
      /// If the assigned font is null then this will default to an
      /// instance of the system font.
      /// </remarks>
      public Font CurrentFont {
         get => _font;
         set {
            // If the given stock value is null, then default to use the 'system' font
            if (_font != value) {
               // Assigning null selects the system font instead, so _font is never null after
               // construction.
               _font = value ?? _systemFont;
            }
         }
      }

      /// <summary>
      /// Sets the colour of the text.
      /// </summary>
      /// <value>
      /// The current <see cref="Colour"/> of the text.
      /// </value>
      public Colour TextColour { get => _textColor; set => _textColor = value; }

      /// <summary>
      /// Sets the alignment of the text.
      /// </summary>
      /// <value>
      /// The bitwise combination of <see cref="uint"/> value specifiers, which are
      /// defined in <see cref="TextAlignment"/>.
      /// </value>
      public uint TextAlign { get => _textAlign; set => _textAlign = value; }

      /// <summary>
      /// Gets or sets the text vertical alignment (Only available in the new text drawing methods).
      /// </summary>
      /// <value>
      /// An enumeration of <see cref="VerticalTextAlignment"/> flags to indicate how the text
      /// should be aligned vertically.
      /// </value>
      public VerticalTextAlignment VerticalTextAlignment { get => _verticalTextAlignment; set => _verticalTextAlignment = value; }

      /// <summary>
      /// Gets or sets the text horizontal alignment (Only available in the new text drawing methods).
      /// </summary>
      /// <value>
      /// An enumeration of <see cref="HorizontalTextAlignment"/> flags to indicate how the text
      /// should be aligned horizontally.
      /// </value>
      public HorizontalTextAlignment HorizontalTextAlignment { get => _horizontalTextAlignment; set => _horizontalTextAlignment = value; }

      /// <summary>
      /// Gets or sets the view type, either normal or flipped.
      /// </summary>
      /// <value>
      /// The <see cref="LormeNix.Reporting.FrameImageRenderer.ViewType"/> for this instance.
      /// </value>
      public ViewType ViewType { get => _viewType; set => _viewType = value; }

      /// <summary>
      /// Gets or sets the logical coordinates of the pixel at the center of this instance.
      /// </summary>
      /// <value>
      /// The <see cref="Vector2"/> containing the logical coordinates.
      /// </value>
      public Vector2 LogicalOrigin { get => _logicalOrigin; set => _logicalOrigin = value; }

      /// <summary>
      /// Gets or sets the horizontal drawing center of this instance.
      /// </summary>
      /// <value>
      /// The horizontal drawing center of this instance.
      /// </value>
      public double HorizontalDrawingCentre { get => _horizontalDrawingCentre; set => _horizontalDrawingCentre = value; }

      /// <summary>
      /// Gets or sets a value indicating whether the background of this instance
      /// is opaque for text rendering.
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is opaque; otherwise, <c>false</c>.
      /// </value>
      public bool IsOpaque { get => _isOpaque; set => _isOpaque = value; }

      /// <summary>
      /// Proivdes access to the default background brush.
      /// </summary>
      public Brush DefaultBackgroundBrush {
         get { return _defaultBackgroundBrush; }
      }
      #endregion

      #region Static Methods
      /// <summary>
      /// Returns the pen type as a drawing style for a given DASH array style
      /// </summary>
      /// <param name="dashStyle">The DASH array style containing the values for drawing complex lines.</param>
      /// <param name="lineColour">The line colour.</param>
      /// <returns>The pen type.</returns>
      public static FrameData.PenType DashToLineStyle(double[] dashStyle, Colour lineColour) {

         FrameData.PenType style;
            // The lookup compares the array values, not the references, through DashArrayComparer.
            // An unknown pattern maps to Invisible when the colour's alpha is 0, and to Solid
            // otherwise.
            if (dashStyle == null || !_cosmeticDashToLineStyles.TryGetValue(dashStyle, out style)) {
               style = lineColour.Alpha == 0 ?
                        FrameData.PenType.InvisiblePen :
                        FrameData.PenType.SolidPen;
        }

            return style;
      }
      #endregion

      #region Non Public methods
      /// <summary>
      /// Creates a WPF pen object with a given width with color and a pen-draw style.
      /// </summary>
      /// <param name="thickness">The pen width.</param>
      /// <param name="colour">The pen color.</param>
      /// <param name="style">The pen-draw style such as plot, dash, hidden, chain dash or dot, or long dash.</param>
      /// <returns>A <see cref="Pen"/> instance with these properties.</returns>
      public Pen CreatePen(double thickness, Colour colour, FrameData.PenType style) {
            Pen newPen;

               // Invisible pens get a fully transparent pen of width 1, so they can still be
               // passed where a pen is required.
               if (style == FrameData.PenType.InvisiblePen) {
                  newPen = new Pen(1.0, new Colour(0, 0, 0, 0));
               } else {

                  // A thickness of zero or less becomes 72 / horizontal dpi, giving a hairline of
                  // about one device pixel. Example: 96 dpi gives 0.75.
                  if (thickness <= 0) {
                     thickness = PointsPerInch / _deviceContext.HorizontalPixelsPerInch;
                  }

                  newPen = new Pen(thickness, colour);

                  // For dashed lines, add in the pen pattern
                  //
                  if (_cosmeticLineToDashStyles.TryGetValue(style, out double[] dashStyles)) {
                     newPen.DashStyle = dashStyles;
                  }
               }

         return newPen;
      }

      /// <summary>
      /// Convert from points to logical units.
      /// </summary>
      /// <param name="points">The points.</param>
      /// <returns>The logical units as <see cref="double"/>.</returns>
      public static double ConvertPointsToLogicalUnits(double points) {
         return points * LogicalUnitsPerInch / PointsPerInch;
      }

      /// <summary>
      /// Convert from logical units to points.
      /// </summary>
      /// <param name="points">The logical units.</param>
      /// <returns>The points as <see cref="double"/>.</returns>
      public static double ConvertLogicalUnitsToPoints(double points) {
         return points * PointsPerInch / LogicalUnitsPerInch;
      }

      /// <summary>
      /// Calculates the text polygon.
      /// </summary>
      /// <param name="x">The x.</param>
      /// <param name="y">The y.</param>
      /// <param name="width">The width.</param>
      /// <param name="height">The height.</param>
      /// <param name="angleInRadians">The angle in radians.</param>
      /// <param name="textAlignment">An <see cref="uint"/> indicating the text alignment.</param>
      /// <returns>The <see cref="Vector2"/> Collection of bounding box points.</returns>
      public static Vector2[] CalculateTextPolygon(double x, double y, double width, double height,
                                                 double angleInRadians, uint textAlignment) {
         double textHorizontalShift = 0.0;
         double textVerticalShift = 0.0;
         Vector2 insertionPoint = new Vector2(x, y);

         // Horizontal justification
         //
         if (TextAlignment.IsHorzontalSet(textAlignment, TextAlignment.Center)) {
            // Centre alignment shifts the box left by half the width, and Right by the full width.
            // Left needs no shift.
            textHorizontalShift = -width / 2.0;
         }
         else if (TextAlignment.IsHorzontalSet(textAlignment, TextAlignment.Right)) {
            textHorizontalShift = -width;
         }

         // Vertical justification
         //
         if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Top)) {
            // Top alignment shifts the box by its full height. Middle or BaseLine shifts it by
            // only 10% of the height, an approximation of the baseline rather than a measured
            // value.
            textVerticalShift = height;
         }
         else if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Middle | TextAlignment.BaseLine)) {
            textVerticalShift = height * 0.1;
         }

         // rotate it if needed - origin is now bottom left with a shift (textHorizontalShift, textVerticalShift)
         // shift text location according to a angle
         // rotate
         //
         double sinAngle = Math.Sin(angleInRadians);
         double cosAngle = Math.Cos(angleInRadians);

         // The shift is rotated by the angle before it is applied. Example: at 0 radians with
         // Center, width 40 and Top, height 10, the insertion point moves by (-20, +10).
         Vector2 insertionPointAfterShift = new Vector2(
                                                 insertionPoint.X + (textHorizontalShift * cosAngle + textVerticalShift * sinAngle),
                                                 insertionPoint.Y - (textHorizontalShift * sinAngle - textVerticalShift * cosAngle));

         // Polygon enclosing the text block
         //
         return new Vector2[] {
                           new Vector2( insertionPointAfterShift.X - height * sinAngle, 
                                        insertionPointAfterShift.Y - height * cosAngle ),
                           insertionPointAfterShift,
                           new Vector2( insertionPointAfterShift.X + width * cosAngle, 
                                        insertionPointAfterShift.Y - width * sinAngle ),
                           new Vector2( insertionPointAfterShift.X - height * sinAngle + width * cosAngle, 
                                        insertionPointAfterShift.Y - height * cosAngle - width * sinAngle )
                     }; 
      }

        internal static bool TryGetTextMetrics(Font font, out double capsHeight) {

            // Only measure the size of the text if the font size is positive so
            // that the text is actually legible
            if (Tolerance.IsGreaterThan(
                    font.Height * LogicalUnitsPerInch / PointsPerInch,
                    0,
                    1)) {
                var family = new System.Windows.Media.FontFamily(font.Name);

                var weight = System.Windows.FontWeight.FromOpenTypeWeight((Int32)font.Weight);

                var style = font.IsItalic ?
                         System.Windows.FontStyles.Italic
                         : System.Windows.FontStyles.Normal;

                var typeface = new System.Windows.Media.Typeface(family, style, weight, System.Windows.FontStretches.Normal);

                // Not every typeface resolves to a glyph typeface, for example a missing font. In
                // that case the fallback below is returned.
                if (typeface.TryGetGlyphTypeface(out var glyphTypeface)) {

                    capsHeight = glyphTypeface.CapsHeight;
                    return true;
                }
            }

            // Fallback value
            capsHeight = 0;
            return false;
        }

        /// <summary>
        /// Calculates the text space.
        /// </summary>
        /// <param name="variantLabel">The variant label.</param>
        /// <param name="textSpace">Out parameter: The list of vertices representing the four corners of the text box.</param>
        /// <param name="start">The insertion point.</param>
        /// <param name="textAlignment">An <see cref="uint"/> indicating the alignment of the text.</param>
        /// <param name="angle">The angle to rotate the text (in degrees).</param>
        public void CalculateTextSpace(string variantLabel,
                                     out Vector2Collection textSpace, Vector2 start, uint textAlignment, double angle) {
         // Openings have different texts for different views. Therefore we need to differentiate these  
         // scenarios from other types of text variants - we need direction to move towards the right  
         // location.  
         //
         bool isVerticalAlignment = false;
         double angleInRadians = Angle.DegreesToRadians(angle);
         textSpace = new Vector2Collection();

         // Get the dimensions of the text string measured horizontally.
         //
         Size stringSize = CalculateTextExtent(variantLabel);
         // BaseLine or Middle alignment measures the box downward from the start point. Any other
         // alignment measures it upward, so the start point is a top corner in the first case and
         // a bottom corner in the second.
         if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.BaseLine) ||
             TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Middle)) {
            isVerticalAlignment = true;
         }
         double cosAngle = Math.Cos(angleInRadians);

         double sinAngle = Math.Sin(angleInRadians);

         double worldUnitsScale = EffectiveWorldUnitsScale;

         Vector2 topLeft;
         Vector2 topRight;
         Vector2 bottomRight;
         Vector2 bottomLeft;

         // Horizontal justification
         //
         if (TextAlignment.IsHorzontalSet(textAlignment, TextAlignment.Center)) {
            if (isVerticalAlignment) {
               // Every extent is divided by the world scale, so the measured text size is
               // expressed in world units. A world scale near 0 counts as 1.
               topLeft = new Vector2(start.X - stringSize.Width / 2 * cosAngle / worldUnitsScale, start.Y + stringSize.Width / 2 * sinAngle / worldUnitsScale);
               topRight = new Vector2(start.X + stringSize.Width / 2 * cosAngle / worldUnitsScale, start.Y - stringSize.Width / 2 * sinAngle / worldUnitsScale);
               bottomRight = topRight.Subtract(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               bottomLeft = topLeft.Subtract(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
            } else {
               bottomRight = new Vector2(start.X + stringSize.Width / 2 * cosAngle / worldUnitsScale, start.Y - stringSize.Width / 2 * sinAngle / worldUnitsScale);
               bottomLeft = new Vector2(start.X - stringSize.Width / 2 * cosAngle / worldUnitsScale, start.Y + stringSize.Width / 2 * sinAngle / worldUnitsScale);
               topLeft = bottomLeft.Add(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               topRight = bottomRight.Add(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
            }
         } else if (TextAlignment.IsHorzontalSet(textAlignment, TextAlignment.Right)) {
            if (isVerticalAlignment) {
               topLeft = new Vector2(start.X - stringSize.Width * cosAngle / worldUnitsScale, start.Y + stringSize.Width * sinAngle / worldUnitsScale);
               topRight = start;
               bottomRight = new Vector2(start.X - stringSize.Height * sinAngle / worldUnitsScale, start.Y - stringSize.Height * cosAngle / worldUnitsScale);
               bottomLeft = topLeft.Subtract(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
            } else {
               bottomLeft = new Vector2(start.X - stringSize.Width * cosAngle / worldUnitsScale, start.Y + stringSize.Width * sinAngle / worldUnitsScale);
               topLeft = bottomLeft.Add(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               topRight = new Vector2(start.X + stringSize.Height * sinAngle / worldUnitsScale, start.Y + stringSize.Height * cosAngle / worldUnitsScale);
               bottomRight = start;
            }
         }
         // Support for longest top chord and longest bottom chord bottom justification
         //
         else {
            if (isVerticalAlignment) {
               topLeft = start;
               topRight = new Vector2(start.X + stringSize.Width * cosAngle / worldUnitsScale, start.Y - stringSize.Width * sinAngle / worldUnitsScale);
               bottomRight = topRight.Subtract(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               bottomLeft = start.Subtract(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
            } else {
               topLeft = start.Add(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               bottomRight = new Vector2(start.X + stringSize.Width * cosAngle / worldUnitsScale, start.Y - stringSize.Width * sinAngle / worldUnitsScale);
               topRight = bottomRight.Add(new Vector2(stringSize.Height * sinAngle / worldUnitsScale, stringSize.Height * cosAngle / worldUnitsScale));
               bottomLeft = start;
            }
         }

         // The corners are always returned as top-left, top-right, bottom-right, bottom-left.
         textSpace.Clear();
         textSpace.Add(topLeft);
         textSpace.Add(topRight);
         textSpace.Add(bottomRight);
         textSpace.Add(bottomLeft);
        }
      #endregion

      /// <summary>
      /// gets the z order to use in rendering a graphical item.
      /// </summary>
      /// <param name="zOrder">The indicative z order (0 in case it should not be assigned - plain text, i.e.).</param>
      /// <returns><c>true</c> if item should be assigned z order, <c>false</c> otherwise.</returns>
      public bool TryAssignZOrder(out int zOrder) {
         if (_zOrderSeed > 0) {
            // Each call hands out the next number, so items drawn later get a higher z-order.
            zOrder = _zOrderSeed++;
            return true;
         }

         zOrder = 0;
         return false;
      }

      /// <summary>
      /// Draws an isoceles triangle given its bottom left point, and base and height-metrics.
      /// </summary>
      /// <param name="bottomLeft">The bottom left of the triangle.</param>
      /// <param name="baseSize">The base width of the triangle.</param>
      /// <param name="height">The height of the triangle.</param>
      public void DrawIsosTriangle(Vector2 bottomLeft, double baseSize, double height) {
         // Set the collection of points that represent the isoceles triangle
         //
         Vector2Collection trianglepts = new Vector2Collection(3);
         trianglepts.Add(bottomLeft);
         trianglepts.Add(new  Vector2(bottomLeft.X + baseSize, bottomLeft.Y));
         // The apex sits below the base in world Y, halfway along it.
         trianglepts.Add(new  Vector2(bottomLeft.X + baseSize / 2, bottomLeft.Y - height));

         DrawWorldPolygon(trianglepts);
      }

      /// <summary>
      /// Draws the symbol for a parallel web removal required modification.
      /// </summary>
      /// <param name="rectangle">The repeat rectangle to draw the 'X' inside.</param>
      public void DrawXRect(Rectangle rectangle) {
         // The rectangle is filled first so the crossing lines are drawn on top of the fill.
         DrawWorldFilledRectangle(rectangle, CurrentBrush);
         MoveToWorldPosition(rectangle.Origin);
         DrawWorldLineTo(rectangle.Extreme);

         MoveToWorldPosition(rectangle.ExtremeX, rectangle.Y);
         DrawWorldLineTo(rectangle.X, rectangle.ExtremeY);
      }

      /// <summary>
      /// Draws the symbol for a parallel web removal required modification. 
      /// </summary>
      /// <param name="rectangle">The rectangle to draw the x inside.</param>
      /// <param name="repeatNumber">Number of repeats.</param>
      public void DrawXRect(Rectangle rectangle, int repeatNumber ) {
         Rectangle repeatRect = rectangle;
         // The rectangle is split into equal cells. A repeatNumber of 0 or less draws nothing.
         double width = rectangle.Width / repeatNumber;
         repeatRect.Width = width;

         for (int i = 0; i < repeatNumber; ++i) {
            this.DrawXRect(repeatRect);
            repeatRect.X += width;
         }
      }

      /// <summary>
      /// Get the rendering fonts for the given specifier.
      /// </summary>
      /// <param name="logicalFont">The logical font - standard text, scale text, or any other.</param>
      /// <param name="font">The  font family.</param>
      public void GetFont(out Font logicalFont, FontList font) {
         switch ( font ) {
            case FontList.Standard:
               logicalFont = new Font(_textStandardFont,8);
               logicalFont.Weight = _standardWeight;
               break;
            case FontList.Scale:
               logicalFont = new Font(_textScaleFont,8);
               logicalFont.Weight = _scaleWeight;
               break;

            default:
               // Fonts other than Standard or Scale use Times New Roman at 8 with the default
               // weight.
               logicalFont = new Font("Times New Roman", 8);
               break;
         }
      }

      /// <summary>
      /// Set the rendering font for the given specifier.
      /// </summary>
      /// <param name="fontName">- the name of the rendering font to set.</param>
      /// <param name="font">The font to set the rendering font for.</param>
      public void SetFont(string fontName, FontList font) {
            switch (font) {
                case FontList.Standard:
                    _textStandardFont = fontName;
                    break;
                case FontList.Scale:
                    _textScaleFont = fontName;
                    break;
            }
        }

      /// <summary>
      /// Sets the bold font property.
      /// </summary>
      /// <param name="weight">
      /// -	a double indicating the weight to set the rendering font to.
      /// </param>
      /// <param name="font">The font to set the bold style property for.</param>
      public void SetBoldFont(double weight, FontList font) {
            switch (font) {
                case FontList.Standard:
                    _standardWeight = weight;
                    break;
                case FontList.Scale:
                    _scaleWeight = weight;
                    break;
            }
        }

      /// <summary>
      /// Select an object stock object.
      /// </summary>
      /// <param name="index">
      /// The stock object to select; <see cref="StockObject"/>
      /// for the kind of method available.
      /// </param>
      public void SelectStockObject(StockObject index)
        {
            switch (index) {
                case StockObject.NullPen:
                    this.CurrentPen = _nullPen;
                    break;
                case StockObject.BlackPen:
                    this.CurrentPen = _blackPen;
                    break;
                case StockObject.NullBrush:
                    this.CurrentBrush = _nullBrush;
                    break;
                case StockObject.BlackBrush:
                    this.CurrentBrush = _blackBrush;
                    break;
                case StockObject.GrayBrush:
                    this.CurrentBrush = _grayBrush;
                    break;
                case StockObject.SystemFont:
                    this.CurrentFont = _systemFont;
                    break;
            }
        }

      /// <summary>
      /// Move to a new point.
      /// </summary>
      /// <param name="x">X-Coordinate to move to in logical units.</param>
      /// <param name="y">Y-Coordinate to move to in logical units.</param>
      public void MoveToLogicalPosition(double x, double y) {
         Vector2 start = ConvertToLogicalCoordinateSystem(new Vector2(x, y));
         _currentPosition = start;
      }

      /// <summary>
      /// Move to a new point.
      /// </summary>
      /// <param name="point">The new point to move to.</param>
      public void MoveToLogicalPosition(Vector2 point) {
         Vector2 start = ConvertToLogicalCoordinateSystem(point);
         _currentPosition = start;
      }

      /// <summary>
      /// Draw a line.
      /// </summary>
      /// <param name="start">
      /// The start point to draw the line from.
      /// The points are scaled to pen width
      /// </param>
      /// <param name="end">
      /// The end point to draw the line from.
      /// The points are scaled to pen width
      /// </param>
      public void DrawLogicalLine(Vector2 start, Vector2 end) {
         Vector2 dstart = ConvertLogicalUnitsToDeviceUnits(start);
         Vector2 dend = ConvertLogicalUnitsToDeviceUnits(end);

         _deviceContext.DrawLine(_pen, dstart, dend);
      }

        /// <summary>
        /// Draw a line of specified length and direction in logical units from the start point
        /// in logical units to end at the previous position logical of drawing pen.
        /// </summary>
        /// <param name="start">The start point to draw the line from.</param>
        /// <param name="offset">
        /// The offset direction point in logical units relative to the start logical point.
        /// </param>
        /// <param name="finalPointOffset">
        /// The offset point to move to, logical values relative to the
        /// new offset position and the previous position within the image.
        /// </param>
        public void DrawLogicalLineFromPoint(Vector2 start, Vector2 offset, Vector2 finalPointOffset) {

            // Extract indvidual coordinates.
            //
            double directionXOffset = offset.X;
            double directionYOffset = offset.Y;
            double positionXOffset  = finalPointOffset.X;
            double positionYOffset  = finalPointOffset.Y;

            // Overhead calculations.
            // 
            var logicalStartPoint = ConvertToLogicalCoordinateSystem(start);
            // The Y offsets are flipped to match the Y negation applied to the start point by
            // ConvertToLogicalCoordinateSystem. The subtraction below then turns them back into
            // upward movement in world terms.
            if (_worldUnitsScale != 0) {
                directionYOffset *= -1;
                positionYOffset *= -1;
            }

            // Work-Out the destination coordinates.
            // 
            // No scaling or manipulation of 'X' is being filtered here.

            var dest = new Vector2(logicalStartPoint.X + directionXOffset, logicalStartPoint.Y - directionYOffset);
            // The line runs from start + offset to start + offset + finalPointOffset. It does not
            // begin at the start point itself, and the current position is not updated.
            var newPosition = new Vector2(logicalStartPoint.X + directionXOffset + positionXOffset, logicalStartPoint.Y - directionYOffset - positionYOffset);


            // Apply resolution scaling.
            //
            Vector2 dstart = ConvertLogicalUnitsToDeviceUnits(dest);
            Vector2 dend = ConvertLogicalUnitsToDeviceUnits(newPosition);

            // Draw line.
            //
            this._deviceContext.DrawLine(this._pen, dstart, dend);
        }

        /// <summary>
        /// Draw a line of specified length and offset in logical units from the start point to end at the
        /// current position in logical units.
        /// </summary>
        /// <param name="start">The start point to draw the line from.</param>
        /// <param name="xOffset">The x co-ordinate offset in logical units.</param>
        /// <param name="yOffset">The y co-ordinate offset in logical units.</param>
        public void DrawLogicalPointLine(Vector2 start, double xOffset, double yOffset) {

         double destinationXOffset    = xOffset;
         double destinationYOffset    = yOffset;

         Vector2 logicalStartPoint = ConvertToLogicalCoordinateSystem(start);
         if (_worldUnitsScale != 0) {
            destinationYOffset  *= -1;
         }

         Vector2 destinationPoint = new Vector2(
                                        logicalStartPoint.X + destinationXOffset, 
                                        logicalStartPoint.Y - destinationYOffset);


         // Remember the destination as the current position
         _currentPosition = destinationPoint;

         logicalStartPoint = ConvertLogicalUnitsToDeviceUnits(logicalStartPoint);
         destinationPoint = ConvertLogicalUnitsToDeviceUnits(destinationPoint);

         _deviceContext.DrawLine(_pen, logicalStartPoint, destinationPoint);
        }

      /// <summary>
      /// Draw a line fromn the current point to a given co-ordinate.
      /// </summary>
      /// <param name="x">
      /// X-Coordinate of the point to draw to in logical units.
      /// The point is scaled to the equivalent point in device units.
      /// </param>
      /// <param name="y">
      /// Y-Coordinate of the point to draw to in logical units.
      /// The point is scaled to the equivalent point in device units.
      /// </param>
      public void DrawLogicalLineTo(double x, double y) {
         DrawLogicalLineTo( new Vector2( x, y ) );
      }

      /// <summary>
      /// Draw a line fromn the current point to a given point.
      /// </summary>
      /// <param name="point">The point to draw the line from in logical units...
      /// The point is scaled to the equivalent point in device units.
      /// </param>
      public void DrawLogicalLineTo(Vector2 point) {
         // The current position is already in the logical coordinate system, so only device
         // scaling is applied to it. The target point still needs the axis conversion first.
         Vector2 scaledCurrentPosition = ConvertLogicalUnitsToDeviceUnits(_currentPosition);
         // The target point is converted before it is stored, keeping _currentPosition in the same
         // space that MoveToLogicalPosition uses.
         Vector2 start = ConvertToLogicalCoordinateSystem(point);
         Vector2 scaledStart = ConvertLogicalUnitsToDeviceUnits(start);

         _deviceContext.DrawLine(this._pen, 
                                 scaledCurrentPosition, scaledStart);

         // Remember the new current position
         _currentPosition = start;
      }

      /// <summary>
      /// Draw a polygon.
      /// </summary>
      /// <param name="points">The points that define the polygon that is to be drawn.</param>
      public void DrawLogicalPolygon(Vector2Collection points) {
         Vector2Collection newPoints = ConvertLogicalUnitsToDeviceUnitSpace( points);

         _deviceContext.DrawPolygon(this._pen, this._brush, newPoints);
      }

      /// <summary>
      /// Draw a hatched polygon.
      /// </summary>
      /// <param name="vertices">The polygon points in logical units.</param>
      /// <param name="hatchAngles">An Array of hatch angles to direct the hatching.</param>
      /// <param name="hatchDistance">The distance to apply hatching.</param>
      public void FillHatchedLogicalPolygon(Vector2Collection vertices,
                                            double[] hatchAngles, double hatchDistance) {
         // Sanity checks on various paramters
         if (_pen == null || _pen == _nullPen ||
             vertices.Count <= 2 ||
             hatchAngles.Length == 0) {
            return;
         }

         // Guaranteed that there are at least three vertices.
         // We first calculate the side-lines and the bounding box
         //
         double hatchDistancePen = Math.Max(Math.Abs(hatchDistance), ConvertPointsToLogicalUnits(_pen.Thickness) * 2.0);
         // Collect all the segments of this polygon
         //
         Vector2 currentVertex, nextVertex;
         LineSegment2[] segments = new LineSegment2[vertices.Count];
         int numberOfSegments = vertices.Count - 1;
         // Starting from the last vertex makes the first segment close the polygon, from the last
         // vertex to the first, so segments holds every edge exactly once.
         currentVertex = ConvertToLogicalCoordinateSystem(vertices[numberOfSegments]);

         Rectangle boundingRect = new Rectangle(currentVertex, currentVertex);
         for (int iSegment = 0; iSegment <= numberOfSegments; ++iSegment) {
            nextVertex = ConvertToLogicalCoordinateSystem(vertices[iSegment]);
            boundingRect = boundingRect.Union(nextVertex);

            segments[iSegment] = new LineSegment2(currentVertex, nextVertex);
            currentVertex = nextVertex;
         }

         // Draw each hatch
         //
         foreach (double hatchAngleInDegrees in hatchAngles) {
            var hatchAngleInRadians = Angle.DegreesToRadians(hatchAngleInDegrees);
            Vector2 hatchStep = new Vector2(Math.Cos(hatchAngleInRadians), Math.Sin(hatchAngleInRadians));

            // Extend into both directions from the center direction
            //
            double boundingDiagonal = (boundingRect.Extreme - boundingRect.Origin).Magnitude;
            var centerLine = new LineSegment2(boundingRect.Centre, boundingRect.Centre + hatchStep);

            // Work out the number of steps, considering both forward and backward movement.
            //
            int numberSteps = Math.Max((int)Math.Round(Math.Abs(boundingDiagonal * 0.5) / hatchDistancePen), 1);
            var tangentPoints = new List<double>(4);
            for (int iStep = 0; iStep < numberSteps; ++iStep) {
               for (int negation = -1; negation < 2; negation += 2) {
                  tangentPoints.Clear();
                  LineSegment2 hatchLine;
                  // At step 0 only one pass runs. The +1 pass is skipped so the centre line is not
                  // drawn twice.
                  if (iStep == 0) {
                     if (negation >= 0) {
                        continue;
                     } else {
                        hatchLine = centerLine.CreateParallel(hatchDistancePen * iStep);
                     }
                  } else {
                     hatchLine = centerLine.CreateParallel(hatchDistancePen * negation * iStep);
                  }
                  // Now see which segments intersect
                  //
                  double hatchParameter = 0, segmentParameter = 0;
                  for (int iSegment = 0; iSegment < segments.Length; ++iSegment) {
                     if (hatchLine.Intersection(segments[iSegment], ref hatchParameter, ref segmentParameter)) {
                        // Must be in segment
                        //
                        if (segmentParameter >= 0 &&
                            segmentParameter <= 1) {
                           tangentPoints.Add(hatchParameter);
                        }
                     }
                  }
                  // Sort the ordinates in the parameters along the hatch line, and draw in pairs
                  //
                  if (tangentPoints.Count > 1) {
                     // After sorting along the hatch line, the crossings alternate between
                     // entering and leaving the polygon, so consecutive pairs bound the inside
                     // spans. With an odd count, the last crossing is left unpaired.
                     tangentPoints.Sort();
                     for (int iCoord = 1; iCoord < tangentPoints.Count; iCoord += 2) {
                        var startPoint = hatchLine.GetParameterPoint(tangentPoints[iCoord - 1]);
                        var endPoint = hatchLine.GetParameterPoint(tangentPoints[iCoord]);

                        Vector2 deviceStartPoint = ConvertLogicalUnitsToDeviceUnits(startPoint);
                        Vector2 deviceEndPoint = ConvertLogicalUnitsToDeviceUnits(endPoint);
                        _deviceContext.DrawLine(_pen, deviceStartPoint, deviceEndPoint);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Recalculates the logical orgin using the given bounding points
      /// </summary>
      /// <param name="topLeft">The top left point to use for recalculating the logical orgin</param>
      /// <param name="bottomRight">The bottom right point to use for recalculating the logical orgin</param>
      public void RecalculateLogicalOrgin(Vector2 topLeft, Vector2 bottomRight) {
         // The bounds are scaled to logical units. The X midpoint becomes the horizontal drawing
         // centre, and the Y midpoint becomes the logical origin.
         Vector2 newTopLeft = topLeft * this._worldUnitsScale;
         Vector2 newBottomRight = bottomRight * this._worldUnitsScale;

         this._horizontalDrawingCentre = (newBottomRight.X + newTopLeft.X) / 2;
         this.LogicalOrigin = new Vector2(0, ((newBottomRight.Y + newTopLeft.Y) / 2));
      }

      /// <summary>
      /// Calculates the bounding rectangle for a text value of a given font.
      /// </summary>
      /// <param name="text">Text whose dimensions to calculate.</param>
      /// <returns>A <see cref="Size"/> object with the width and height dimensions.</returns>
      public Size CalculateTextExtent(string text) {

         if(string.IsNullOrEmpty(text)) {
            return new Size(0.0, 0.0);
         }

        
        // The font height is given in points, and WPF expects the em size in device-independent
        // units of 1/96 inch. Example: 12 pt gives 16.
        double textHeight = _font.Height * LogicalUnitsPerInch / PointsPerInch;
         // Sizes near zero return an empty extent instead of building a FormattedText, which needs
         // a positive em size.
         if (Tolerance.IsNearZero(textHeight, 1)) {
            return new Size(0.0, 0.0);
         }

         var family = new System.Windows.Media.FontFamily(_font.Name);

         var weight = System.Windows.FontWeight.FromOpenTypeWeight((Int32)_font.Weight);

         var style = _font.IsItalic ?
                      System.Windows.FontStyles.Italic
                      : System.Windows.FontStyles.Normal;

         var typeface = new System.Windows.Media.Typeface(family, style, weight, System.Windows.FontStretches.Normal);

         var formatted = new System.Windows.Media.FormattedText(text,
                                           System.Globalization.CultureInfo.CurrentCulture,
                                           System.Windows.FlowDirection.LeftToRight,
                                           typeface,
                                           Math.Abs(textHeight),
                                           System.Windows.Media.Brushes.Black,
                                           WpfHelper.PagePixelsPerDip);
         double width;

         if (_maximumTextWidthInDeviceUnits.HasValue) {
            formatted.MaxTextWidth = _maximumTextWidthInDeviceUnits.Value;
            if (this._horizontalTextAlignment == HorizontalTextAlignment.Justify) {
               formatted.TextAlignment = System.Windows.TextAlignment.Justify;
            }

            // With a maximum width, the wrapped Width is used. Without one, trailing spaces count
            // too, so right- or centre-aligned text that ends in a space keeps its place.
            width = formatted.Width;
         } else {

            width = formatted.WidthIncludingTrailingWhitespace;
         }

         // A negative trailing overhang means a glyph extends past the advance width, for example
         // an italic letter. Its size is added so the box covers it.
         var heightCorrection = Math.Abs(Math.Min(0, formatted.OverhangTrailing));

         return new Size(width + heightCorrection, formatted.Height);
      }


      /// <summary>
      /// Draw text.
      /// </summary>
      /// <param name="x">The x  coordinate to draw the text, the bottom-left corner.</param>
      /// <param name="y">The y-coordinate to draw the text, the bottom-left corner.</param>
      /// <param name="offset">The offset from the normal drawing position of the text.</param>
      /// <param name="text">The text to draw.</param>
      public void DrawLogicalText(double x, double y, Vector2 offset, string text) {

         double horizontalOffset  = offset.X;
         double verticalOffset    = offset.Y;

         // Position at the logical coordinates
         //
         Vector2 logicalStartVector = ConvertToLogicalCoordinateSystem(new Vector2(x, y));
         if (_worldUnitsScale != 0) {
            verticalOffset *= -1;
         }
         // Offset is in device units. We will apply it in device coordinates
         //
         logicalStartVector.X += horizontalOffset;
         logicalStartVector.Y += verticalOffset;

         // Scale it to the appropriate device units
         //
         logicalStartVector = ConvertLogicalUnitsToDeviceUnits(logicalStartVector);

         // The font height in points is converted to logical units, 96/72 = 1.333 per point. Text
         // under about 1 logical unit is skipped.
         double textSize = _font.Height * LogicalUnitsPerInch / PointsPerInch;

         // Don't print bogus text
         //
         if (Tolerance.IsNearZero(textSize, 1)) {
            return;
         }

         // Without a maximum width, spaces become no-break spaces, so the text block cannot wrap a
         // single-line label. With a width set, normal spaces are kept so wrapping can happen.
         var textString = _maximumTextWidthInDeviceUnits.HasValue ? text : text.Replace(' ', _nonBreakingSpace);

         var textBlock = new TextBlock(_font, textString);

         // Set up the horizontal text alignment
         //
         if (this._horizontalTextAlignment == HorizontalTextAlignment.Default) {
            // With no explicit alignment, the legacy _textAlign flags are mapped onto the text
            // block. Left is used when neither Center nor Right is set.
            if (TextAlignment.IsHorzontalSet(this._textAlign, TextAlignment.Center)) {
               textBlock.HorizontalAlignment = HorizontalTextAlignment.Center;
            } else if (TextAlignment.IsHorzontalSet(this._textAlign, TextAlignment.Right)) {
               textBlock.HorizontalAlignment = HorizontalTextAlignment.Right;
            } else {
               textBlock.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
         } else {
            textBlock.HorizontalAlignment = this._horizontalTextAlignment;
         }

         // Set up vertical text alignment
         //
         if (this._verticalTextAlignment == VerticalTextAlignment.Default) {
            if (TextAlignment.IsVerticalSet(this._textAlign, TextAlignment.Middle)) {
               textBlock.VerticalAlignment = VerticalTextAlignment.Middle;
            } else if (TextAlignment.IsVerticalSet(this._textAlign, TextAlignment.Top | TextAlignment.BaseLine)) {
               textBlock.VerticalAlignment = VerticalTextAlignment.Top;
            } else {
               textBlock.VerticalAlignment = VerticalTextAlignment.BaseLine;
            }
         } else {
            textBlock.VerticalAlignment = this._verticalTextAlignment;
         }

         if (this._maximumTextWidthInDeviceUnits.HasValue) {
            // The device-unit width is passed through the logical-to-points conversion (times
            // 72/96) before it is given to the text block.
            textBlock.MaxWidth = ConvertLogicalUnitsToPoints(this._maximumTextWidthInDeviceUnits.Value);
         }

         if (_isOpaque) {
            double angle = _font.Angle;
            if (_worldUnitsScale != 0) {
               // The font angle is negated under a world scale, matching the Y flip, so the
               // background polygon rotates the same way as the text.
               angle *= -1;
            }

            // First we create a bounding box for text
            //
            double angleInRads = Angle.DegreesToRadians(angle);
            Size textDimensions = CalculateTextExtent(text);

            // In logical space
            //
            Vector2[] textPolygonPts = CalculateTextPolygon(
                                          x   + horizontalOffset, 
                                          y   + offset.Y, 
                                          textDimensions.Width, 
                                          textDimensions.Height, 
                                          angleInRads, 
                                          _textAlign);

            if (textPolygonPts != null) {
               // Apply an empty pen to this
               //
               Brush backgroundBrush = _brush == _nullBrush ? this._defaultBackgroundBrush : _brush;
               Vector2Collection drawPoints = 
                  this.ConvertLogicalUnitsToDeviceUnitSpace( new Vector2Collection(textPolygonPts) );
               // The background is drawn before the text so that the text paints on top of it.
               _deviceContext.DrawPolygon(_nullPen, 
                                          backgroundBrush,
                                          drawPoints);
            }
         }

         _deviceContext.DrawText(textBlock, _textColor, logicalStartVector);
      }


      /// <summary>
      /// Draws text but does not allow an offset from the given position to manipulate
      /// the horizontal  position where drawing the text, see <see cref="DrawLogicalText(double, double, Vector2, string)"/>.
      /// </summary>
      /// <param name="x">The x-coordinate to draw the text, in logical units.</param>
      /// <param name="y">The y-coordinate to draw the text, in logical units.</param>
      /// <param name="text">The text to draw.</param>
      public void DrawLogicalText(double x, double y, string text) {
         DrawLogicalText(x, y, new Vector2(0, 0), text);
      }

      /// <summary>
      /// Draws circle.
      /// </summary>
      /// <param name="centre">The centre point to draw the circle from</param>
      /// <param name="diameter">The diamter of the circle in logical units.</param>
      public void DrawLogicalCircle(Vector2 centre, double diameter) {
      
         // Account for world unit scaling.
         // 
         var xFirstOffset = diameter * LogicalUnitsPerPoint / 2.0;
         var yFirstOffset = diameter * LogicalUnitsPerPoint / 2.0;
         var xSecondOffset = diameter * LogicalUnitsPerPoint / 2.0;
         var ySecondOffset = diameter * LogicalUnitsPerPoint / 2.0;
         // Because Y is flipped, "topLeft" here lies above the centre once converted to device
         // space.
         if (_worldUnitsScale != 0) {
            yFirstOffset *= -1;
            ySecondOffset *= -1;
         }

         Vector2 logicalCentralVector = ConvertToLogicalCoordinateSystem(centre);
         var topLeft = new Vector2(logicalCentralVector.X + xFirstOffset, logicalCentralVector.Y + yFirstOffset);
         topLeft = ConvertLogicalUnitsToDeviceUnits(topLeft);

         var bottomRight = new Vector2(logicalCentralVector.X - xSecondOffset, logicalCentralVector.Y - ySecondOffset);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         _deviceContext.DrawEllipse(_pen, _brush,
             new Rectangle(topLeft, bottomRight));
      }

        public void DrawLogicalEllipse(Vector2 centre, double xFirstOffset, double yFirstOffset, double xSecondOffset, double ySecondOffset) {

            Vector2 logicalCentralVector = ConvertToLogicalCoordinateSystem(centre);

            double xFirstInLogicalUnits  = xFirstOffset;
            double yFirstInLogicalUnits  = yFirstOffset;
            double xSecondInLogicalUnits = xSecondOffset;
            double ySecondInLogicalUnits = ySecondOffset;
            if (_worldUnitsScale != 0) {
                yFirstInLogicalUnits *= -1;
                ySecondInLogicalUnits *= -1;
            }

            var topLeft = new Vector2(logicalCentralVector.X + xFirstInLogicalUnits, logicalCentralVector.Y + yFirstInLogicalUnits);
            topLeft = ConvertLogicalUnitsToDeviceUnits(topLeft);
            var bottomRight = new Vector2(logicalCentralVector.X - xSecondInLogicalUnits, logicalCentralVector.Y - ySecondInLogicalUnits);
            bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

            var ellipseRectangle = new Rectangle(topLeft, bottomRight);

            _deviceContext.DrawEllipse(_pen, _brush, ellipseRectangle);
        }

      /// <summary>
      /// Draws an ellipse.
      /// </summary>
      /// <param name="xFirstCorner">The first x-coordinate of the bounding rectangle.</param>
      /// <param name="yFirstCorner">The first y-coordinate of the bounding rectangle.</param>
      /// <param name="xSecondCorner">The second x-coordinate of the bounding rectangle.</param>
      /// <param name="ySecondCorner">The second y-coordinate of the bounding rectangle.</param>
      public void DrawLogicalEllipse(double xFirstCorner, double yFirstCorner, double xSecondCorner, double ySecondCorner) {
         Vector2 topLeft     = ConvertToLogicalCoordinateSystem(new Vector2(xFirstCorner, yFirstCorner));
         Vector2 bottomRight = ConvertToLogicalCoordinateSystem(new Vector2(xSecondCorner, ySecondCorner));

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         Rectangle ellipseRectangle = new Rectangle(topLeft, bottomRight);
         _deviceContext.DrawEllipse(this._pen, this._brush, ellipseRectangle);
      }

      /// <summary>
      /// Draws an ellipse given a rectangle reference.
      /// </summary>
      /// <param name="rectangle">Rectangle to bound the ellipse.</param>
      public void DrawLogicalEllipse(Rectangle rectangle) {
         Vector2 topLeft     = ConvertToLogicalCoordinateSystem(rectangle.Origin);
         Vector2 bottomRight = ConvertToLogicalCoordinateSystem(rectangle.Extreme);

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         Rectangle r = new Rectangle(topLeft, bottomRight);
         _deviceContext.DrawEllipse(_pen, _brush, r);
      }

      /// <summary>
      /// Draw a polyline.
      /// </summary>
      /// <param name="points">The points that defines the polyline as <see cref="Vector2Collection"/>.</param>
      public void DrawLogicalPolyline(Vector2Collection points) {
      
         Vector2Collection newPoints = ConvertLogicalUnitsToDeviceUnitSpace( points);
         // Draw the points
         //
         _deviceContext.DrawPolyLine(this._pen, newPoints);
      }

      /// <summary>
      /// Given a set of points, offset each one of them by the given value.
      /// </summary>
      /// <param name="points">The list of points that make up a polyline or closed polygon.</param>
      /// <param name="offset">The x and y components of the offset.</param>
      /// <param name="scaleWorldToLUs">if set to <c>true</c> [scale world to LUs].</param>
      public void OffsetPolygon(Vector2Collection points, Vector2 offset, bool scaleWorldToLUs) {
         // The first point is the base point, so an empty collection throws.
         OffsetPolygon(points, points[0], offset, scaleWorldToLUs);
      }

      /// <summary>
      /// Given a set of points, offset each one of them by the given value.
      /// </summary>
      /// <param name="points">The list of points that make up a polyline or closed polygon.</param>
      /// <param name="basePoint">The base point to use when calculating the offset.</param>
      /// <param name="offset">The x and y components of the offset.</param>
      /// <param name="scaleWorldToLUs">if set to <c>true</c> [scale world to LUs].</param>
      public void OffsetPolygon(Vector2Collection points, Vector2 basePoint, Vector2 offset, bool scaleWorldToLUs) {

         // First scale the base point to the appropriate coordinate system
         //
         Vector2 newBasePoint = basePoint;
         if (scaleWorldToLUs) {
            newBasePoint = this.ConvertWorldUnitsToLogicalUnits(basePoint);
         }

         // Now translate to the appropriate coordinate system
         //
         newBasePoint = this.ConvertToLogicalCoordinateSystem(newBasePoint);

         // Collect the logical points
         //
         Vector2Collection logicalPoints = new Vector2Collection(points.Count);
         bool isWorldScaled = !(this._worldUnitsScale == 0);
         foreach(Vector2 currentPoint in points) {
            // Each point keeps its distance from the base point, shifted by the offset, with Y
            // flipped to match the flip applied to the base point. The translation uses the raw
            // world difference, which is not multiplied by the world scale.
            Vector2 translationPoint = currentPoint - basePoint + offset;
            if (isWorldScaled) {
               translationPoint.Y *= -1;
            }
            logicalPoints.Add(newBasePoint + translationPoint);
         }

         // Compose the new BasePoint
         //
         newBasePoint.X += offset.X;
         if (isWorldScaled) {
            offset.Y *= -1;
         }
         newBasePoint.Y += offset.Y;

         // Now map each of the logical points on to their device units using the
         // new base points and the given offset parameter
         //
         Vector2Collection newLunitPoints = new Vector2Collection(points.Count);
         foreach (Vector2 logicalPoint in logicalPoints) {
            Vector2 deviceUnits = ConvertLogicalUnitsToDeviceUnits(logicalPoint);
            newLunitPoints.Add(deviceUnits);
         }

         // Now draw the polygon from these points since they have not been driven through the
         // ConvertLogicalUnitsToDeviceUnitSpace method
         //
         _deviceContext.DrawPolygon(this._pen, this._brush, newLunitPoints);
      }

      /// <summary>
      /// Given a set of points, offset each one of them by the given value.
      /// </summary>
      /// <param name="points">The list of the points as <see cref="Vector2Collection"/>that make up a polyline or closed 
      /// polygon.</param>
      /// <param name="offset">Value to offset the points by - x and y components as <see cref="Vector2"/>.</param>
      /// <param name="scaleWorldToLUs"><c>true</c> to scale the world units to logical units, else <c>false</c>.</param>
      /// <remarks>The points collection will be altered.</remarks>
      public void RecalculateOffsetPolygon(Vector2Collection points, Vector2 offset, bool scaleWorldToLUs) {

         Vector2Collection logicalPoints = new Vector2Collection(points.Count);

         // First scale and offset the base point in logical coordinates
         //
         Vector2 basePoint = points[0];
         Vector2 newBasePoint = basePoint;
         if (scaleWorldToLUs) {
            newBasePoint = this.ConvertWorldUnitsToLogicalUnits(basePoint);
         }
         newBasePoint = this.ConvertToLogicalCoordinateSystem(newBasePoint);

         bool isWorldScaled = !(this._worldUnitsScale == 0);
         foreach (Vector2 currentPoint in points) {
            Vector2 translationPoint = currentPoint - basePoint + offset;
            if (isWorldScaled) {
               translationPoint.Y *= -1;
            }
            
            // The points are built in logical space relative to the converted base point, then
            // converted back to world space. This method changes the caller's collection in place.
            logicalPoints.Add(translationPoint + newBasePoint);
         }

         // Now scale back the original offset from world to logical coordinates
         //
         if (isWorldScaled) {
            offset.Y *= -1;
         }

         // Now map each of the logical points on to their real world units using the
         // new base points and the given offset parameter.
         // First clear the incoming array.
         //
         points.Clear();
         foreach (Vector2 logicalPoint in logicalPoints) {
            points.Add(this.ConvertToWorldCoordinateSystem(logicalPoint, true));
         }
      }

        /// <summary>
        /// Sets the world space ('real' units like feet, meters, etc.) max text width.
        /// </summary>
        /// <param name="maxWidth">Maximum width horizontally.</param>
        internal void SetWorldMaxTextWidth(double maxWidth)
        {
            // Converts the width from effective world units to logical units, then to device
            // pixels at the horizontal dpi. Example: 10 world units at scale 2 and 192 dpi give 20
            // * 192 / 96 = 40 pixels.
            maxWidth = this.ConvertEffectiveWorldUnitsToLogicalUnits(maxWidth);
            maxWidth = maxWidth * this._deviceContext.HorizontalPixelsPerInch / LogicalUnitsPerInch;

            this._maximumTextWidthInDeviceUnits = maxWidth;
        }

        /// <summary>
        /// Clears the set max text width in world units (real units such as feet, meters, etc.).
        /// </summary>
        internal void ClearWorldMaxTextWidth() {
            _maximumTextWidthInDeviceUnits = null;
        }

        /// <summary>
        /// Draw a polygon.
        /// </summary>
        /// <param name="points">The points that define the polygon or polyline as <see cref="Vector2Collection"/>.</param>
        /// <remarks>It does not create a closed shape.</remarks>
        public void DrawWorldLinePolygon(Vector2Collection points) {

            Vector2Collection newPoints = this.ConvertWorldUnitsToLogicalUnits(points);

            // Set the scaled points to device the correct dimensions for the device
            //
            Vector2Collection converted = this.ConvertLogicalUnitsToDeviceUnitSpace(newPoints);

            // Draw the points
            //
            this._deviceContext.DrawPolygon(this._pen, _nullBrush, converted);
        }

      /// <summary>
      /// Frames a rectangle.
      /// </summary>
      /// <param name="rectangleToFrame">The rectangle to frame in world units.</param>
      /// <param name="brush">The brush to use when filling the rectangle.</param>
      public void FrameRectangle(Rectangle rectangleToFrame, Brush brush) {
         Vector2 topLeft = ConvertWorldUnitsToLogicalUnits(rectangleToFrame.Origin);
         Vector2 bottomRight = ConvertWorldUnitsToLogicalUnits(rectangleToFrame.Extreme);

         topLeft     = ConvertToLogicalCoordinateSystem(topLeft);
         bottomRight = ConvertToLogicalCoordinateSystem(bottomRight);

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         Rectangle frame = new Rectangle(topLeft, bottomRight);
         _deviceContext.DrawRectangle(this._pen, brush, frame);
      }

      /// <summary>
      /// Draws a filled rectangle.
      /// </summary>
      /// <param name="rectangleToFill">The rectangle to fill.</param>
      /// <param name="brush">The brush to use when filling the rectangle.</param>
      public void DrawLogicalFilledRectangle(Rectangle rectangleToFill, Brush brush) {
         Vector2 topLeft     = ConvertToLogicalCoordinateSystem(rectangleToFill.Origin);
         Vector2 bottomRight = ConvertToLogicalCoordinateSystem(rectangleToFill.Extreme);

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         Rectangle filledRect = new Rectangle(topLeft, bottomRight);
         _deviceContext.DrawRectangle(null, brush, filledRect);
      }

      /// <summary>
      /// Draw a rectangle.
      /// </summary>
      /// <param name="left">Extreme left of the rectangle in logical units.</param>
      /// <param name="top">Upper top of the rectangle in logical units.</param>
      /// <param name="right">Extreme right of the rectangle in logical units.</param>
      /// <param name="bottom">Upper bottom of the rectangle in logical units.</param>
      public void DrawLogicRectangle(double left, double top, double right, double bottom) {
         Vector2 topLeft     = ConvertToLogicalCoordinateSystem(new Vector2(left, top));
         Vector2 bottomRight = ConvertToLogicalCoordinateSystem(new Vector2(right, bottom));

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         _deviceContext.DrawRectangle(this._pen, this._brush, new Rectangle(topLeft, bottomRight));
      }

      /// <summary>
      /// Draws a Rectangle.
      /// </summary>
      /// <param name="rectangle">The rectangle to draw.</param>
      public void DrawLogicalRectangle(Rectangle rectangle) {
         Vector2 topLeft     = ConvertToLogicalCoordinateSystem(rectangle.Origin);
         Vector2 bottomRight = ConvertToLogicalCoordinateSystem(rectangle.Extreme);

         topLeft     = ConvertLogicalUnitsToDeviceUnits(topLeft);
         bottomRight = ConvertLogicalUnitsToDeviceUnits(bottomRight);

         _deviceContext.DrawRectangle(this._pen, this._brush, new Rectangle(topLeft, bottomRight));
      }

      /// <summary>
      /// Plays a given metafile with a given rectangle to fit it into.
      /// </summary>
      /// <param name="rectangle">The rectangle in world units.</param>
      /// <param name="fileName">Path and name of the metafile to draw.</param>
      /// <param name="scaleWorldToLUs">
      /// <c>true</c> to scale the rectangle from world units to logical units, else <c>false</c>.
      /// </param>
      public void PlayMeta(Rectangle rectangle, string fileName, bool scaleWorldToLUs) {

         Vector2 topLeft = rectangle.Origin;
         Vector2 bottomRight = rectangle.Extreme;
         if (scaleWorldToLUs) {
            topLeft = ConvertWorldUnitsToLogicalUnits(rectangle.Origin);
            bottomRight = ConvertWorldUnitsToLogicalUnits(rectangle.Extreme);
         }

         // Put in the logical space
         //
         topLeft     = ConvertToLogicalCoordinateSystem(topLeft);
         bottomRight = ConvertToLogicalCoordinateSystem(bottomRight);
      }

      /// <summary>
      /// Adjusts the orientation of Windows brushes..
      /// </summary>
      /// <param name="oldOrientation">
      /// The old orientation in degrees to be used when specifying the direction of patterns.
      /// </param>
      /// <returns>The new oreintation, in degrees.</returns>
      public double AlterOrientation(double oldOrientation) {
         double newOrientation = oldOrientation;
         // Orientations are negated under a world scale because the Y flip mirrors angles.
         if (_worldUnitsScale != 0) {
            newOrientation = oldOrientation * (-1);
         }

         return newOrientation;
      }

      /// <summary>
      /// Select a pen based on the pen preset type.
      /// </summary>
      /// <param name="pen">The preset pen type.</param>
      /// <param name="penColour">The colour to use when rendering the pen.</param>
      public void SelectPen(PenList pen, Colour penColour) {
         this.SelectPen( pen, penColour, FrameData.PenType.SolidPen, null);
      }

      /// <summary>
      /// Select a pen based on the pen preset type and colour, and overriding the pen profile width.
      /// </summary>
      /// <param name="pen">The pen preset type.</param>
      /// <param name="penColour">The colour to use when rendering the pen.</param>
      /// <param name="widthOverride">The optional parameter to specify the width of the pen in points.</param>
      public void SelectPen(PenList pen, Colour penColour, double? widthOverride) {
         this.SelectPen(pen, penColour, FrameData.PenType.SolidPen, widthOverride);
      }

      /// <summary>
      /// Select a pen based on the pen preset type and colour, and overriding the pen profile width.
      /// </summary>
      /// <param name="penItem">The preset pen type.</param>
      /// <param name="penColour">The colour to use when rendering the pen.</param>
      /// <param name="drawStyle">The optional parameter to specify the style of the pen drawing.</param>
      public void SelectPen(PenList penItem, Colour penColour, FrameData.PenType drawStyle) {
         this.SelectPen(penItem, penColour, drawStyle, null);
      }

        /// <summary>
        /// Select a pen based on the pen preset type and colour, and overriding the pen profile width.
        /// </summary>
        /// <param name="penItem">The preset pen type.</param>
        /// <param name="penColour">The colour to use when rendering the pen.</param>
        /// <param name="drawStyle">The optional parameter to specify the style of the pen drawing.</param>
        /// <param name="widthOverride">The optional enumeration to specify the width of the pen.</param>
        public void SelectPen( PenList penItem, Colour penColour, 
                                FrameData.PenType drawStyle, double? widthOverride) {

            double width;

            // First see if this pen is already been created
            //
            PenDefinition penDefinition = new PenDefinition(penColour, penItem, drawStyle, widthOverride, null);
            // Pens are cached by colour, preset, style, width override and dash array, so
            // selecting the same combination again reuses one Pen object.
            if (!this._penMap.TryGetValue(penDefinition, out Pen newPen) ) {

               // see what would be the pen size
               //
               width = widthOverride ?? this.GetPenWidth(penItem);

               // Widths of zero or less fall back to 0.75.
               if (width <= 0) {
                  width = 0.75;
               }
   
               
               newPen = this.CreatePen(width, penColour, drawStyle);
   
               // newPen is used above before this null check, so this check cannot guard the dash
               // assignment.
               if (newPen != null) {
                  this._penMap.Add(penDefinition, newPen);
                  this.CurrentPen = newPen;
               }
            }
            else {
               this.CurrentPen = newPen;
            }
      }

      /// <summary>
      /// Select a pen based on the pen preset type and colour, and overriding the pen profile width and dash style.
      /// </summary>
      /// <param name="penItem">The preset pen type.</param>
      /// <param name="penColour">The colour to use when rendering the pen.</param>
      /// <param name="drawStyle">The style of the pen drawing.</param>
      /// <param name="thickness">The thickness of the pen in points.</param>
      /// <param name="dashStyle">The optional dash style of the pen.</param>
      public void SelectPen(PenList penItem, Colour penColour, 
                             FrameData.PenType drawStyle, double thickness, double[] dashStyle) {
         
         PenDefinition penDefinition = new PenDefinition(penColour, penItem, drawStyle, thickness, dashStyle);

         if (!this._penMap.TryGetValue(penDefinition, out Pen newPen) ) {

            if (thickness <= 0) {
               thickness = 0.75;
            }

            newPen = this.CreatePen(thickness, penColour, drawStyle);

            if (dashStyle != null) {

               // A custom dash array replaces any preset dash pattern that CreatePen assigned for
               // the style.
               newPen.DashStyle = dashStyle;
            }

            if (newPen != null) {
               this._penMap.Add(penDefinition, newPen);
               this.CurrentPen = newPen;
            }
         }
         else {
            this.CurrentPen = newPen;
         }
      }

      /// <summary>
      /// Set the current layer for a plot instance.
      /// </summary>
      /// <param name="layer">The layer type to set the current layer to, <see cref="LayerType"/>
      /// for available layer types.</param>
      /// <returns>The old layer type, <see cref="LayerType"/>.</returns>
      public LayerType SetCurrentLayer(LayerType layer) {
         // Not required..
         //
         return LayerType.Default;
      }

      /// <summary>
      /// Get a pen width.
      /// </summary>
      /// <param name="pen">The pen identifier.</param>
      /// <returns>A double indicating the pen width.</returns>
      /// <remarks>
      /// The pen width is given in points.
      /// </remarks>
      public double GetPenWidth(PenList pen) {
         double width;
         if (this._penWidthMap.TryGetValue(pen, out width)) {
            // Widths are stored in logical units and returned in points. The constructor's default
            // of 1.0 logical unit comes back as 0.75 pt.
            width = ConvertLogicalUnitsToPoints(width); 
         } else {
            // An unknown preset returns 0, which SelectPen then replaces with its 0.75 default.
            width = 0.0;
         }

         return width;
      }

      /// <summary>
      /// Set a pen width.
      /// </summary>
      /// <param name="width">Width of the pen in points.</param>
      /// <param name="pen">The <see cref="PenList"/> to set the width of.</param>
      public void SetPenWidth(double width, PenList pen) {
         // This overwrites or adds an entry for the preset. It does not change pens already in the
         // cache that were built from the old width.
         this._penWidthMap[pen] = ConvertPointsToLogicalUnits(width);
      }

      /// <summary>
      /// Moves a given starting point to a new point that is a given distance away and at a given angle.
      /// Intended to allow rendering of text to work out an insertion point.
      /// </summary>
      /// <param name="start">Starting out in logical units.</param>
      /// <param name="textAlignment">Current text alignment direction.</param>
      /// <param name="angle">The angle of shift in degrees, assuming text will be rendered at an angle
      /// between 270 and 360.</param>
      /// <param name="distance">Distance to shift to in logical units.</param>
      /// <param name="isAway">
      /// Indicates weather to move away (assume that move towards is false.
      /// </param>
      public void ShiftPoint(ref Vector2 start,
                             uint textAlignment, double angle, double distance, bool isAway) {
         // Openings have different texts for different views. Therefore we need to differentiate these
         // scenarios from other types of text variants - we need direction to move towards the right location.
         //
         bool isVerticalAlignment = false;
         double angleInRadians = Angle.DegreesToRadians(angle);
         if (TextAlignment.IsVerticalSet(textAlignment, TextAlignment.BaseLine) ||
             TextAlignment.IsVerticalSet(textAlignment, TextAlignment.Middle)) {
            isVerticalAlignment = true;
         }
         Vector2 startPoint;
         double scaleSense = 1;
         if (!isAway) {
            scaleSense = -1;
         }

         // BaseLine or Middle alignment moves the point against the perpendicular (sin, cos)
         // direction, and other alignments move it along it. isAway reverses both.
         if (isVerticalAlignment) {
            startPoint = start.Subtract(new Vector2(distance * Math.Sin(angleInRadians) * scaleSense,
                                                    distance * Math.Cos(angleInRadians) * scaleSense));
         } else {
            startPoint = start.Add(new Vector2(distance * Math.Sin(angleInRadians) * scaleSense,
                                               distance * Math.Cos(angleInRadians) * scaleSense));
         }
         start = startPoint;
      }

      /// <summary>
      /// Move to a new point.
      /// </summary>
      /// <param name="x">The x coordinate to move to in world units.</param>
      /// <param name="y">The y coordinate to move to in world units.</param>
      public void MoveToWorldPosition(double x, double y) {
         Vector2 logicalStartPoint = ConvertWorldUnitsToLogicalUnits(new Vector2(x, y));
         MoveToLogicalPosition( logicalStartPoint.X, logicalStartPoint.Y );
      }

      /// <summary>
      /// Move to a new point.
      /// </summary>
      /// <param name="point">The new point to move to in world units.</param>
      public void MoveToWorldPosition(Vector2 point) {
         MoveToLogicalPosition( ConvertWorldUnitsToLogicalUnits(point));
      }

      /// <summary>
      /// Draw a line of specified length and direction in world units from the start point
      /// in logical units to end at the previous position logical of drawing pen.
      /// </summary>
      /// <param name="start">The start point to draw the line from.</param>
      /// <param name="offset">
      /// The offset direction point in logical units relative to the start logical point.
      /// </param>
      /// <param name="finalPointOffset">
      /// The offset point to move to, logical values relative to the
      /// new offset position and the previous position within the image.
      /// </param>
      public void DrawWorldLineFromPoint(Vector2 start, Vector2 offset, Vector2 finalPointOffset) {

         Vector2 logicalStartVector = this.ConvertWorldUnitsToLogicalUnits(start);

         this.DrawLogicalLineFromPoint(logicalStartVector, offset, finalPointOffset);
      }

      /// <summary>
      /// Draws a line with the given logical offsets from the given start point.
      /// </summary>
      /// <param name="start">The start point to draw the line from in world units.</param>
      /// <param name="xOffset">The x co-ordinate offset in world units.</param>
      /// <param name="yOffset">The y co-ordinate offset in world units.</param>
      public void DrawWorldPointLine(Vector2 start, double xOffset, double yOffset) {

         // Convert the start point to logical units
         //
         Vector2 logicalStartVector = this.ConvertWorldUnitsToLogicalUnits(start);

         this.DrawLogicalPointLine(logicalStartVector, xOffset, yOffset);
      }

      /// <summary>
      /// Draws a line from the current point to the given point in world units.
      /// </summary>
      /// <param name="x">The x-coordinate of the point to draw the line to in world units.</param>
      /// <param name="y">The y-coordinate of the point to draw the line to in world units.</param>
      public void DrawWorldLineTo(double x, double y) {
         Vector2 logicalStartVector = this.ConvertWorldUnitsToLogicalUnits(new Vector2(x, y));
         this.DrawLogicalLineTo( logicalStartVector.X, logicalStartVector.Y );
      }

      /// <summary>
      /// Draws a line from the current point to the given point in world units.
      /// </summary>
      /// <param name="point">The point to draw the line to in world units.</param>
      public void DrawWorldLineTo(Vector2 point) {
         this.DrawLogicalLineTo(this.ConvertWorldUnitsToLogicalUnits(point));
      }

      /// <summary>
      /// Draws a polygon from an array of points in world units.
      /// </summary>
      /// <param name="points">The points that describe the polygon as <see cref="Vector2Collection"/>in world units.</param>
      public void DrawWorldPolygon(Vector2Collection points) {
         this.DrawLogicalPolygon(this.ConvertWorldUnitsToLogicalUnits(points));
      }

      /// <summary>
      /// Draws a hatched polygon.
      /// </summary>
      /// <param name="vertices">The polygon points in world units.</param>
      /// <param name="hatchAngles">An Array of hatch angles to direct the hatching.</param>
      /// <param name="hatchDistance">The distance to apply hatching.</param>
      public void FillHatchedWorldPolygon(Vector2Collection vertices,
                                          double[] hatchAngles, double hatchDistance) {
         this.FillHatchedLogicalPolygon(
                  ConvertWorldUnitsToLogicalUnits(vertices),
                  hatchAngles,
                  ConvertEffectiveWorldUnitsToLogicalUnits(hatchDistance));
      }


      /// <summary>
      /// Draw text.
      /// </summary>
      /// <param name="x">The x-coordinate to draw the text, in world units.</param>
      /// <param name="y">The y-coordinate to draw the text, in world units.</param>
      /// <param name="offset">The offset of drawing point from the normal position of the text in world units.</param>
      /// <param name="text">The text to draw as <see cref="string"/>.</param>
      public void DrawWorldText(double x, double y, Vector2 offset, string text) {
         Vector2 logicalStartVector = this.ConvertWorldUnitsToLogicalUnits(new Vector2(x, y));
         this.DrawLogicalText( logicalStartVector.X, logicalStartVector.Y, offset, text);
      }

      /// <summary>
      /// Draws text but does not allow an offset from the given position to manipulate 
      /// the horizontal  position where drawing the text, see <see cref="DrawWorldText(double, double, Vector2, string)"/>.
      /// </summary>
      /// <param name="x">The x-coordinate to draw the text, in world units.</param>
      /// <param name="y">The y-coordinate to draw the text, in world units.</param>
      /// <param name="text">The text to draw.</param>
      public void DrawWorldText(double x, double y, string text) {
         Vector2 logicalStartVector = this.ConvertWorldUnitsToLogicalUnits(new Vector2(x, y));
         this.DrawLogicalText( logicalStartVector.X, logicalStartVector.Y, text);
      }

      /// <summary>
      /// Draws circle.
      /// </summary>
      /// <param name="centre">The centre point to draw the circle from in world units.</param>
      /// <param name="diameter">The diamter of the circle in world units.</param>
      public void DrawWorldCircle(Vector2 centre, double diameter ) {
         Vector2 logicalCentralVector = this.ConvertWorldUnitsToLogicalUnits( centre);
         this.DrawLogicalCircle(logicalCentralVector, diameter );
      }

        public void DrawWorldEllipse(Vector2 centre, double xFirstOffset, double yFirstOffset, double xSecondOffset, double ySecondOffset) {

            Vector2 logicalCentralVector = ConvertWorldUnitsToLogicalUnits(centre);

            DrawLogicalEllipse(logicalCentralVector, xFirstOffset, yFirstOffset, xSecondOffset, ySecondOffset);
        }

      /// <summary>
      /// Draws an ellipse.
      /// </summary>
      /// <param name="xFirstCorner">The first x-coordinate of the bounding rectangle in world units.</param>
      /// <param name="yFirstCorner">The first y-coordinate of the bounding rectangle in world units.</param>
      /// <param name="xSecondCorner">The second x-coordinate of the bounding rectangle in world units.</param>
      /// <param name="ySecondCorner">The second y-coordinate of the bounding rectangle in world units.</param>
      public void DrawWorldEllipse(double xFirstCorner, double yFirstCorner, double xSecondCorner, double ySecondCorner) {
         Vector2 logicalFirstCornerVector     = this.ConvertWorldUnitsToLogicalUnits(new Vector2(xFirstCorner, yFirstCorner));
         Vector2 logicalSecondCornerVector = this.ConvertWorldUnitsToLogicalUnits(new Vector2(xSecondCorner, ySecondCorner));

         this.DrawLogicalEllipse(logicalFirstCornerVector.X, logicalFirstCornerVector.Y, 
                                    logicalSecondCornerVector.X, logicalSecondCornerVector.Y);
      }

      /// <summary>
      /// Draws an ellipse given a rectangle reference.
      /// </summary>
      /// <param name="rectangle">Rectangle in world units to bound the ellipse.</param>
      public void DrawWorldEllipse(Rectangle rectangle) {
         // Convert the incoming to logical first
         //
         Vector2 logicalTopLeft     = this.ConvertWorldUnitsToLogicalUnits(rectangle.Origin);
         Vector2 logicalBottomRight = this.ConvertWorldUnitsToLogicalUnits(rectangle.Extreme);

         this.DrawLogicalEllipse(new Rectangle(logicalTopLeft, logicalBottomRight));
      }

      /// <summary>
      /// Draws a polyline.
      /// </summary>
      /// <param name="points">The points as <see cref="Vector2Collection"/>in world units that define the polyline.</param>
      public void DrawWorldPolyline(Vector2Collection points) {
         // First convert to the logical space
         Vector2Collection logicalPoints = this.ConvertWorldUnitsToLogicalUnits(points);
         this.DrawLogicalPolyline(logicalPoints);
      }

      /// <summary>
      /// Given a set of points, offset each one of them by the given value.
      /// </summary>
      /// <param name="points">The list of points that make up a polyline or closed polygon.</param>
      /// <param name="offset">value to offset the points by - x and y components as <see cref="Vector2"/>.</param>
      public void OffsetPolygonInWorldUnits(Vector2Collection points, Vector2 offset) {

         // The offset is given in world units also, but every other parameters are in
         // the logical space
         //
         OffsetPolygon(points, offset, true);
      }

      /// <summary>
      /// Fills a rectangle: All measurements are in world units.
      /// </summary>
      /// <param name="rectangle">The rectangle to draw in world units.</param>
      /// <param name="brush">The brush to use to paint the rectangle area.</param>
      public void DrawWorldFilledRectangle(Rectangle rectangle, Brush brush) {
         Vector2 logicalOrigin  = this.ConvertWorldUnitsToLogicalUnits(rectangle.Origin);
         Vector2 logicalExtreme = this.ConvertWorldUnitsToLogicalUnits(rectangle.Extreme);

         this.DrawLogicalFilledRectangle(new Rectangle(logicalOrigin, logicalExtreme), brush);
      }

      /// <summary>
      /// Draws a rectangle: All measurements are in world units.
      /// </summary>
      /// <param name="left">Extreme left of the rectangle in world units.</param>
      /// <param name="top">Upper top of the rectangle in world units.</param>
      /// <param name="right">Extreme right of the rectangle in world units.</param>
      /// <param name="bottom">Upper bottom of the rectangle in world units.</param>
      public void DrawWorldRectangle(double left, double top, double right, double bottom) {
         Vector2 logicalTopLeft     = this.ConvertWorldUnitsToLogicalUnits(new Vector2(left, top));
         Vector2 logicalBottomRight = this.ConvertWorldUnitsToLogicalUnits(new Vector2(right, bottom));

         this.DrawLogicRectangle(logicalTopLeft.X, logicalTopLeft.Y, logicalBottomRight.X, logicalBottomRight.Y);
      }

      /// <summary>
      /// Draws a rectangle.
      /// </summary>
      /// <param name="rectangle">The rectangle to draw in world units.</param>
      public void DrawWorldRectangle(Rectangle rectangle) {
         Vector2 logicalOrigin  = this.ConvertWorldUnitsToLogicalUnits(rectangle.Origin);
         Vector2 logicalExtreme = this.ConvertWorldUnitsToLogicalUnits(rectangle.Extreme);

         this.DrawLogicalRectangle(new Rectangle(logicalOrigin, logicalExtreme));
      }
      /// <summary>
      /// Translates window space to logical space.
      /// </summary>
      /// <param name="value">The value to translate.</param>
      /// <returns><see cref="Vector2"/></returns>
      public Vector2 TranslateWindowSpaceToLogicalSpace(Vector2 value) {
         // This point is relative to the origin of the drawing. The origin 
         // of the drawing is at the 'cartesian' location (0,0,0)
         //
         return new Vector2(value.X - (_rectangle.Width * 0.5) + _logicalOrigin.X,
                            -value.Y + (_rectangle.Height * 0.5) + _logicalOrigin.Y);
      }


      /// <summary>
      /// Translates from world space to logical space.
      /// </summary>
      /// <param name="point">The world space value to translate see <see cref="Vector2"/>.</param>
      /// <returns>The logical coordinates as <see cref="Vector2"/>.</returns>
      public Vector2 TranslateWorldSpaceToLogicalSpace(Vector2 point) {
         return this.ConvertWorldUnitsToLogicalUnits(point);
      }

      /// <summary>
      /// Converts the valueInWorldUnits to points.
      /// </summary>
      /// <param name="valueInWorldUnits">The value in world units.</param>
      /// <returns>A <see cref="double"/> containing the equivalent points.</returns>
      public double ConvertWorldUnitsToPoints(double valueInWorldUnits) {
         // World units are multiplied by the effective scale into logical units, then by 72/96
         // into points.
         return valueInWorldUnits * this.EffectiveWorldUnitsScale / LogicalUnitsPerInch * PointsPerInch;
      }

      /// <summary>
      /// Converts the logical units to world units.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns>A <see cref="double"/> containing the equivalent world units.</returns>
      public double ConvertLogicalUnitsToEffectiveWorldUnits(double value) {
         return value / this.EffectiveWorldUnitsScale;
      }

      /// <summary>
      /// Converts the points to world units.
      /// </summary>
      /// <param name="valueInPoints">The value in points.</param>
      /// <returns>A <see cref="double"/> containing the equivalent world units.</returns>
      public double ConvertPointsToWorldUnits(double valueInPoints) {
         // This is the inverse of ConvertWorldUnitsToPoints. Example: 72 pt at scale 2 gives 96 /
         // 2 = 48 world units.
         return valueInPoints / PointsPerInch * LogicalUnitsPerInch / this.EffectiveWorldUnitsScale;
      }

      /// <summary>
      /// Converts effective world units into logical units.
      /// </summary>
      /// <param name="value">The value.</param>
      /// <returns>A <see cref="double"/> containing the equivalent logical units.</returns>
      public double ConvertEffectiveWorldUnitsToLogicalUnits(double value) {
         return value * this.EffectiveWorldUnitsScale;
      }


      /// <summary>
      /// Converts the points to world units.
      /// </summary>
      /// <param name="vectorInPoints">Units, in points, to convert to world units.</param>
      /// <returns><see cref="Vector2"/> representing the original point in world units.</returns>
      public Vector2 ConvertPointsToWorldUnits(Vector2 vectorInPoints) {
         return vectorInPoints / PointsPerInch * LogicalUnitsPerInch / this.EffectiveWorldUnitsScale;
      }

      /// <summary>
      /// Renders a *.WMF, *.EMF or a *.SVG file into the drawing work-space.
      /// </summary>
      /// <param name="outputRectangle">The rectangle to intersect drawing with, in world units.</param>
      /// <param name="fileName">The file to render.</param>
      public void PlayMeta(Rectangle outputRectangle, string fileName) {
         PlayMeta(outputRectangle, fileName, true);
      }

      #region Private Methods

      /// <summary>
      /// Converts logical units into device units.
      /// </summary>
      /// <param name="value">The point in logical units.</param>
      /// <returns><see cref="Vector2"/> containing the equivalent device units.</returns>
      private Vector2 ConvertLogicalUnitsToDeviceUnits(Vector2 value) {
         // Logical to device: shift by the logical origin, move (0,0) to the centre of the output
         // rectangle, then scale by device pixels per 96 logical units. The Y scale is negative,
         // so logical Y up becomes device Y down. Example: at 192 dpi with a 200-wide rectangle
         // and a zero origin, logical X = 10 gives (10 + 100) * 2 = 220 device pixels.
         return new Vector2((value.X - _logicalOrigin.X + (_rectangle.Width * 0.5)) * _logicalUnitsToDeviceUnitsScale.X,
                            (value.Y - _logicalOrigin.Y - (_rectangle.Height * 0.5)) * _logicalUnitsToDeviceUnitsScale.Y
                           );
      }

      /// <summary>
      /// Converts the world point into logical.
      /// </summary>
      /// <param name="point">The point to convert in world units as <see cref="Vector2"/>.</param>
      /// <returns>The equivalent <see cref="Vector2"/> in logical units.</returns>
      private Vector2 ConvertWorldUnitsToLogicalUnits(Vector2 point) {
         Vector2 p = point;
         if (this._worldUnitsScale != 0) {
            // World to logical: scale both axes, then shift X so the horizontal drawing centre
            // lands at 0. Example: scale 2, centre 10, world X 20 gives 20 * 2 - 10 = 30. With a
            // scale of 0 the point passes through unchanged.
            p.X *= this._worldUnitsScale;
            p.Y *= this._worldUnitsScale;

            // Offset the point to the drawing centre, so (0, 0) is at the centre of its
            // bounding box.
            //
            p.X -= _horizontalDrawingCentre;
         }

         return p;
      }


      /// <summary>
      /// Converts an array of world points into logical points - converts all the points in 
      /// the array.
      /// </summary>
      /// <param name="points">The array of points in world units as <see cref="Vector2Collection"/>.</param>
      /// <returns>The logical converted collection of points see <see cref="Vector2Collection"/>.</returns>
      private Vector2Collection ConvertWorldUnitsToLogicalUnits(Vector2Collection points) {

         Vector2Collection logicalPoints = new Vector2Collection();
         foreach (Vector2 point in points) {
            Vector2 newPoint = this.ConvertWorldUnitsToLogicalUnits(point);
            logicalPoints.Add(newPoint);
         }

         return logicalPoints;
      }

      /// <summary>
      /// Converts logical points into device points.
      /// </summary>
      /// <param name="points">A collection of 2 dimensional points, <see cref="Vector2Collection"/>,
      /// that have logical point definitions.</param>
      /// <returns>A <see cref="Vector2Collection"/> whose device space equivalents are defined.</returns>
      private Vector2Collection ConvertLogicalUnitsToDeviceUnitSpace(Vector2Collection points) {

         Vector2Collection newPoints = new Vector2Collection(points.Count);

         foreach (Vector2 p in points) {

            // Swap axis if required
            //
            Vector2 swappedPoint = this.ConvertToLogicalCoordinateSystem(p);

            // Convert from Lunits to device units to match the drawing surfaces
            //
            Vector2 deviceUnits = ConvertLogicalUnitsToDeviceUnits(swappedPoint);

            // Add this value and keep converting the rest
            //
            newPoints.Add(deviceUnits);
         }
         return newPoints;
      }

      /// <summary>
      /// Converts device unit points into logical points.  
      /// </summary>
      /// <param name="point">'Point' to convert as <see cref="Vector2"/>.</param>
      /// <returns>The converted point into the appropriate coordinate system;
      /// which may include negation of the Y component of the vector, see <see cref="WorldUnitsScale"/>,
      /// and inversion of the X and Y components if axis have been swapped, see <see cref="_hasSwapAxis"/>.
      /// </returns>
      private Vector2 ConvertToLogicalCoordinateSystem(Vector2 point) {

         // Apply the complex rule; first basic mapping of negated Y value if necessary
         //
         Vector2 p = point;

         // Work in logical space like in the first coordinate quanrant !!!
         // Reversal of direction needed for world units
         //
         if (this._worldUnitsScale != 0) {
            // When a world scale is set (non-zero), Y is flipped. Every world-scaled path relies
            // on this same test, so the drawing methods repeat "_worldUnitsScale != 0" to flip
            // their own offsets the same way.
            p.Y *= -1;
         }

         // Now consider the case where X and Y roles are swapped (just remember that Cartesian system
         // is right handed, so yes, -X = Y, and Y = X.
         //
         if (this._hasSwapAxis) {
            // Swapping axes rotates the point by 90 degrees: (x, y) becomes (-y, x).
            // ConvertToWorldCoordinateSystem applies the same formula, not its inverse.
            p = new Vector2(-p.Y, p.X);
         }

         return p;
      }

      /// <summary>
      /// Converts an optionally world-scaled 2-dimensional logical point back into an (unscaled)
      /// 2-dimensional world point.
      /// </summary>
      /// <param name="point">Logical value - including value - to depict the world point from,
      /// i.e. final results of reverse swap etc.</param>
      /// <param name="scaleToWorldUnits">
      /// <c>true</c> indicates logical units need be scaled to world units, <c>false</c> otherwise.
      /// </param>
      /// <returns>The converted point into the appropriate coordinate system; which may include values
      /// translated back to world scale, and the scaled inversion of Y points if they were negated, as indicated
      /// in <paramref name="scaleToWorldUnits"/>.</returns>
      private Vector2 ConvertToWorldCoordinateSystem(Vector2 point, bool scaleToWorldUnits) {

         // Consider the case where X and Y roles are swapped (just remember that Cartesian system
         // is right handed, so yes, -X = Y, and Y = X.
         //
         Vector2 p = point;
         if (this._hasSwapAxis) {
            // This applies the same (-y, x) mapping as the logical conversion. Applying it twice
            // gives (-x, -y), so a round trip with the axes swapped does not return the original
            // point.
            p = new Vector2(-p.Y, p.X);
         }

         if (this._worldUnitsScale != 0) {
            p.Y *= -1;
         }

         /* Now scale back down to "real" values.
          * Values may be scaled back down, add bounding-box value back up if needed or desired.
          */
         if (scaleToWorldUnits 
                  &&
             this._worldUnitsScale != 0) {
             
            // This step undoes ConvertWorldUnitsToLogicalUnits in reverse order: add back the
            // drawing centre, then divide by the scale. Example: scale 2, centre 10, logical X 30
            // gives (30 + 10) / 2 = 20.
            p.X += _horizontalDrawingCentre;

            p.X /= _worldUnitsScale;
            p.Y /= _worldUnitsScale;
         }

         return p;
      }

      #endregion

   }
}
