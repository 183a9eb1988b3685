using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Linq;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Represents a point within a dimension drawing object
    /// </summary>
    internal class DimPoint : ICloneable, ILoggable
    {
        /// <summary>
        /// Which side of a dimension point its mid-text is shown on (values of <see cref="ToggleMidText"/>).
        /// </summary>
        internal static class DimMidText
        {
            public const int None = 0;
            public const int Left = 4;
            public const int Right = 5;
        }

        #region Private Fields

        /// <summary>
        /// The last tick drawn's size
        /// </summary>
        private static double _lastMarkerSize;

        /// <summary>
        /// The last tick drawn's centre
        /// </summary>
        private static Vector2 _lastMarkerCentre;

        /// <summary>
        /// The last tick drawn's style
        /// </summary>
        private static MarkerStyle _lastMarkerStyle;

        /// <summary>
        /// The last tick drawn's angle
        /// </summary>
        private static double _lastTickAngle;

        /// <summary>
        /// The last tick drawn's centre
        /// </summary>
        private static Vector2 _lastTickCentre;

        /// <summary>
        /// The last tick drawn's side
        /// </summary>
        private static SideInfo _lastTickSide;

        /// <summary>
        /// The last leader point's origin.
        /// </summary>
        private static Vector2 _lastLeaderOrigin;

        /// <summary>
        /// The last leader point's position.
        /// </summary>
        private static Vector2 _lastLeaderPosition;

        /// <summary>
        /// Contains the points associated with drawing the Dimension Point. This will mostly contain points related to the tick mark
        /// and the text if there is any.
        /// </summary>
        private readonly Vector2[] _points = new Vector2[8];

        /// <summary>
        /// Represents the various coordinate extremes of the dimension point.
        /// </summary>
        private readonly Extremes[] _extremityCache = new Extremes[8];

        /// <summary>
        /// The text's original offset.
        /// </summary>
        private double _originalTextOffset = double.NaN;

        /// <summary>
        /// The offset of the dimension orientation from the left baseline
        /// </summary>
        private Vector2 _orientationOffsetLU;

        /// <summary>
        /// The Dimension's world position
        /// </summary>
        private Vector2 _position;

        /// <summary>
        /// The world vertex coordinates that this dimension refers to
        /// </summary>
        private Vector2 _origin;

        /// <summary>
        /// The dimension point match that this instance refers to
        /// </summary>
        private readonly DimensionPointOptions _pointStyle;

        /// <summary>
        /// Drawing Reference ID for this point relative to the DimensionPointOptions options.
        /// </summary>
        private int _refId;

        /// <summary>
        /// The dimension output position (could be the same as Position unless this is a mid point and MidTB is true)
        /// </summary>
        private Vector2 _originalPosition;

        /// <summary>
        /// The anti collision offset in WU.
        /// </summary>
        private Vector2 _antiCollisionOffsetInWU;

        /// <summary>
        /// The text to be displayed
        /// </summary>
        private string _text;

        /// <summary>
        /// Internal property - used to determine the type text allignment we use when we draw the dimension ie: 0-centre the value, parallel, in-line with the dimension,
        /// 1-horizontal text
        /// </summary>
        private TextOrientation _textOrientation;

        /// <summary>
        /// Which direction text will be displayed related to a point, ie: 0-Text will be inline above the associated dimension
        /// 1-Text will be inline below the associated dimension
        /// </summary>
        private TextPosition _textLocation;

        /// <summary>
        /// Specifies the font the for the text.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Specifies the font that represents the dimension in logical terms.
        /// </summary>
        private Font _logicalFont;

        /// <summary>
        /// Internal property - specifies how the tick will look when it gets drawn ie: 0-Does not divide the dimension, 1-Divides the dimension into two parts, 2-Divides the dimension
        /// into three parts
        /// </summary>
        private TickStyle _tickStyle;

        /// <summary>
        /// The angle that the point makes related to the origin in the world
        /// </summary>
        private double _angle;

        /// <summary>
        /// The angle that the point makes related to the origin in the world in radians.
        /// </summary>
        private double _radiansAngle;

        /// <summary>
        /// Gets the angle in degrees that the point makes related to the origin on the target surface.
        /// </summary>
        private double _fontOrientation;

        /// <summary>
        /// Optional text alignment if the caller deems this necessary - default set according to OutputFormat.
        /// </summary>
        private uint _textAlignment;

        /// <summary>
        /// Will this dimensional point have style for TB, LR, Mid or default for it's point.
        /// </summary>
        private DistanceLocation _textAlignmentLocation;

        /// <summary>
        /// Determines length of the first tick mark related to this dimension.
        /// </summary>
        private double _topTickLength;

        /// <summary>
        /// Determines length of the second tick mark related to this dimension.
        /// </summary>
        private double _bottomTickLength;

        /// <summary>
        /// The headroom between the text of a dimension and the tick mark.
        /// </summary>
        private double _textOffset;

        /// <summary>
        /// Is there a dimension tick?
        /// </summary>
        private bool _hasTickSpot;

        /// <summary>
        /// Is there Dimension Point Centre Text?
        /// </summary>
        private bool _textSpot;

        /// <summary>
        /// If this is on then position anchors the start of the text rather than the centre.
        /// </summary>
        private int _toggleMidText;

        /// <summary>
        /// Determines whether this instance has persistent join.
        /// </summary>
        private bool _joinStatus;

        /// <summary>
        /// Determines whether the text is drawn within a box.
        /// </summary>
        private bool _boxText;

        /// <summary>
        /// Determines whether the dimension point uses a marker.
        /// </summary>
        private bool _useMarker;

        /// <summary>
        /// The colour of the text box.
        /// </summary>
        private Colour _boxColour;

        /// <summary>
        /// The colour of the text.
        /// </summary>
        private Colour _textColour;

        /// <summary>
        /// The colour of the tick.
        /// </summary>
        private Colour _tickColour;

        /// <summary>
        /// The colour of the marker.
        /// </summary>
        private Colour _markerColour;

        /// <summary>
        /// The metal-connector id of the dimension.
        /// </summary>
        private string _memberId;

        /// <summary>
        /// The line equation for a dimension
        /// </summary>
        private LineEquation2 _line;

        /// <summary>
        /// The size of the marker.
        /// </summary>
        private double _markerSize;

        /// <summary>
        /// Optional marker settings when placed.
        /// </summary>
        private MarkerStyle _markerStyle;

        /// <summary>
        /// Determines how this dimension point is going to be displayed specifically the points values to be displayed.
        /// </summary>
        private DistanceStyle _distanceStyle;

        /// <summary>
        /// Determines how this dimension point is going to be displayed specifically certain characteristics about the value to be displayed.
        /// </summary>
        private DistanceValue _displayValue;

        /// <summary>
        /// Determines if there is an explicit font name set rather than just the font height and weight being set.
        /// </summary>
        private bool _isFontNameOverriden;

        /// <summary>
        /// Internal property - used to make dimension point items local to a dimension (ie: if whole dimension has been moved then reflect change in points), default is false
        /// </summary>
        private bool _isInverted;

        /// <summary>
        /// Determines if the original vertex position should be hidden. If true and there is an original position, it is shifted to the middle.
        /// </summary>
        private bool _hideOriginal;

        /// <summary>
        /// Specifies which side the point is on in relation to the dimension, ie: top, bottom or both
        /// </summary>
        private int _side;

        /// <summary>
        /// Marks whether or not the extremeties have been cached for this point.
        /// </summary>
        private bool _hasCachedExtremeties;

        /// <summary>
        /// Determines if the angle for this dimension point has special functionality for text orientation - in 
        /// particular with parallel dimension points (ie: the text will be constrained to only be displayed in parallel or perpendicular to the point)
        /// </summary>
        private bool _hasGeometerStyleTextOrientation;
        
        /// <summary>
        /// Flags to the caller that this dimension point is jig relative (i.e will offset based on the jig options used).
        /// </summary>
        private bool _isJigRelative;
        
        /// <summary>
        /// Captures the group Id that this point belongs to.
        /// </summary>
        private int _groupId;
        #endregion

        /// <summary>
        /// The textual description of where this point sits on a vertex.
        /// </summary>
        public FramePoint SelectedPoint 
        { 
            get { return _pointStyle.PointId; } 
        }

        /// <summary>
        /// Gets the dimension point style.
        /// </summary>
        /// <value>The style (read only).</value>
        public DimensionPointOptions Style 
        { 
            get { return _pointStyle; } 
        }

        /// <summary>
        /// Gets or sets an id associated to this point, classifying it only for (optional) drawing references.
        /// </summary>
        /// <value>Integer.</value>
        public int RefId
        {
            get { return _refId; }
            set { _refId = value; }
        }

        /// <summary>
        /// Gets the points of the dimension point as WU positions.
        /// </summary>
        /// <value>The points.</value>
        public Vector2[] Points
        {
            get { return _points; }
        }

        /// <summary>
        /// Holds the position of the text and any special points
        /// </summary>
        /// <value>The position.</value>
        public Vector2 Position 
        { 
            get { return _position; } 
            set { _position = value; } 
        }
        
        /// <summary>
        /// Gets or sets the style of the marker (circle/line).
        /// </summary>
        /// <value>The style of the marker.</value>
        public MarkerStyle MarkerStyle 
        { 
            get { return _markerStyle; } 
            set { _markerStyle = value; } 
        }
        
        /// <summary>
        /// Gets or sets the dimension distance style.
        /// </summary>
        /// <value>The dimension style.</value>
        public DistanceStyle DistanceStyle
        {
            get { return _distanceStyle; }
            set { _distanceStyle = value; }
        }

        /// <summary>
        /// Gets or sets the dimension point display value.
        /// </summary>
        /// <value>The display value.</value>
        public DistanceValue DisplayValue 
        { 
            get { return _displayValue; } 
            set { _displayValue = value; } 
        }
        
        /// <summary>
        /// Holds the world vertex location that this points refers to in WU.
        /// </summary>
        /// <value>The origin.</value>
        public Vector2 Origin 
        { 
            get { return _origin; } 
        }
        
        /// <summary>
        /// Note that we are to hide the original vertex point for this dimension point. This applies to a mid point and old style dimensions that have MidTB.
        /// </summary>
        public bool HideOriginalPosition
        {
            get { return _hideOriginal; }
            set { _hideOriginal = value; }
        }

        /// <summary>
        /// Holds the metal-connector id of the dimension.
        /// </summary>
        /// <value>The member id.</value>
        public string MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }
        
        /// <summary>
        /// The text to be displayed
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        
        /// <summary>
        /// Gets the font that represents the logical definition of the dimension.
        /// </summary>
        /// <value>The font.</value>
        public Font LogicalFont
        {
            get { return _logicalFont; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance has persistent join.
        /// </summary>
        /// <value><c>true</c> if this instance has persistent join; otherwise, <c>false</c>.</value>
        public bool JoinStatus
        {
            get { return _joinStatus; }
            set { _joinStatus = value; }
        }

        /// <summary>
        /// Internal property - specifies how the tick will look when it gets drawn ie: 0-Single tick  1-Divides the dimension into two parts, 2-Divides the dimension into the tricky middle bit
        /// </summary>
        /// <value>The tick style.</value>
        public TickStyle TickStyle
        {
            get { return _tickStyle; }
            set { _tickStyle = value; }
        }

        /// <summary>
        /// Internal property - used to determine the type text orientation and subsequently alignment we use when we draw the dimension ie: 0-centre the value, parallel, in-line with the dimension,
        /// 1-horizontal text
        /// </summary>
        /// <value>The text orientation.</value>
        public TextOrientation TextOrientation
        {
            get { return _textOrientation; }
            set
            {
                if (_textOrientation != value)
                    _textOrientation = value;
            }
        }

        /// <summary>
        /// Which direction text will be displayed related to a point
        /// </summary>
        /// <value>The text location.</value>
        public TextPosition TextLocation
        {
            get { return _textLocation; }
            set
            {
                if (_textLocation != value)
                    _textLocation = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the text alignment location. This determines whether to specifically use drawing style LR, TB or Mid, or use the default alignment style.
        /// </summary>
        /// <value>The text alignment.</value>
        public DistanceLocation TextAlignmentLocation 
        { 
            get { return _textAlignmentLocation; } 
            set { _textAlignmentLocation = value; } 
        }

        /// <summary>
        /// Gets the angle that any vector caused by multiple dimension points makes related to the origin in the world.
        /// </summary>
        /// <value>The angle.</value>
        public double Angle { get { return _angle; } }

        /// <summary>
        /// Gets or sets the colour of the marker (dependent on <see cref="MarkerStyle"/>.
        /// </summary>
        /// <value>The colour of the marker.</value>
        public Colour MarkerColour
        {
            get { return _markerColour; }
            set { _markerColour = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Dimension Point uses marker.
        /// </summary>
        /// <value><c>true</c> if [show marker]; otherwise, <c>false</c>.</value>
        public bool UseMarker
        {
            get { return _useMarker; }
            set { _useMarker = value; }
        }

        /// <summary>
        /// Gets or sets the size of the marker (dependent on <see cref="MarkerStyle"/>.
        /// </summary>
        /// <value>The size of the marker.</value>
        public double MarkerSize
        {
            get { return _markerSize; }
            set { _markerSize = value; }
        }

        /// <summary>
        /// Gets a value indicating whether all points are inverted (ie flipped around)
        /// </summary>
        /// <value><c>true</c> if this instance is inverted; otherwise, <c>false</c>.</value>
        public bool IsInverted
        {
            get { return _isInverted; ; }
            set { _isInverted = value; }
        }

        /// <summary>
        /// Specifies which side the point is on in relation to the dimension, ie: top, bottom or both
        /// </summary>
        /// <value>The side.</value>
        public int Side
        {
            get { return _side; }
            set { _side = value; }
        }

        /// <summary>
        /// Determines length of the first tick mark related to this dimension.
        /// </summary>
        /// <value>The length of the top tick.</value>
        public double TopTickLength
        {
            get { return _topTickLength; } 
            set
            {
                if (_topTickLength != value)
                    _topTickLength = value;
            }
        }

        /// <summary>
        /// Determines length of the second tick mark related to this dimension.
        /// </summary>
        /// <value>The length of the bottom tick.</value>
        public double BottomTickLength
        {
            get { return _bottomTickLength; } 
            set
            {
                if (_bottomTickLength != value)
                    _bottomTickLength = value;
            }
        }

        /// <summary>
        /// The headroom between the text of a dimension and the tick mark.
        /// </summary>
        /// <value>The text offset.</value>
        public double TextOffset
        {
            get { return _textOffset; }
            set
            {
                if (_textOffset != value)
                    _textOffset = value;
            }
        }        

        /// <summary>
        /// The line equation for a dimension
        /// </summary>
        /// <value>The line.</value>
        public LineEquation2 Line
        {
            get { return _line; }
            set { _line = value; }
        }

        /// <summary>
        /// Is there a dimension tick?
        /// </summary>
        /// <value><c>true</c> if this instance has tick spot; otherwise, <c>false</c>.</value>
        public bool HasTickSpot
        {
            get { return _hasTickSpot; }
            set { _hasTickSpot = value; }
        }

        /// <summary>
        /// Gets the tick bounds of the dimension point as WU positions.
        /// </summary>
        /// <value>The tick bounds.</value>
        public Vector2[] TickBounds
        {
            get 
            {                
                return _hasTickSpot ? 
                    new Vector2[]{_points[0],_points[3],_points[2],_points[1]} : new Vector2[0]; 
            }
        }
        
        /// <summary>
        /// Is there Dimension Point Centre Text?
        /// </summary>
        /// <value><c>true</c> if this instance has text spot; otherwise, <c>false</c>.</value>
        public bool TextSpot
        {
            get { return _textSpot; }
            set { _textSpot = value; }
        }

        /// <summary>
        /// Gets the text bounds of the dimension point as WU positions.
        /// </summary>
        /// <value>The text bounds.</value>
        public Vector2[] TextBounds
        {
            get 
            {                
                return string.IsNullOrWhiteSpace(_text) ? 
                    new Vector2[0] : new Vector2[]{_points[6],_points[5],_points[4],_points[7]}; 
            }
        }

        /// <summary>
        /// If this is on then position anchors the start of the text rather than the centre.
        /// </summary>
        /// <value>The toggle mid text.</value>
        public int ToggleMidText
        {
            get { return _toggleMidText; }
            set { _toggleMidText = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the point has geometer style text style (parallel and perpendicular text) or not.
        /// </summary>
        /// <value><c>true</c> if [special orientation functionality]; otherwise, <c>false</c>.</value>
        public bool HasGeometerStyleTextOrientation
        {
            get { return _hasGeometerStyleTextOrientation; }
            set { _hasGeometerStyleTextOrientation = value; }
        }

        /// <summary>
        /// Gets the anti collision offset.
        /// </summary>
        /// <value>The anti collision offset.</value>
        public Vector2 AntiCollisionOffset 
        { 
            get { return _antiCollisionOffsetInWU; } 
            set { _antiCollisionOffsetInWU = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is jig relative.
        /// </summary>
        /// <value><c>true</c> if this instance is jig relative; otherwise, <c>false</c>.</value>
        public bool IsJigRelative
        {
            get { return _isJigRelative; }
            set { _isJigRelative = value; }
        }

        /// <summary>
        /// Gets or sets the group id of this point.
        /// </summary>
        /// <value>The group id.</value>
        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        /// <summary>
        /// Determines is this item has overriden tick colour.
        /// </summary>
        /// <value><c>true</c> if this dimension point has a colour that differs from the default tick colour; otherwise, <c>false</c>.</value>
        public bool HasTickColour
        {
            get { return _pointStyle.HasTickColour; }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DimPoint"/> class.
        /// </summary>
        /// <param name="pointStyle">The dimension point match that this point refers to.</param>
        public DimPoint(DimensionPointOptions pointStyle)
        {
            _pointStyle = pointStyle;
            _refId = -1;
            _position = new Vector2();
            _origin = new Vector2();
            _textAlignmentLocation = pointStyle.DistanceTextLocation;
            _textOrientation = TextOrientation.Horizontal;
            _textLocation = TextPosition.Top;
            _tickStyle = TickStyle.None;
            _fontOrientation = 0;
            _orientationOffsetLU = new Vector2();
            _angle = 0.0;
            _radiansAngle = 0.0; 
            _textOffset = 2.0;
            _topTickLength = 2.0;
            _bottomTickLength = 2.0;
            _textColour = Colour.Black;
            _tickColour = Colour.Black;
            _boxColour = Colour.Black;
            _hasTickSpot = true;
            _textSpot = true;
            _toggleMidText = 0;
            _joinStatus = true;
            _markerColour = Colour.Black;
            _useMarker = false;
            _markerSize = 4;
            _boxText = false;
            _textAlignment = (uint)TextVerticalAlignment.BaseLine | (uint)TextHorizontalAlignment.Center;
            _logicalFont = new Font("Arial", 8.0);
            _font = null;
            _distanceStyle = pointStyle != null ? pointStyle.DistanceStyle: DistanceStyle.Distance;
            _displayValue = pointStyle != null ? pointStyle.DistanceValue : DistanceValue.Positive;
            _isFontNameOverriden = false;
            _line = new LineEquation2(0.0, 0.0, 0.0);
            for (int i = 0; i < 8; ++i)
                _points[i] = new Vector2();
            _markerStyle = MarkerStyle.Circle;
            _isInverted = false;
            _side = 1;
            _hideOriginal = false;
            _hasCachedExtremeties = false;
            for (int i = 0; i < _extremityCache.Length; ++i)
                _extremityCache[i] = new Extremes();
            _hasGeometerStyleTextOrientation = false;
            _antiCollisionOffsetInWU = new Vector2();
            _isJigRelative = false;
            _groupId = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimPoint"/> class. as a deep copy of another instance
        /// </summary>
        /// <param name="dimPoint">The dim point.</param>
        private DimPoint(DimPoint dimPoint)
        {
            _pointStyle = dimPoint._pointStyle;

            // A copy gets a derived id so it can be told apart from its source in logs and drawing
            // references. For example, 3 becomes 301 and 12 becomes 1201. Any negative id stays
            // -1, meaning unassigned.
            if (dimPoint.RefId < 0)
                _refId = -1;
            else
                _refId = dimPoint.RefId * 100 + 1;

            _position = dimPoint.Position;
            // Passing true returns the stored original even when it is hidden. Without it, a
            // hidden source would hand its dimension position to the copy as the original.
            _originalPosition = dimPoint.RetrieveOriginalPosition(true);

            // Copy text properties
            _text = dimPoint.Text;
            _textOrientation = dimPoint.TextOrientation;
            _textLocation = dimPoint.TextLocation;
            _tickStyle = dimPoint.TickStyle;
            _fontOrientation = dimPoint._fontOrientation;
            _orientationOffsetLU = dimPoint._orientationOffsetLU;
            _textAlignmentLocation = dimPoint.TextAlignmentLocation;
            _topTickLength = dimPoint.TopTickLength;
            _bottomTickLength = dimPoint.BottomTickLength;
            _textOffset = dimPoint.TextOffset;
            _textColour = dimPoint._textColour;
            _boxColour = dimPoint._boxColour;
            _tickColour = dimPoint._tickColour;
            _angle = dimPoint.Angle;
            _radiansAngle = dimPoint._radiansAngle;

            _hasTickSpot = dimPoint.HasTickSpot;
            _textSpot = dimPoint.TextSpot;
            _toggleMidText = dimPoint.ToggleMidText;
            
            // Copy drawing properties
            _joinStatus = dimPoint.JoinStatus;
            _markerColour = dimPoint.MarkerColour;
            _useMarker = dimPoint.UseMarker;
            _markerSize = dimPoint.MarkerSize;
            _memberId = dimPoint.MemberId;
            _textAlignment = dimPoint._textAlignment;
            // The logical font is cloned because later UpdateText calls change its fields in
            // place. Sharing it would make style changes on one point leak into the other.
            _logicalFont = (dimPoint.LogicalFont.Clone() as Font);

            _line = dimPoint.Line;

            _distanceStyle = dimPoint._distanceStyle;
            _displayValue = dimPoint.DisplayValue;
            _boxText = dimPoint._boxText;
            _isFontNameOverriden = dimPoint._isFontNameOverriden;
            
            _origin = dimPoint.Origin;
            _markerStyle = dimPoint.MarkerStyle;
            _isInverted = dimPoint.IsInverted;
            _side = dimPoint.Side;
            _hideOriginal = dimPoint.HideOriginalPosition;

            // Both arrays hold structs, so copying the elements gives the clone its own polygon
            // and cache. The copy does not have to be recalculated before it can be drawn or
            // collision-tested.
            Array.Copy(dimPoint._points, _points, 8);
            Array.Copy(dimPoint._extremityCache, _extremityCache, _extremityCache.Length);
            _hasCachedExtremeties = dimPoint._hasCachedExtremeties;

            _hasGeometerStyleTextOrientation = dimPoint._hasGeometerStyleTextOrientation;
            _antiCollisionOffsetInWU = dimPoint._antiCollisionOffsetInWU;

            _isJigRelative = dimPoint._isJigRelative;
            _groupId = dimPoint.GroupId;
        }

        /// <summary>
        /// Determines whether subject instance style is different than the incoming point (particular in its position, text spot, tick spot, text location, distance style, text orientation (default or specific))
        /// </summary>
        /// <param name="dimRHS">The RHS dimension point.</param>
        /// <returns>
        ///   <c>true</c> if the specified incoming point is different; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNotEqual(DimPoint dimRHS)
        {
            Vector2 position = dimRHS.Position;

            // Positions within 0.1 world units count as the same, so tiny float drift does not
            // mark a point as changed. Font, colour, angle and text orientation are not compared.
            return (!(_position.IsNearEqual(position, 0.1) &&
                _distanceStyle == dimRHS.DistanceStyle &&
                _textLocation == dimRHS.TextLocation &&
                _textSpot == dimRHS.TextSpot &&
                _hasTickSpot == dimRHS.HasTickSpot &&
                _toggleMidText == dimRHS.ToggleMidText));
        }

        /// <summary>
        /// Casues the height to increase or decrease so that it aligns with its decsending partner side on a dimension.
        /// </summary>
        /// <param name="output">The drawing output.</param>
        public void ApplyStackedCollisionShift(OutputContext output)
        {
            // The first call records the unshifted offset, and every later call adds the height to
            // that record rather than to the current value. Repeated calls therefore do not stack.
            // For example, an original of 2 with a height of 8 gives 10 on each call, not 10, then
            // 18.
            if (double.IsNaN(_originalTextOffset))
                _originalTextOffset = _textOffset;

            double height;
            if (_boxText)
            {
                // With a box, the height is read from the text polygon as left-bottom Y minus
                // left-top Y. RecalculateTextPolygon must have run for this to be anything other
                // than zero.
                height = _points[7].Y - _points[6].Y;
                height = output.ConvertEffectiveWorldUnitsToLogicalUnits(height) / OutputContext.LogicalUnitsPerPoint;
            }
            else
            {
                height = _logicalFont.Height;
            }

            // This only changes the stored offset. The text and tick polygons stay where they were
            // until RecalculateText is called again.
            _textOffset = _originalTextOffset + height;
        }

        /// <summary>
        /// Recalculates internal state based on new point settings.
        /// </summary>
        /// <param name="output">The drawing output context.</param>
        public void RecalculateText(OutputContext output)
        {
            // Any recalculation can move the polygons, so cached extremes are marked stale before
            // the points change.
            _hasCachedExtremeties = false;

            double textOffsetLU = _textOffset;

            _orientationOffsetLU = new Vector2();

            // Copy log font settings to drawing font. Then update the angle.
            Font font;
            // The shared standard font is modified and selected so the extent is measured with the
            // point's own height, weight and rotation. The system font is restored at the end so
            // later drawing does not inherit these settings.
            output.GetFont(out font, FontList.Standard);

            if (_isFontNameOverriden)
                font.Name = _logicalFont.Name;

            font.Height = _logicalFont.Height;
            font.Weight = _logicalFont.Weight;
            font.Angle = output.AlterOrientation(_fontOrientation);

            _font = font;
            output.CurrentFont = _font;

            // Calculate text extent given font styling
            string text = _text;
            // Empty text is measured as a fixed placeholder. An unlabelled point still gets a text
            // box of sensible size for collision tests instead of a zero-size box.
            if (string.IsNullOrEmpty(text))
                text = "HHHHHH";

            Size extent = output.CalculateTextExtent(text);
            double textHeight = extent.Height;
            double textWidth = extent.Width;

            // The text offset is stored in points and is only converted to logical units here.
            // TextOffset and ApplyStackedCollisionShift must therefore both work in points.
            textOffsetLU = OutputContext.ConvertPointsToLogicalUnits(textOffsetLU);
            double xOffset,yOffset;
            
            switch(_textLocation)
            {
                case TextPosition.Top : 
                    {
                        // Given the text offset -- the distance from the origin that the text should be place
                        xOffset = textOffsetLU;

                        switch(_textOrientation)
                        {
                            case TextOrientation.LeftToRight: 
                                {
                                    // The vertical part is reset to bottom for every left-to-right
                                    // case. Each branch below then replaces only the horizontal
                                    // bits, keeping whatever sits outside the horizontal mask.
                                    _textAlignment = (uint)TextVerticalAlignment.Bottom;

                                    if(_angle < 0.0)
                                    {
                                        // These angles are only reached from negative inputs,
                                        // which UpdateAngle does not fold. Adding 270 and negating
                                        // brings the text back to a readable upright orientation.
                                        if(_angle < -180.0)
                                        {
                                            // For example, an angle of -200 gives a font
                                            // orientation of (-200 + 270) × -1 = -70 degrees.
                                            _fontOrientation = (_angle + 270.0) * -1.0;
                                            switch(_textAlignmentLocation)
                                            {
                                                // For left-to-right, the text starts at the anchor.
                                                // For top-to-bottom, it is right-aligned and pushed
                                                // out by its own width and height so it reads from
                                                // the far end. The default centres it across the
                                                // line using half the height.
                                                case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = 0;
                                                                                      break;

                                                case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight;
                                                                                      xOffset += textWidth;
                                                                                      break;

                                                default                             : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight / 2;
                                                                                      break;
                                            }
                                        } // -ive and less than 180
                                        else
                                        {
                                            // Something special
                                            if(_hasGeometerStyleTextOrientation && (_angle > -45)/*-45 to 0 bit*/)
                                            {
                                                _fontOrientation = (_angle - 90.0) * -1.0;
                                                switch(_textAlignmentLocation)
                                                {
                                                    case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = 0;
                                                                                          break;

                                                    case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = textHeight;
                                                                                          xOffset += textWidth;
                                                                                          break;

                                                    default                             : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = textHeight / 2;
                                                                                          break;
                                                }
                                            }
                                            else
                                            {
                                                // Other negative angles rotate the opposite way. The
                                                // vertical offsets change sign because the text now
                                                // sits on the far side of its baseline.
                                                _fontOrientation = (_angle + 90.0) * -1.0;

                                                switch(_textAlignmentLocation)
                                                {
                                                    case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = -textHeight;
                                                                                          xOffset += textWidth;
                                                                                          break;

                                                    case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = 0;
                                                                                          break;

                                                    default                             : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = -textHeight / 2;
                                                                                          break;
                                                }
                                            }
                                        }
                                    } // -ive and possibly less than -180
                                    else
                                    {
                                        // Above 180, the text would otherwise read upside down, so
                                        // 270 is subtracted instead of 90.
                                        if(_angle > 180.0)
                                        {
                                            _fontOrientation = (_angle - 270.0) * -1.0;

                                            switch(_textAlignmentLocation)
                                            {
                                                case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = -textHeight;
                                                                                      xOffset += textWidth;
                                                                                      break;

                                                case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = 0;
                                                                                      break;

                                                default                             : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight / 2;
                                                                                      break;
                                            }
                                        }// +ive and more than 180
                                        else
                                        {
                                            // This is the common case of 0 to 180. For example, an
                                            // angle of 30 gives a font orientation of (30 - 90) ×
                                            // -1 = 60 degrees.
                                            _fontOrientation = (_angle - 90.0) * -1.0;

                                            switch(_textAlignmentLocation)
                                            {
                                                case DistanceLocation.LeftToRight     : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                        yOffset = 0;
                                                                                        break;

                                                case DistanceLocation.TopToBottom     : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                        yOffset = textHeight;
                                                                                        xOffset += textWidth;
                                                                                        break;


                                                default                               : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                        yOffset = textHeight / 2;
                                                                                        break;
                                            }
                                        }
                                    } // +ive and less than 180

                                    break;
                                }
                                // case 0

                            default :
                                // Text Orientation Parallel
                                {
                                    // Parallel text simply follows the line angle, with baseline
                                    // alignment and a horizontal alignment taken from the location
                                    // setting.
                                    _fontOrientation = _angle * -1.0;
                                    yOffset = 0;
                                    _textAlignment = CalculateParallelTextAlignment((uint)(TextVerticalAlignment.BaseLine | 0));
                                    
                                    // With a zero text offset, parallel text would sit directly on
                                    // the dimension line. It is pushed out by one point instead.
                                    if(xOffset == 0.0)
                                        xOffset = OutputContext.LogicalUnitsPerPoint;

                                    break;
                                }
                            // case 1
                        }

                        break;
                    }
                    // case 0

                default :
                    {
                        // Text Location Bottom
                        xOffset = -textOffsetLU;

                        switch(_textOrientation)
                        {
                            case TextOrientation.LeftToRight :
                                {
                                    _textAlignment = (uint)TextVerticalAlignment.Bottom;

                                    if(_angle < 0.0)
                                    {
                                        if(_angle < -180.0)
                                        {
                                            _fontOrientation = (_angle + 270.0) * -1.0;
                                            switch(_textAlignmentLocation)
                                            {
                                                case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight;
                                                                                      break;

                                                case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = 0;
                                                                                      // The width is subtracted here rather than added
                                                                                      // because the text is measured back toward the line
                                                                                      // on the bottom side.
                                                                                      xOffset -= textWidth;
                                                                                      break;

                                                default                             : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight / 2;
                                                                                      break;
                                            }
                                        } // -ive and less than 180
                                        else
                                        {
                                            // Something special
                                            if(_hasGeometerStyleTextOrientation && (_angle > -45)/*-45 to 0 bit*/)
                                            {
                                                _fontOrientation = (_angle - 90.0) * -1.0;
                                                switch(_textAlignmentLocation)
                                                {
                                                    case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = 0;
                                                                                          break;

                                                    case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = textHeight;
                                                                                          xOffset -= textWidth;
                                                                                          break;

                                                    default                             : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = textHeight / 2;
                                                                                          break;
                                                }
                                            }
                                            else
                                            {
                                                
                                                _fontOrientation = (_angle + 90.0) * -1.0;

                                                switch(_textAlignmentLocation)
                                                {
                                                    case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = -textHeight;
                                                                                          xOffset -= textWidth;
                                                                                          break;

                                                    case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = 0;
                                                                                          break;

                                                    default                             : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                          yOffset = -textHeight / 2;
                                                                                          break;
                                                }
                                            }
                                        }
                                    } // -ive and possibly less than -180
                                    else
                                    {
                                        if(_angle > 180.0)
                                        {
                                            _fontOrientation = (_angle - 270.0) * -1.0;

                                            switch(_textAlignmentLocation)
                                            {
                                                case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = -textHeight;
                                                                                      xOffset -= textWidth;
                                                                                      break;

                                                case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = 0;
                                                                                      break;

                                                default                             : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = -textHeight / 2;
                                                                                      break;
                                            }
                                        }// +ive and more than 180
                                        else
                                        {
                                            // this is the more normal avearage situation -- the text is (0 < Angle < 180) or (-180 < Angle < 0)

                                            _fontOrientation = (_angle - 90.0) * -1.0;

                                            switch(_textAlignmentLocation)
                                            {
                                                case DistanceLocation.LeftToRight   : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = 0;
                                                                                      break;

                                                case DistanceLocation.TopToBottom   : _textAlignment = ((uint)TextHorizontalAlignment.Left) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight;
                                                                                      xOffset -= textWidth;
                                                                                      break;


                                                default                             : _textAlignment = ((uint)TextHorizontalAlignment.Right) | (_textAlignment & ~((uint)TextHorizontalAlignment.Mask));
                                                                                      yOffset = textHeight / 2;
                                                                                      break;
                                            }
                                        }
                                    }

                                    break;
                                }

                            default :
                                {
                                    _fontOrientation = _angle * -1.0;
                                    yOffset = 0;
                                    // Bottom parallel text hangs from its top edge so it grows
                                    // away from the line. Top text sits on its baseline for the
                                    // same reason.
                                    _textAlignment = CalculateParallelTextAlignment((uint)TextVerticalAlignment.Top);

                                    break;
                                }
                        }

                        break;
                    }
            }

            // This rotates the local offsets by the line angle and adds the anti-collision shift,
            // converted from world units. For example, at an angle of 0, offsetX = yOffset and
            // offsetY = -xOffset, so a Top offset of 10 moves the text 10 logical units up the
            // page.
            double offsetX = xOffset * Math.Sin(_radiansAngle) + yOffset * Math.Cos(_radiansAngle) + output.ConvertEffectiveWorldUnitsToLogicalUnits(_antiCollisionOffsetInWU.X);
            double offsetY = -(xOffset) * Math.Cos(_radiansAngle) + yOffset * Math.Sin(_radiansAngle) + output.ConvertEffectiveWorldUnitsToLogicalUnits(_antiCollisionOffsetInWU.Y);

            // This offset is kept in logical units. DrawWorldText applies it on the page, and
            // RecalculateTextPolygon converts it back to world units.
            _orientationOffsetLU = new Vector2(offsetX, offsetY);

            output.SelectStockObject(StockObject.SystemFont);
            _font = null;

            // update the points of the dimension (possibly affected by angle change etc)
            RecalculateTickPolygon(output);
            // This must run after the offset and alignment above are set, because the text polygon
            // is built from both. The tick polygon depends only on position, angle and tick
            // lengths.
            RecalculateTextPolygon(output);
        }

        /// <summary>
        /// Recalculates the tick polygon.
        /// </summary>
        /// <param name="output">The output.</param>
        public void RecalculateTickPolygon(OutputContext output)
        {
            // Given the tick position in the world, calculate the tick's polygon based on the incoming angle

            double logicalRadsAngle = Math.Sin(_radiansAngle);
            // The tick runs along the normal of the dimension line. Sin gives its X part and cos
            // its Y part, with Y pointing down the page.
            double logicalCosAngle = Math.Cos(_radiansAngle);
            
            double topTickLU_XOffset = OutputContext.ConvertPointsToLogicalUnits(_topTickLength) * logicalRadsAngle;
            double topTickLU_YOffset = OutputContext.ConvertPointsToLogicalUnits(_topTickLength) * logicalCosAngle;

            double bottomTickLU_XOffset = OutputContext.ConvertPointsToLogicalUnits(_bottomTickLength) * logicalRadsAngle;
            double bottomTickLU_YOffset = OutputContext.ConvertPointsToLogicalUnits(_bottomTickLength) * logicalCosAngle;

            // This is a unit vector at right angles to the tick. Adding or subtracting it gives
            // the polygon a width of one logical unit either side of the tick, so even a
            // zero-length tick has a testable area.
            double radAngle2 = Utilities.MathHelper.Angle.DegreesToRadians(_angle + 90.0);
            double logicalRadsAngle2 = Math.Sin(radAngle2);   //  a default normal that imbues -90 degrees (in this case) with 0 radians (ie: no width).
            double logicalCosAngle2 = Math.Cos(radAngle2);    //  a default normal that imbues -90 degrees (in this case) with default height .

            // Points 0 and 3 are the top end of the tick and points 1 and 2 the bottom end.
            // TickBounds reads them in the order 0, 3, 2, 1 to walk the outline.
            _points[0] = new Vector2(
                _position.X + output.ConvertLogicalUnitsToEffectiveWorldUnits(topTickLU_XOffset - logicalRadsAngle2), 
                _position.Y - output.ConvertLogicalUnitsToEffectiveWorldUnits(topTickLU_YOffset - logicalCosAngle2)
            );

            _points[1] = new Vector2(
                _position.X - output.ConvertLogicalUnitsToEffectiveWorldUnits(bottomTickLU_XOffset - logicalRadsAngle2), 
                _position.Y + output.ConvertLogicalUnitsToEffectiveWorldUnits(bottomTickLU_YOffset - logicalCosAngle2)
            );

            _points[2] = new Vector2(
                _position.X - output.ConvertLogicalUnitsToEffectiveWorldUnits(bottomTickLU_XOffset + logicalRadsAngle2), 
                _position.Y + output.ConvertLogicalUnitsToEffectiveWorldUnits(bottomTickLU_YOffset + logicalCosAngle2)
            );

            _points[3] = new Vector2(
                _position.X + output.ConvertLogicalUnitsToEffectiveWorldUnits(topTickLU_XOffset + logicalRadsAngle2), 
                _position.Y - output.ConvertLogicalUnitsToEffectiveWorldUnits(topTickLU_YOffset + logicalCosAngle2)
            );
        }

        /// <summary>
        /// Recalculates the text polygon.
        /// </summary>
        /// <param name="output">The output.</param>
        public void RecalculateTextPolygon(OutputContext output)
        {
            double textOffsetXInWU = output.ConvertLogicalUnitsToEffectiveWorldUnits(_orientationOffsetLU.X);
            double textOffsetYInWU = output.ConvertLogicalUnitsToEffectiveWorldUnits(_orientationOffsetLU.Y);

            Vector2 literalTextPosition = _position + new Vector2(textOffsetXInWU, textOffsetYInWU);

            // This is the font orientation converted to radians, not a height.
            // CalculateTextPolygon uses it to rotate the box to match the drawn text.
            double fontHeight = Utilities.MathHelper.Angle.DegreesToRadians(_fontOrientation);

            // Copy log font settings to drawing font. Then update the angle.
            Font font;
            output.GetFont(out font, FontList.Standard);

            if (_isFontNameOverriden)
                font.Name = _logicalFont.Name;

            font.Height = _logicalFont.Height;
            font.Weight = _logicalFont.Weight;
            font.Angle = output.AlterOrientation(_fontOrientation);

            // A clone is stored so later changes to the shared standard font do not reach this
            // point's font while it is selected.
            _font = font.Clone() as Font;
            output.CurrentFont = _font;

            // Calculate text extent given font styling
            string text = _text;
            if (string.IsNullOrEmpty(text))
                text = "HHHHHH";

            // The placeholder must match the one in RecalculateText, or an empty label's box would
            // differ from the extent that was used to place it.
            Size extent = output.CalculateTextExtent(text);
            double textHeight = extent.Height;
            double textWidth = extent.Width;

            textWidth = output.ConvertLogicalUnitsToEffectiveWorldUnits(textWidth);
            textHeight = output.ConvertLogicalUnitsToEffectiveWorldUnits(textHeight);

            // The box is built at the dimension position plus the text offset, not at a draw
            // location. DrawText translates it when drawing somewhere else.
            Vector2[] points = OutputContext.CalculateTextPolygon(literalTextPosition.X, literalTextPosition.Y, textWidth, textHeight, fontHeight, _textAlignment);

            // Text corners are stored in slots 4 to 7 in this fixed order. TextBounds,
            // FindExtremity, IntersectWith, the box drawing and the box height in
            // ApplyStackedCollisionShift all depend on this layout.
            _points[6] = points[0];		//	Left_Top
            _points[7] = points[1];		//	Left_Bottom
            _points[4] = points[2];		//	Right_Bottom
            _points[5] = points[3];		//	Right_Top

            output.SelectStockObject(StockObject.SystemFont);
            _font = null;
        }
        
        /// <summary>
        /// Draws a leader line connecting the dimension to the associated member position.
        /// </summary>
        /// <param name="output">The drawing output.</param>
        /// <param name="position">The position.</param>
        /// <param name="lineColour">The colour of the line.</param>
        /// <param name="lineWidth">Width of the line.</param>
        public void DrawLeaderLine(OutputContext output, Vector2 position, Colour lineColour, double? lineWidth)
        {
            // Check to determine whether to draw a leader line -- only draw it when the vertex it refers to differs from the dimension line position

            if(_hasTickSpot && IsDifferentLeader(_origin, position))
            {
                // The caller's pen is saved and restored so a leader drawn mid-sequence does not
                // change the pen for whatever the caller draws next.
                Pen pen = output.CurrentPen;
                // A tick colour set on the point style overrides the dimension line colour for
                // both the leader and the tick.
                output.SelectPen(PenList.Dimension, HasTickColour ? _tickColour : lineColour, lineWidth);

                output.MoveToWorldPosition(position);
                output.DrawWorldLineTo(_origin);

                output.CurrentPen = pen;
            }
        }

        /// <summary>
        /// Call this function when you want to draw a dimension point
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="location">position in WU to draw the tick</param>
        /// <param name="side">The side the tick will be drawn on</param>
        /// <param name="lineColour">Colour of the line.</param>
        /// <param name="lineWidth">Width of the line.</param>
        /// <returns>The drawn tick position.</returns>
        public Vector2 Draw(OutputContext output, Vector2 location, SideInfo side, Colour lineColour, double? lineWidth)
        {
            if(_hasTickSpot) 
                DrawTick(output, location, _radiansAngle, side, lineColour, lineWidth);

            // This Text Stuff
            if(!string.IsNullOrEmpty(_text))
                DrawText(output, location);

            // This Marker Stuff
            if(_useMarker)
                DrawMarker(output);

            // Drawing finishes at the tick location with a null pen. Callers continuing a path
            // start from a known place, and nothing is drawn by accident with the last pen.
            output.MoveToWorldPosition(location);
            output.SelectStockObject(StockObject.NullPen);

            return location;			
        }

        /// <summary>
        /// Draw the text.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="location">The location.</param>
        public void DrawText(OutputContext output, Vector2 location)
        {
            // Copy log font settings to drawing font. Then update the angle.
            Font font;
            output.GetFont(out font, FontList.Standard);

            if (_isFontNameOverriden)
                font.Name = _logicalFont.Name;

            font.Height = _logicalFont.Height;
            font.Weight = _logicalFont.Weight;
            // Only DrawText copies underline, italic and strike-through. Measuring in
            // RecalculateText and RecalculateTextPolygon ignores them, so the collision box is the
            // plain-style extent.
            font.IsUnderlined = _logicalFont.IsUnderlined;
            font.IsItalic = _logicalFont.IsItalic;
            font.IsStrikeThrough = _logicalFont.IsStrikeThrough;
            font.Angle = output.AlterOrientation(_fontOrientation);

            // Ensure underscore is on for the fonts for ambiguous text so that we easily distinguish 
            // between 0 and 9 or 6 and 9 - the unambiguous test only now applies to strings with just 1s, 0s, or 8s in them, 
            // as well as underlines, white space, and control characters. We need to do this after a rotate as it may render 
            // text orientation ambiguous where it wasn't beforehand
            if (IsTextOrientationAmbiguous(font.Angle, _text))
                font.IsUnderlined = true;

            _font = font.Clone() as Font;
            output.CurrentFont = _font;

            // Set font color
            output.TextColour = _textColour;

            // Set text alignment
            output.TextAlign = _textAlignment;

            // Underlined text is trimmed so surrounding spaces are not underlined as well.
            output.DrawWorldText(location.X, location.Y, _orientationOffsetLU, font.IsUnderlined ? _text.Trim() : _text);

            // draw the dimension box
            if (_boxText)
            {
                Vector2Collection boxRegion = new Vector2Collection(4);
                boxRegion.Add(_points[6]);
                boxRegion.Add(_points[7]);
                boxRegion.Add(_points[4]);
                boxRegion.Add(_points[5]);

                // The box polygon was computed around _position. It is shifted by the difference
                // so it stays around the text when the text is drawn at another location.
                Vector2 delta = location - _position;
                boxRegion.Translate(delta);

                output.SelectPen(PenList.Main, _boxColour);
                output.DrawWorldPolygon(boxRegion);
                output.SelectStockObject(StockObject.NullPen);
            }

            output.SelectStockObject(StockObject.SystemFont);
            _font = null;
        }

        /// <summary>
        /// Update the angle in degrees
        /// </summary>
        /// <param name="angle">The angle to update to.</param>
        public void UpdateAngle(double angle)
        {
            // The loop subtracts half turns until the angle is at or below 90. For example, 250
            // becomes 70 and 270 becomes 90. A negative angle never enters the loop because angle
            // / 90 is then never greater than 1, so -250 stays -250. That is why RecalculateText
            // still has branches for angles below -180.
            double adjustment = 180.0;
           
            if(angle < 0.0)
                adjustment = -180.0;

            // get the angle into the correct quadrant (use the same limits as the dimension)
            while (angle / 90.0 > 1.0)
                angle -= adjustment;

            if (_angle != angle)
            {
                // An angle of exactly 90 passes the loop because 90 / 90 is not greater than 1,
                // and is then folded to -90. Vertical dimensions therefore always take the -90
                // orientation, so 90 and 270 end up with the same text direction. This fold runs
                // only when the reduced angle differs from the stored one.
                if(Utilities.MathHelper.Tolerance.IsNearEqual(angle, 90.0, 0.1))
                    angle -= 180.0;

                _angle = angle;
                // The radian copy is kept in step here and used by the tick, text offset and
                // marker maths. Setting _angle anywhere else without updating it would leave those
                // drawings on the old angle.
                _radiansAngle = Utilities.MathHelper.Angle.DegreesToRadians(_angle);
            }
        }

        /// <summary>
        /// Updates the text font settings for the logical font.
        /// </summary>
        /// <param name="fontName">Name of the font.</param>
        public void UpdateTextFontName(string fontName)
        {
            _isFontNameOverriden = true;
            _logicalFont.Name = fontName;
        }
        
        /// <summary>
        /// Updates the size of the text font.
        /// </summary>
        /// <param name="fontSize">Size of the font.</param>
        public void UpdateTextSize(double fontSize)
        {
            // The absolute value is taken because some font APIs use negative heights with a
            // different meaning. This keeps a positive height for the extent and height maths.
            _logicalFont.Height = Math.Abs(fontSize);
        }
        
        /// <summary>
        /// Updates the text font weight.
        /// </summary>
        /// <param name="fontWeight">The font weight.</param>
        public void UpdateTextWeight(double fontWeight)
        {
            _logicalFont.Weight = fontWeight;
        }

        /// <summary>
        /// Updates the text style (ie: italic, strikethrough, underlined etc.)
        /// </summary>
        /// <param name="textStyle">The text style.</param>
        public void UpdateTextStyle(TextStyle textStyle)
        {
            switch (textStyle)
            {
                case TextStyle.Regular:
                    _logicalFont.IsItalic = false;
                    _logicalFont.IsUnderlined = false;
                    _logicalFont.IsStrikeThrough = false;
                    break;

                case TextStyle.Bold:
                    _logicalFont.IsItalic = false;
                    _logicalFont.IsUnderlined = false;
                    _logicalFont.IsStrikeThrough = false;

                    // Bold only raises the weight, to 700. A heavier weight is kept. None of the
                    // other styles reset the weight, so switching from Bold back to Regular leaves
                    // the text bold.
                    if (_logicalFont.Weight < 700.0)
                        _logicalFont.Weight = 700.0;
                    break;

                case TextStyle.Italic:
                    _logicalFont.IsItalic = true;
                    _logicalFont.IsUnderlined = false;
                    _logicalFont.IsStrikeThrough = false;
                    break;

                case TextStyle.Underline:
                    _logicalFont.IsItalic = false;
                    _logicalFont.IsUnderlined = true;
                    _logicalFont.IsStrikeThrough = false;
                    break;
            }
        }

        /// <summary>
        /// Updates the text colour.
        /// </summary>
        /// <param name="textColour">The text colour.</param>
        public void UpdateTextColour(Colour textColour)
        {
            _textColour = textColour;
        }

        /// <summary>
        /// Updates whether or not text is boxed or non-boxed.
        /// </summary>
        /// <param name="showBox">If <c>true</c>, show boxed text, or if <c>false</c> show non-boxed text.</param>
        public void UpdateBoxText(bool showBox)
        {
            _boxText = showBox;
        }
        
        /// <summary>
        /// Updates the colour of the text box.
        /// </summary>
        /// <param name="boxColour">The box colour.</param>
        public void UpdateBoxColour(Colour boxColour)
        {
            _boxColour = boxColour;
        }

        /// <summary>
        /// Updates the original position.
        /// </summary>
        /// <param name="newOriginal">The new original.</param>
        /// <param name="updateOrigin">if set to <c>true</c> [update origin].</param>
        public void UpdateOriginalPosition(Vector2 newOriginal, bool updateOrigin = true)
        {
            _originalPosition = newOriginal;

            // When updateOrigin is false, only the stored original moves. The leader and marker,
            // which use _origin, stay on the old vertex.
            if (updateOrigin)
                 _origin = newOriginal;
        }        

        /// <summary>
        /// Retrieves the original position.
        /// </summary>
        /// <param name="forceOriginal">if set to <c>true</c> [force the original regardless of the centre line retrieval setting].</param>
        /// <returns>The original position.</returns>
        public Vector2 RetrieveOriginalPosition(bool forceOriginal)
        {
            // Return the original position? If hidden, this is the same as the dimension position.
            return (!_hideOriginal || forceOriginal ? _originalPosition : _position);
        }

        /// <summary>
        /// Updates the coordinate position.
        /// </summary>
        /// <param name="position">The position.</param>
        public void UpdateCoordinatePosition(Vector2 position)
        {
            // The position is the anchor for both polygons. Changing it does not move them until
            // RecalculateText or the polygon methods run again.
            if (_position.X != position.X || _position.Y != position.Y)
                _position = position;
        }
        
        /// <summary>
        /// Updates the font.
        /// </summary>
        /// <param name="font">The font.</param>
        public void UpdateFont(Font font)
        {
            // The font is cloned so the caller can keep changing its own instance without
            // affecting this point.
            _logicalFont = (font.Clone() as Font);             
        }

        /// <summary>
        /// Calculates the extremities of the dimension point and returns the extremity requested.
        /// </summary>
        /// <param name="extremityType">Type of the extremity.</param>
        /// <param name="checkForText">if set to <c>true</c> [check for text].</param>
        /// <returns>The calculated extremity type.</returns>
        public Vector2 FindExtremity(ExtremityType extremityType, bool checkForText)
        {
            bool regionStarted = false;
            Vector2 value = new Vector2();
            Vector2 line = Position;

            int start = 0;
            Vector2 vertex;
            int last = 7;

            // Slots 0 to 3 are the tick and 4 to 7 the text. Text corners are used only when asked
            // for and when there is text, because an empty label keeps a placeholder box.
            if (!checkForText || string.IsNullOrEmpty(_text))
                last = 3;

            for (int i = start; i <= last; ++i)
            {
                vertex = _points[i];
                switch (extremityType)
                {
                    case ExtremityType.OffsetAbove:
                        {
                            // OffsetAbove and OffsetBelow return a signed distance in X only, with
                            // Y left at 0. The distance is measured from the point's position to
                            // the furthest polygon corner on one side of _line. If no corner is on
                            // that side, the result is the zero vector.
                            double offsetPrimaryValue = Utilities.MathHelper.Legacy.GetLineDistAbovePoint(_line, line);
                            double ajacentPrimaryValue = Utilities.MathHelper.Legacy.GetLineDistAbovePoint(_line, vertex);

                            offsetPrimaryValue -= ajacentPrimaryValue;

                            if (offsetPrimaryValue > 0.0)
                            {
                                if (!regionStarted)
                                {
                                    regionStarted = true;
                                    value.X = offsetPrimaryValue;
                                }
                                else if (offsetPrimaryValue > value.X)
                                {
                                    value.X = offsetPrimaryValue;
                                }
                            }

                            break;
                        }
                    case ExtremityType.OffsetBelow:
                        {
                            double offsetPrimaryValue = Utilities.MathHelper.Legacy.GetLineDistAbovePoint(_line, line);
                            double ajacentPrimaryValue = Utilities.MathHelper.Legacy.GetLineDistAbovePoint(_line, vertex);

                            offsetPrimaryValue -= ajacentPrimaryValue;

                            if (offsetPrimaryValue < 0)
                            {
                                if (!regionStarted)
                                {
                                    regionStarted = true;
                                    value.X = offsetPrimaryValue;
                                }
                                else if (offsetPrimaryValue < value.X)
                                {
                                    value.X = offsetPrimaryValue;
                                }
                            }

                            break;
                        }
                    case ExtremityType.Leftmost:
                        {
                            // find the smallest X value
                            if (!regionStarted)
                            {
                                regionStarted = true;
                                value = vertex;
                            }
                            else if (vertex.X < value.X)
                            {
                                value = vertex;
                            }
                            
                            break;
                        }
                    case ExtremityType.Rightmost:
                        {
                            // find the largest X value
                            if (!regionStarted)
                            {
                                regionStarted = true;
                                value = vertex;
                            }                            
                            else if (vertex.X > value.X)
                            {
                                value = vertex;
                            }
                            
                            break;
                        }
                    case ExtremityType.Topmost:
                        {
                            // find the smallest Y value
                            if (!regionStarted)
                            {
                                regionStarted = true;
                                value = vertex;
                            }                                
                            else if (vertex.Y < value.Y)
                            {
                                value = vertex;
                            }                                
                            
                            break;
                        }
                    case ExtremityType.Bottommost:
                    // Any unknown extremity type is treated as Bottommost rather than failing.
                    default:
                        {
                            // find the largest Y value
                            if (!regionStarted)
                            {
                                regionStarted = true;
                                value = vertex;
                            }
                            else if (vertex.Y > value.Y)
                            {
                                value = vertex;
                            }
                            
                            break;
                        }
                }
            }           

            return value;
        }

        /// <summary>
        /// Works out whether this dimension point intersects with the line that is created by the two supplied vectors.
        /// </summary>
        /// <param name="first">The first position of the test line.</param>
        /// <param name="second">The second position of the test line.</param>
        /// <returns>true if this dimension point intersects with the test line; otherwise false.</returns>
        public bool IntersectWith(Vector2 first, Vector2 second)
        {
            bool intersection = false;
            int second_index;
            Vector2 intersectPoint = default(Vector2);
            
            // The text box edges are tested in the order 4 to 5, 5 to 6, 6 to 7 and 7 back to 4,
            // and the loop stops at the first hit. The tick polygon is never tested, so a line
            // crossing only the tick does not count.
            for (int index_first = 4; index_first <= 7 && !intersection; index_first++)
            {
                second_index = index_first + 1;
                if (second_index > 7)
                    second_index = 4;

                intersection = Utilities.MathHelper.Legacy.IntersectLsegLseg(ref intersectPoint, _points[index_first], _points[second_index], first, second);
            }

            return intersection;
        }

        /// <summary>
        /// Initialises the point settings from the supplied dimension point options.
        /// </summary>
        /// <param name="options">The dimension point options.</param>
        public void InitialiseData(DimensionPointOptions options)
        {
            TextOrientation = options.TextOrientation;
            TextLocation = options.TextPosition;
            TickStyle = options.TickStyle;
            _distanceStyle = options.DistanceStyle;
            DisplayValue = options.DistanceValue;
            Side = options.Side;
            // Initialising always marks the font name as overridden, so the options' font name
            // replaces the standard font name from then on.
            UpdateTextFontName(options.FontName);
            UpdateTextSize(options.FontSize);
            UpdateTextWeight(options.FontWeight);
            UpdateTextStyle(options.TextStyle);
            // The marker radius feeds MarkerSize, which the marker code treats as points. Circles
            // pass it straight to DrawWorldCircle.
            MarkerSize = options.MarkerRadius;
            _boxText = options.ShowBox;
            _boxColour = options.BoxColour;
            _tickColour = options.TickColour;
            _textColour = options.TextColour;
            MarkerColour = options.MarkerColour;
            UseMarker = options.ShowMarker;
            MarkerSize = options.MarkerRadius;
            MarkerStyle = options.MarkerStyle;
        }

        /// <summary>
        /// Creates a deep copy of this dimension point.
        /// </summary>
        /// <returns>The copy.</returns>
        public object Clone()
        {
            return new DimPoint(this);
        }

        /// <summary>
        /// Resets the details of the last tick, marker and leader drawn.
        /// </summary>
        public static void ResetSavedDrawingData()
        {
            // Call this before each drawing pass. Otherwise the first tick, marker or leader of
            // the new pass can match the last one of the previous pass and be silently skipped.
            // Side is reset to Both and the positions to the origin, so a first tick at the origin
            // with angle 0 on both sides is still treated as already drawn.
            _lastTickSide = SideInfo.Both;
            _lastTickAngle = 0.0;
            _lastTickCentre = Vector2.Origin;
            _lastMarkerSize = 0.0;
            _lastMarkerStyle = default(MarkerStyle);
            _lastMarkerCentre = Vector2.Origin;
            _lastLeaderOrigin = Vector2.Origin;
            _lastLeaderPosition = Vector2.Origin;
        }
        
        /// <summary>
        /// Determines if text is ambiguous in its orientation as it relates to an underline
        /// </summary>
        /// <param name="textAngle">the angle of the text</param>
        /// <param name="text">the text</param>
        /// <returns>true if the text has characters that are ambiguous when rotated that need underliening, false otherwise</returns>
        private bool IsTextOrientationAmbiguous(double textAngle, string text)
        {
            bool isAmbiguous = false;

            if (!string.IsNullOrEmpty(text))
            {
                // Text within 10 degrees of upright is never underlined, because it cannot be
                // misread.
                if (textAngle > 10 || textAngle < -10)
                {
                    int awfulTwoesCount = 0;
                    int niceNinesCount = 0;
                    int otherCharCount = 0;
                    foreach (char letter in text)
                    {
                        if (!char.IsControl(letter) && !char.IsWhiteSpace(letter))
                        {
                            // "6" and "9" turn into each other. Among "0", "1" and "8", one
                            // character alone is harmless, but two or more can swap places when
                            // rotated. For example, "69" and "10" are underlined, "1" is not, and
                            // "16" is. Any other character, such as "A1", stops the check and
                            // nothing is underlined.
                            if (letter == '6' || letter == '9')
                                ++niceNinesCount; //reversible pair of numbers
                            else if (letter == '0' || letter == '1' || letter == '8')
                                ++awfulTwoesCount; //just nasty if rotated due to 50% chance of confusion with other of this set
                            else
                            {
                                ++otherCharCount; //any character outside these sets means no underlining required      
                                break; //just need one
                            }
                        }
                    }

                    //underline only if at least one '6' or '9', or more than one '0', '1' or '8'
                    isAmbiguous = (otherCharCount == 0 && (niceNinesCount > 0 || awfulTwoesCount > 1));
                }
            }

            return isAmbiguous;
        }
        
        /// <summary>
        /// Calculates the text alignment for parllel positioning - the variable factor here is the vertical offset of the text
        /// </summary>
        /// <param name="verticalAlignment">Vertical alignment offset - (ie: base line from top, middle from the top, base line from bottom</param>
        /// <returns>An explicit calculated text alignment (or offset)</returns>
        private uint CalculateParallelTextAlignment(uint verticalAlignment)
        {
            uint parallelAlignment;
            switch(_textAlignmentLocation)
            {
                // Left-to-right anchors at the right edge, top-to-bottom at the left, and anything
                // else at the centre. The caller supplies the vertical part.
                case DistanceLocation.LeftToRight   : parallelAlignment = ((uint)TextHorizontalAlignment.Right) | verticalAlignment;
                                                      break;

                case DistanceLocation.TopToBottom   : parallelAlignment = ((uint)TextHorizontalAlignment.Left) | verticalAlignment;
                                                      break;

                default                             : parallelAlignment = ((uint)TextHorizontalAlignment.Center) | verticalAlignment;
                                                      break;
            }

            return parallelAlignment;
        }

        /// <summary>
        /// Draws the tick.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="centre">position in WU to draw the tick.</param>
        /// <param name="angle">The angle of the tick.</param>
        /// <param name="side">The side the tick will be drawn on.</param>
        /// <param name="lineColour">Colour of the line.</param>
        /// <param name="lineWidth">Width of the line.</param>
        private void DrawTick(OutputContext output, Vector2 centre, double angle, SideInfo side, Colour lineColour, double? lineWidth)
        {
            // Centre, angle and side make up the key for skipping duplicate ticks. The pen colour
            // is not part of it, so a differently coloured tick at the same place is still
            // skipped.
            if(IsDifferentTick(centre, angle, side))
            {
                output.SelectPen(PenList.Dimension, HasTickColour ? _tickColour : lineColour, lineWidth);

                double topOffsetX;
                double topOffsetY;
                double bottomOffsetX;
                double bottomOffsetY;

                double rsinx = Math.Sin(angle);
                double rcosx = Math.Cos(angle);

                // The top tick goes along the tick direction and the bottom tick the opposite way.
                // Each is scaled by its own length, so the two halves can differ.
                topOffsetX = OutputContext.ConvertPointsToLogicalUnits(_topTickLength) * rsinx;
                topOffsetY = OutputContext.ConvertPointsToLogicalUnits(_topTickLength) * rcosx;
                bottomOffsetX = OutputContext.ConvertPointsToLogicalUnits(_bottomTickLength) * rsinx;
                bottomOffsetY = OutputContext.ConvertPointsToLogicalUnits(_bottomTickLength) * rcosx;

                if (side == SideInfo.Both || side == SideInfo.Top)
                    output.DrawWorldPointLine(centre, topOffsetX, topOffsetY);

                if (side == SideInfo.Both || side == SideInfo.Bottom)
                    output.DrawWorldPointLine(centre, -1.0 * bottomOffsetX, -1.0 * bottomOffsetY);

                output.SelectStockObject(StockObject.NullPen);
                output.MoveToWorldPosition(centre);
            }
        }

        /// <summary>
        /// Draws the marker.
        /// </summary>
        /// <param name="output">The output.</param>
        private void DrawMarker(OutputContext output)
        {
            if (IsDifferentMarker(_markerStyle, _origin, _markerSize))
            {
                // The brush fills circle markers. It is released to a null brush afterwards so
                // later polygons such as text boxes are not filled.
                output.CurrentBrush = new SolidBrush(_markerColour);
                output.SelectPen(PenList.Dimension, _markerColour, 1.0);

                if (_markerStyle == MarkerStyle.Circle)
                {
                    output.DrawWorldCircle(_origin, _markerSize);
                }
                else if (_markerStyle == MarkerStyle.Line)
                {
                    // Find out where to draw the line?
                    output.MoveToWorldPosition(_origin);

                    // The line marker runs from the vertex along the tick direction for the marker
                    // size, converted from points. Inverted points draw it the opposite way.
                    double radius = output.ConvertPointsToWorldUnits(_markerSize);
                    Vector2 end = _origin;

                    // Modified Radius will point our line correctly					
                    if (_isInverted)
                    {
                        end.X -= radius * Math.Sin(_radiansAngle);
                        end.Y += radius * Math.Cos(_radiansAngle);
                    }
                    else
                    {
                        end.X += radius * Math.Sin(_radiansAngle);
                        end.Y -= radius * Math.Cos(_radiansAngle);
                    }
                                    
                    output.DrawWorldLineTo(end);
                }

                output.SelectStockObject(StockObject.NullBrush);
            }
        }

        /// <summary>
        /// Determines whether the incoming tick details are different to the last one drawn
        /// </summary>
        /// <param name="centre">The centre.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="side">The side.</param>
        /// <returns>
        ///   <c>true</c> if the specified incoming data is different; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsDifferentTick(Vector2 centre, double angle, SideInfo side)
        {
            // Every DimPoint shares these last-drawn fields. A tick whose side, angle and centre
            // exactly match the previous tick drawn by any instance is skipped, so coincident
            // ticks from adjacent points are drawn only once. The comparison is exact, so a centre
            // that differs only by rounding still counts as new.
            if (side != _lastTickSide || angle != _lastTickAngle || centre != _lastTickCentre)
            {
                _lastTickSide = side;
                _lastTickAngle = angle;
                _lastTickCentre = centre;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the incoming tick details are different to the last one drawn
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="centre">The centre.</param>
        /// <param name="size">The size.</param>
        /// <returns>
        ///   <c>true</c> if the specified incoming data is different; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsDifferentMarker(MarkerStyle style, Vector2 centre, double size)
        {
            // This works like IsDifferentTick but for markers. A marker at the same origin with
            // the same style and size as the last one drawn by any instance is not redrawn, which
            // avoids a doubled fill where points share a vertex.
            if (size != _lastMarkerSize || style != _lastMarkerStyle || centre != _lastMarkerCentre)
            {
                _lastMarkerSize = size;
                _lastMarkerStyle = style;
                _lastMarkerCentre = centre;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the incoming leader details are different to the last one drawn
        /// </summary>
        /// <param name="origin">The origin.</param>
        /// <param name="position">Position or end of the leader line.</param>
        /// <returns>
        ///   <c>true</c> if the specified incoming data is different; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsDifferentLeader(Vector2 origin, Vector2 position)
        {
            // Leaders are keyed on both endpoints. Two points leading from the same position to
            // the same vertex draw only one line. The state is stored before the caller draws, so
            // a leader skipped here is never retried.
            if (origin != _lastLeaderOrigin || position != _lastLeaderPosition)
            {
                _lastLeaderOrigin = origin;
                _lastLeaderPosition = position;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts this point into a displayable string.
        /// </summary>
        /// <returns>A concise string version of this object.</returns>
        public override string ToString()
        {
            // The origin is rounded to whole units so log lines stay short. The point id
            // identifies which vertex point this is.
            return string.Format("{0} ({1:F0}, {2:F0})", _pointStyle.PointId, _origin.X, _origin.Y);
        }

        #region ILoggable Interface Implementation

        /// <summary>
        /// The textual object id.
        /// </summary>
        /// <value>The log id.</value>
        public string LogId 
        { 
            // The reference id is padded to two digits. An unassigned id is shown as -1, and a
            // copied id such as 301 is shown in full.
            get { return string.Format("{0} #{1:D2}", Log.SummariseDimensionPoint(_pointStyle), _refId); } 
        }
        
        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <value>Object type.</value>
        public string ObjectType
        { 
            get { return "Dimension Point"; } 
        }
        
        /// <summary>
        /// Dumps the state of this object instance.
        /// </summary>
        /// <param name="output">The output.</param>
        public void DumpState(Log output)
        {
            output.WritePositionField("Origin", _origin);
            output.WritePositionField("Position", _position);
            output.WriteStringField("Text", _text);
        }

        #endregion

        /// <summary>
        /// Extremes of the dimension point.
        /// </summary>
        internal struct Extremes
        {
            /// <summary>
            /// The minimum coordinates of the extremities
            /// </summary>
            private Vector2 _minPoint;
            
            /// <summary>
            /// The maximum coordinates of the extremities
            /// </summary>
            private Vector2 _maxPoint;
            
            /// <summary>
            /// Gets the minimum coordinates of the extremities
            /// </summary>
            /// <value>The minimum.</value>
            public Vector2 Min
            {
                get { return _minPoint; }
            }
            
            /// <summary>
            /// Gets the maximum coordinates of the extremities
            /// </summary>
            /// <value>The maximum.</value>
            public Vector2 Max
            {
                get { return _maxPoint; }
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Extremes"/> struct.
            /// </summary>
            /// <param name="min">The minimum.</param>
            /// <param name="max">The maximum.</param>
            public Extremes(Vector2 min, Vector2 max)
            {
                _minPoint = min;
                _maxPoint = max;
            }
        }
    }
}
