/*
 * Builds, sizes and draws a text label tied to a joint or member of a roof diagram. The label can
 * show a joint number or simple text, plate type and name rows, and hanger or bracket entries,
 * framed by a circle, a box or a stepped multi-row box. Callers set the flags and data through the
 * properties, UpdatePlateInfoData, UpdateHangers and UpdateOriginalLabelPosition. RecalculateLabel
 * then measures the text and stores _mainPolygon, _radius and the text offsets _offset,
 * _plateTextOffset and _plateOffset, which Draw reads to place outlines and text. So
 * RecalculateLabel must run before Draw and again after any change to text, flags or position.
 * Both methods test the same cases in the same order and build their strings with the same
 * helpers, so layout and drawing stay matched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;


namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>A label placed near a join or in a kick-out area of the roof diagram.</summary>
    /// <remarks>Labels can be configured to show the joint number, and/or the plate type;
    /// or turn off altogether for minimal labels.</remarks>
    internal class Label : Editable, ILoggable
    {
        #region Constants

        public const double LabelRowShiftOffsetPoints = 0.25;

        /// <summary>
        /// Padding in points added on each side of a boxed joint number. RecalculateLabel converts
        /// it with ConvertPointsToWorldUnits, so the gap keeps the same printed size at any drawing
        /// scale.
        /// </summary>
        private const double _boxPaddingPoints = 1.0;
        /// <summary>
        /// Padding in points around internal support label text. The measured extent grows by twice
        /// this value in width and in height, and the text is inset from the box corner by it.
        /// </summary>
        private const double _innerSupportPaddingPoints = 1.0;
        private const double DefaultTextSizeInPoints = 8.0;

        #endregion

        #region Private Data Members

        /// <summary>
        /// Corner vertices of the label box in world units, refilled by UpdateMainPolygon in the
        /// order top-left, bottom-left, bottom-right, top-right. FindExtremity, the plate-branch
        /// translation in RecalculateLabel and the divider drawing in Draw all index into that
        /// order.
        /// </summary>
        private Vector2Collection _mainPolygon;
        private bool _drawLeaderLine;
        private bool _strechedLayoutLeaderLine;
        private bool _useOpaqueBackground;
        private bool _circleValues;
        /// <summary>
        /// When non-empty, FormatJointNumber shows this text, space padded, instead of the joint
        /// number.
        /// </summary>
        private string _plateDescription;
        /// <summary>
        /// Fixed prefix of every interactive id built by RecalculateInteractiveId.
        /// </summary>
        private Guid _sourceDimensionId;

        /// <summary>text refid used to generate Web Preview interactive refids</summary>
        private int _refId;

        /// <summary>Reasons for creating this label</summary>
        private DimensionPointOptions _options;

        /// <summary>simple text shown in place of the joint number</summary>
        private string _simpleLabelText;

        /// <summary>text alignment of the simple label</summary>
        private uint _simpleLabelAlignment;

        /// <summary>angle of the simple label text</summary>
        private double _simpleLabelAngle;
        
        /// <summary>offset relative to the joint location where the simple text will appear</summary>
        private double _simpleLabelOffset;

        private TextStyle _textStyle;
        private RakedPosition _labelOrientation;
        private Vector2 _labelPosition;
        private Vector2 _labelOffset;
        /// <summary>
        /// Anchor point before any shift along the joint's line. Both leader line methods start
        /// their line here.
        /// </summary>
        private Vector2 _originalLabelPosition;
        /// <summary>
        /// Horizontal shift applied by ApplyBottomStepShift. Zero leaves positions unchanged.
        /// </summary>
        private double _bottomStepShift;
        private double _angle;
        private double _lineAngle;
        /// <summary>
        /// Set by RecalculateLabel. It holds the circle radius for circled joint numbers and half
        /// the smaller text extent for boxed ones. Draw reuses it to size and centre the circle.
        /// </summary>
        private double _radius;
        /// <summary>
        /// Working font cloned in InitialiseFont. RecalculateLabel and Draw set it back to null at
        /// their end, so it is only valid between those points.
        /// </summary>
        private Font _font;
        /// <summary>
        /// Holds the configured name, height and weight that InitialiseFont copies into every
        /// working font.
        /// </summary>
        private Font _logicalFont;
        private int _jointId;
        /// <summary>
        /// Per-plate data read by CreatePlateLabels and AddPlateOrientation. Both use the same
        /// index, so a plate's orientation marker comes from the entry at its own position.
        /// </summary>
        private List<PlateLabelInfo> _plateLabelInfos;
        private Rectangle _bounds;
        private Colour _textColour;
        private Colour _outlineColour;
        private bool _isPlated;
        private bool _displayPlateAngle;
        private bool _displayPlateName;
        private bool _displayPlateSize;
        /// <summary>
        /// Text origin of the first text. For hanger labels it is added to the start position; for
        /// every other label it is added to _mainPolygon[0]. Each RecalculateLabel branch sets it.
        /// </summary>
        private Vector2 _offset;
        /// <summary>
        /// Offset from _mainPolygon[0] to the first plate row's text, which sits right of the joint
        /// number by the number's width plus a space.
        /// </summary>
        private Vector2 _plateTextOffset;
        /// <summary>
        /// Corner of the joint number cell relative to _mainPolygon[0]. Draw uses its X for the
        /// vertical divider and its Y for where the divider steps across.
        /// </summary>
        private Vector2 _plateOffset;
        private LormeNix.Reporting.Utilities.MathHelper.LineEquation2 _line;
        private PlateOrientationStyle _plateOrientationStyle;
        private string _memberId;
        /// <summary>
        /// Stays null until UpdateHangers is called. CheckForHangerOrBracketDisplay reads its Count
        /// whenever hanger data display is on, so UpdateHangers must be called first in that case.
        /// </summary>
        private List<Hanger> _hangers;
        private bool _displayHangerData;
        /// <summary>
        /// Set only by the FontName setter; only when it is set does InitialiseFont replace the
        /// standard font's name.
        /// </summary>
        private bool _isFontNameOverriden;
        private bool _displayBracketOnly;
        private bool _displayJointNumber;
        private bool _showJointNumberAsLetter;
        private bool _isSpecialConnection;
        private bool _isInterior;
        private bool _drawBox;
        private bool _isBearingJoint;
        private Member _memberPolygon;
        private bool _isOpaqueOverridden;
        private bool _isDrawBoxOverridden;
        private bool _isForPlanDiagram;
        private bool _isInternalSupportLabel;
        private PlateLabelLayoutMode _plateLabelLayoutMode;
        #endregion

        #region Public Properties

        /// <summary>
        ///   Get/Set the id used to generate web preview interactive refids.
        /// </summary>
        public int RefId
        {  
            // Starts at -1 from the constructor. LogId formats it with two digits, so the default
            // prints as -01.
            get   
            {  
                return _refId;
            }  
            set   
            {  
                _refId = value;
            }  
        }


        /// <summary>
        /// Any non-whitespace value makes this a simple label. RecalculateLabel and Draw then show
        /// this text, untrimmed, in place of the joint number and apply the simple alignment, angle
        /// and offset. The text also wins over hanger mode.
        /// </summary>
        public string SimpleLabelText
        {
            get
            {
                return _simpleLabelText;
            }
            set
            {
                _simpleLabelText = value;
                
            }
        }

        /// <summary>
        /// Read only by AdjustCentreLabel. Values 0 and 8 move the label centre right, 2 and 10
        /// move it left, and any other value leaves it in place.
        /// </summary>
        public UInt32 SimpleLabelAlignment
        {
            get
            {
                return _simpleLabelAlignment;
            }
            set
            {
                _simpleLabelAlignment = value;

            }
        }

        /// <summary>
        /// Angle in degrees. A nonzero value rotates the box and text of an unplated simple label.
        /// For internal support labels it swaps the box's width and height and turns the text.
        /// </summary>
        public double SimpleLabelAngle
        {
            get
            {
                return _simpleLabelAngle;
            }
            set
            {
                _simpleLabelAngle = value;

            }
        }
        /// <summary>
        /// Distance in points along X from the label start to a simple label. RecalculateLabel
        /// converts it to world units before any alignment shift.
        /// </summary>
        public double SimpleLabelOffset
        {
            get
            {
                return _simpleLabelOffset;
            }
            set
            {
                _simpleLabelOffset = value;

            }
        }
        /// <summary>Collection of vertices and inverse curve bulges</summary>
        public Vector2Collection Polygon
        {
            get
            {
                return _mainPolygon;
            }
            set
            {
                // A replaced collection is kept, and the next RecalculateLabel clears and refills
                // whichever collection is held at that time.
                _mainPolygon = value;
            }
        }


        /// <summary>Returns whether there are any points in the label polygon</summary>
        public bool HasExtremities
        {
            get
            {
                // FindExtremity returns a zero vector for an empty polygon, so callers can use
                // this to tell a real extremity from that default.
                return _mainPolygon.Count > 0;
            }
        }


        /// <summary>True if a line should be displayed</summary>
        public bool DrawLeaderLine
        {
            get
            {
                return _drawLeaderLine;
            }
            set
            {
                _drawLeaderLine = value;
            }
        }


        /// <summary>True if the leader line is to the furthest part of the box when shown</summary>
        public bool StrechedLayoutLeaderLine
        {
            get
            {
                return _strechedLayoutLeaderLine;
            }
            set
            {
                _strechedLayoutLeaderLine = value;
            }
        }


        /// <summary>Should opaque text background be used?</summary>
        public bool UseOpaqueBackground
        {
            get
            {
                return _useOpaqueBackground;
            }
            set
            {
                _useOpaqueBackground = value;
            }
        }


        /// <summary>True if circular values should be used instead of boxed values</summary>
        public bool CircleValues
        {
            get
            {
                return _circleValues;
            }
            set
            {
                _circleValues = value;
            }
        }

        /// <summary>Text shown in place of the joint number when set</summary>
        public string PlateDescription
        {
            get
            {
                return _plateDescription;
            }
            set
            {
                _plateDescription = value;
            }
        }


        /// <summary>Get the position at wich to show the text</summary>
        public Vector2 LabelPosition
        {
            // Anchor in world units. RecalculateLabel and Draw add LabelOffset, converted from
            // points, to it to find where the box starts.
            get
            {
                return _labelPosition;
            }
            set
            {
                _labelPosition = value;
            }
        }


        /// <summary>Is the label positioned in the interior of the roof</summary>
        public bool IsInterior
        {
            get
            {
                return _isInterior;
            }
            set
            {
                _isInterior = value;
            }
        }


        /// <summary>The point for queries to check against</summary>
        public Vector2 QueryCoordinate
        {
            get
            {
                // Returns the bare anchor, with neither LabelOffset nor any layout shift applied.
                return _labelPosition;
            }
        }


        /// <summary>Gets/Sets the label offset position</summary>
        public Vector2 LabelOffset
        {
            // Held in points. RecalculateLabel and Draw convert it with ConvertPointsToWorldUnits,
            // and CalculateLabelOffsetPosition multiplies it by a points-to-units scale.
            get
            {
                return _labelOffset;
            }
            set
            {
                _labelOffset = value;
            }
        }

        /// <summary>Added due to shear line offsets</summary>
        public double BottomStepShift
        {
            get
            {
                return _bottomStepShift;
            }
            set
            {
                _bottomStepShift = value;
            }
        }


        /// <summary>Should plate name be displayed</summary>
        public bool DisplayPlateName
        {
            get
            {
                return _displayPlateName;
            }
            set
            {
                _displayPlateName = value;
            }
        }


        /// <summary>Should plate size be displayed</summary>
        public bool DisplayPlateSize
        {
            get
            {
                return _displayPlateSize;
            }
            set
            {
                _displayPlateSize = value;
            }
        }


        /// <summary>Get/Set the angle of the label</summary>
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
            }
        }


        /// <summary>Get/Set the angle of the line the joint lies on</summary>
        public double LineAngle
        {
            get
            {
                return _lineAngle;
            }
            set
            {
                _lineAngle = value;
            }
        }


        /// <summary>The joint id of the label source, if the label is source from a joint</summary>
        /// <remarks>Will be -1 if the label is not from a joint.</remarks>
        public int JointId
        {
            get
            {
                return _jointId;
            }
            set
            {
                // The interactive id contains the joint number, so it is rebuilt on change;
                // assigning the same value skips the rebuild. A value of -1 also makes
                // CheckForHangerOrBracketDisplay pick hanger labels over bracket labels.
                if (_jointId != value)
                {
                    _jointId = value;
                    RecalculateInteractiveId();
                }
            }
        }


        /// <summary>True if the label relates to a plated joint</summary>
        public bool IsPlated
        {
            get
            {
                return _isPlated;
            }
            set
            {
                _isPlated = value;
            }
        }


        /// <summary>The member the label relates to (if any)</summary>
        public string MemberId
        {
            get
            {
                return _memberId;
            }
            set
            {
                // The interactive id contains the upper-cased member id, so a changed value
                // rebuilds it; the comparison is ordinal and case-sensitive.
                if (_memberId != value)
                {
                    _memberId = value;
                    RecalculateInteractiveId();
                }
            }
        }


        /// <summary>Gets and set the General Orientation of a label</summary>
        public RakedPosition LabelOrientation
        {
            get
            {
                return _labelOrientation;
            }
            set
            {
                _labelOrientation = value;
            }
        }

        /// <summary>Get the radius of the circled label</summary>
        public double Radius
        {
            get
            {
                // Stays zero until RecalculateLabel lays out an unplated joint number label.
                return _radius;
            }
        }


        /// <summary>True if the plate angle should be displayed</summary>
        public bool IsPlateAngleVisible
        {
            get
            {
                return _displayPlateAngle;
            }
            set
            {
                _displayPlateAngle = value;
            }
        }


        /// <summary>Get/Set line that the label lies parallel with</summary>
        public LormeNix.Reporting.Utilities.MathHelper.LineEquation2 Line
        {
            get
            {
                return _line;
            }
            set
            {
                _line = value;
            }
        }


        /// <summary>Get/Set whether to show only the plate brackets</summary>
        public bool DisplayBracketOnly
        {
            get
            {
                return _displayBracketOnly;
            }
            set
            {
                _displayBracketOnly = value;
            }
        }


        /// <summary>Get/Set whether to show the joint number</summary>
        public bool DisplayJointNumber
        {
            get
            {
                return _displayJointNumber;
            }
            set
            {
                _displayJointNumber = value;
            }
        }


        /// <summary>Get/Set whether the joint number should be displayed as a letter - for email outputs</summary>
        public bool ShowJointNumberAsLetter
        {
            get
            {
                return _showJointNumberAsLetter;
            }
            set
            {
                _showJointNumberAsLetter = value;
            }
        }


        /// <summary>Get original postion of the label</summary>
        public Vector2 OrigLabelPosition
        {
            get
            {
                return _originalLabelPosition;
            }
        }


        /// <summary>Get/Set the font name to be used for the label</summary>
        public string FontName
        {
            get
            {
                // Reads the logical font, not the font in use. Unless the setter has been called,
                // drawing uses the output's standard font name rather than this one.
                return _logicalFont.Name;
            }
            set
            {
                // Setting the override flag is what makes InitialiseFont apply this name, and the
                // flag stays set for the life of the label.
                _isFontNameOverriden = true;
                _logicalFont.Name = value;
            }
        }


        /// <summary>Get/Set the text size in points drawn on the screen, before scaling with the world transform</summary>
        public double TextSize
        {
            get
            {
                // Copied into the working font's height on every InitialiseFont call, so a change
                // takes effect at the next RecalculateLabel or Draw.
                return _logicalFont.Height;
            }
            set
            {
                _logicalFont.Height = value;
            }
        }


        /// <summary>Get/Set the text weight</summary>
        public double TextWeight
        {
            get
            {
                // TextStyle.Bold raises weights below 700 to 700 in the working font only; the
                // value stored here is left as set.
                return _logicalFont.Weight;
            }
            set
            {
                _logicalFont.Weight = value;
            }
        }


        /// <summary>Get/Set the text colour - Used primarily in Label Check output.</summary>
        public Colour TextColour
        {
            get
            {
                return _textColour;
            }
            set
            {
                _textColour = value;
            }
        }

        /// <summary>Get/Set the text style</summary>
        public TextStyle TextStyle
        {
            get
            {
                return _textStyle;
            }
            set
            {
                _textStyle = value;
            }
        }


        /// <summary>True if Hanger data should be displayed (hardware support or on top chord)</summary>
        public bool DisplayHangerData
        {
            get
            {
                return _displayHangerData;
            }
            set
            {
                _displayHangerData = value;
            }
        }


        /// <summary>True if the label is angles for a special connection</summary>
        public bool IsSpecialConnection
        {
            get
            {
                return _isSpecialConnection;
            }
            set
            {
                _isSpecialConnection = value;
            }
        }


        /// <summary>Value to indicate whether the box needs to be drawn</summary>
        public bool DrawBoxStatus
        {
            get
            {
                // Also feeds UseCompactLayout. In the default layout mode, no box together with no
                // opaque background selects the compact layout.
                return _drawBox;
            }
            set
            {
                _drawBox = value;
            }
        }


        /// <summary>Get/Set the color of the label outline</summary>
        public Colour OutlineColour
        {
            get
            {
                return _outlineColour;
            }
            set
            {
                _outlineColour = value;
            }
        }


        /// <summary>Get/Set the plate name display mode</summary>
        public PlateOrientationStyle OrientationStyle
        {
            get
            {
                return _plateOrientationStyle;
            }
            set
            {
                _plateOrientationStyle = value;
            }
        }


        /// <summary>True if the label relates to a bearing joint with a bracket</summary>
        public bool IsBearingJoint
        {
            get
            {
                return _isBearingJoint;
            }
            set
            {
                _isBearingJoint = value;
            }
        }


        /// <summary>Get/Set the Member the label relates to</summary>
        public Member Member
        {
            get
            {
                return _memberPolygon;
            }
            set
            {
                _memberPolygon = value;
            }
        }


        /// <summary>True if the use opaque background state has been explicitly overridden</summary>
        public bool IsOpaqueOverridden
        {
            get
            {
                return _isOpaqueOverridden;
            }
            set
            {
                _isOpaqueOverridden = value;
            }
        }


        /// <summary>True if the draw box state has been explicitly overridden</summary>
        public bool IsDrawBoxOverridden
        {
            get
            {
                return _isDrawBoxOverridden;
            }
            set
            {
                _isDrawBoxOverridden = value;
            }
        }

        /// <summary>A label for use on the plan diagram</summary>
        public bool IsForPlanDiagram
        {
            get
            {
                return _isForPlanDiagram;
            }
            set
            {
                _isForPlanDiagram = value;
            }
        }

        /// <summary>Whether to display a label for an internal support rather than an external join</summary>
        public bool IsInternalSupportLabel
        {
            get
            {
                return _isInternalSupportLabel;
            }
            set
            {
                _isInternalSupportLabel = value;
            }
        }


        /// <summary>Gets and sets the layout mode for plate lists</summary>
        public PlateLabelLayoutMode PlateLabelLayoutMode
        {
            get
            {
                return _plateLabelLayoutMode;
            }
            set
            {
                // MultiRow and Compact force the layout either way. Any other value lets
                // UseCompactLayout decide from the box and background flags.
                _plateLabelLayoutMode = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>Default label consrtuctor</summary>
        public Label(Guid sourceDimensionId, DimensionPointOptions options) 
            : base(ArtefactType.Joint, 
                MovementConstraint.Movable, 
                canDelete: true, 
                canEditText: false)
        {
            // set the source dimension id as the basis of our interactive id
            Source = sourceDimensionId;
            // Source and this field take the same id. This field never changes afterwards and
            // prefixes every interactive id.
            _sourceDimensionId = sourceDimensionId;

            // Marks the ref id as unset; LogId prints it as -01 until a caller assigns one.
            _refId = -1;
            
            _options = options;

            // set default properties
            _textStyle = TextStyle.Plain;
            _labelPosition = new Vector2();
            _labelOffset = new Vector2();
            _originalLabelPosition = new Vector2();
            _angle = 0.0;
            _lineAngle = 0.0;
            // A joint id of -1 marks a label not taken from a joint. When hanger data is shown,
            // that makes CheckForHangerOrBracketDisplay choose hanger labels.
            _jointId = -1;
            _plateLabelInfos = new List<PlateLabelInfo>();
            _textColour = Colour.Black;
            _outlineColour = Colour.Black;
            _isPlated = false;
            _bounds = new Rectangle();
            _displayPlateAngle = false;
            _displayPlateName = false;
            _displayPlateSize = false;
            _isInterior = false;
            _labelOrientation = RakedPosition.Inside;
            _line = new LineEquation2();
            // The logical font starts as Arial at 8 points. Its name only reaches the drawn font
            // if FontName is set; its height and weight always do.
            _logicalFont = new Font("Arial", 8.0);
            _offset = new Vector2();
            _radius = 0.0;
            _mainPolygon = new Vector2Collection();
            _drawLeaderLine = false;
            _strechedLayoutLeaderLine = false;
            _displayHangerData = false;
            _isFontNameOverriden = false;
            _displayBracketOnly = false;
            _displayJointNumber = true;
            _showJointNumberAsLetter = false;
            _isSpecialConnection = false;
            _useOpaqueBackground = false;
            // Circled joint numbers, a drawn box and a visible joint number are on by default; the
            // other display flags start off.
            _circleValues = true;
            _drawBox = true;
            _plateOrientationStyle = PlateOrientationStyle.Words;
            _isBearingJoint = false;
            // At this point the member id is null and the joint id is -1, so the interactive id
            // built next is the source dimension id alone.
            _memberPolygon = null;

            // set the interactive id description based on our input data
            RecalculateInteractiveId();
        }
        #region Getters

        /// <summary>Calculate the position of the label, offset to the left or right</summary>
        public Vector2 CalculateLabelOffsetPosition(double scale)
        {
            // Example: position (100, 50), offset (2, 0) and scale 10 give (120, 50). The offset
            // is multiplied by the scale before adding, so the scale converts its points into the
            // position's units.
            Vector2 labelPosition = this._labelPosition + this._labelOffset * scale;
            return labelPosition;
        }


        public Vector2 CalculateLabelOffsetPosition()
        {
            return CalculateLabelOffsetPosition(OutputContext.LogicalUnitsPerPoint);
        }


        /// <summary>Calculate the distance from the label to the line it lies parallel with</summary>
        public double CalculateLabelOffsetDistance()
        {
            Vector2 labelOffsetPosition = this.CalculateLabelOffsetPosition();
            // The line helper's result carries a sign for the side of the line; FindExtremity
            // treats positive values as above _line and negative ones as below.
            double distance = Legacy.GetLineDistAbovePoint(_line, labelOffsetPosition);
            return distance;
        }
        #endregion

        #region Setters

        /// <summary>Update the original label position</summary>
        public void UpdateOriginalLabelPosition(Vector2 originalPosition)
        {
            // Sets the original and the current position to the same point. The overload below can
            // move the current one along a line.
            _originalLabelPosition = originalPosition;
            LabelPosition = originalPosition;
        }


        public void UpdateOriginalLabelPosition(
            Vector2 originalPosition, 
            double offset, 
            Vector2 startPoint, 
            Vector2 endPoint)
        {
            // The original position is stored before any shift, so leader lines run from the
            // unshifted point to the shifted label.
            _originalLabelPosition = originalPosition;

            // Offsets of magnitude 1.0 or less are ignored and the current position stays on the
            // original point. Larger offsets move it along the start-to-end line by the offset.
            if (Math.Abs(offset) > 1.0)
            {
                Legacy.ShiftPointAlongLine(ref originalPosition, startPoint, endPoint, offset);
            }

            LabelPosition = originalPosition;
        }


        /// <summary>Updates the plate description and plate name at the joint location.</summary>
        public void UpdatePlateInfoData(List<PlateLabelInfo> data)
        {
            // Copies the list, so later changes to the caller's list do not reach this label. A
            // null argument throws from the List constructor.
            _plateLabelInfos = new List<PlateLabelInfo>(data);
        }


        /// <summary>Calculate the height of the label based on the orientation of the dimensions</summary>
        public double CalculateHeight(DimensionOrientation dimensionOrientation)
        {
            // Measures the label's extent across the dimension direction. Roof and Up use the X
            // span between the leftmost and rightmost vertices, Left and Right use the Y span, and
            // slope orientations use the spread of distances from _line. Other orientations leave
            // both at zero and return 0. Example: with Up and vertices spanning X 10 to 40, the
            // result is |10 - 40| = 30.
            double max = 0.0;
            double min = 0.0;

            switch (dimensionOrientation)
            {
                case DimensionOrientation.Roof:
                case DimensionOrientation.Up:
                    max = FindExtremity(ExtremityType.Leftmost).X;
                    min = FindExtremity(ExtremityType.Rightmost).X;
                    break;

                case DimensionOrientation.Left:
                case DimensionOrientation.Right:
                    max = FindExtremity(ExtremityType.Topmost).Y;
                    min = FindExtremity(ExtremityType.Bottommost).Y;
                    break;

                case DimensionOrientation.Slope:
                case DimensionOrientation.LeftSlope:
                case DimensionOrientation.RightSlope:
                    // For slopes the extremities carry signed distances from _line in X. Example:
                    // distances 3 and -5 make -5 the furthest and 3 the closest, giving |-5 - 3| =
                    // 8, the width across the line.
                    max = FindExtremity(ExtremityType.Furthest).X;
                    min = FindExtremity(ExtremityType.Closest).X;
                    break;
            }

            return Math.Abs(max - min);
        }


        /// <summary>Finds one of the extremities in the label</summary>
        /// <param name="extremityType">Extremity to find</param>
        /// <returns>Position of the extemity. For partial label extremitites the distance to the line is returned</returns>
        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            // Distance cases return their value in X and leave Y at zero; position cases return
            // the whole vertex. On an empty polygon the loop does not run and the zero vector is
            // returned.
            Vector2 result = new Vector2();
            bool firstPass = false;

            // only use the main part of the polygon, not the leader line
            int vertexCount = Math.Min(3, _mainPolygon.Count - 1);
            // The loop covers indices 0 to Math.Min(3, Count - 1), so at most the four box corners
            // are checked. For a single-vertex polygon only index 0 is checked.
            for (int i = 0; i <= vertexCount; i++)
            {
                Vector2 vertex = _mainPolygon[i];

                switch (extremityType)
                {
                    case ExtremityType.Closest:
                        // get the closest label vertex to _line
                        double distance = Legacy.GetLineDistAbovePoint(_line, vertex);

                        // firstPass makes the first vertex the starting best value, so no sentinel
                        // is needed.
                        if (!firstPass)
                        {
                            firstPass = true;
                            result.X = distance;
                        }
                        else if (Math.Abs(distance) < Math.Abs(result.X))
                        {
                            result.X = distance;
                        }
                        break;


                    case ExtremityType.Furthest:
                        // get the furthest label vertex from _line
                        distance = Legacy.GetLineDistAbovePoint(_line, vertex);

                        if (!firstPass)
                        {
                            firstPass = true;
                            result.X = distance;
                        }
                        else if (Math.Abs(distance) > Math.Abs(result.X))
                        {
                            result.X = distance;
                        }
                        break;


                    case ExtremityType.OffsetAbove:
                        // get the highest line dist above _line + offset
                        distance = Legacy.GetLineDistAbovePoint(_line, vertex);
                        double offset = 0.0;
                        distance -= offset;

                        // Only vertices strictly above the line, with a positive distance, count
                        // here. If none are above, the result stays at zero.
                        if (distance > 0.0)
                        {
                            if (!firstPass)
                            {
                                firstPass = true;
                                result.X = distance;
                            }
                            else if (distance > result.X)
                            {
                                result.X = distance;
                            }
                        }
                        break;


                    case ExtremityType.OffsetBelow:
                        // get the lowest line dist below _line + offset
                        distance = Legacy.GetLineDistAbovePoint(_line, vertex);
                        offset = 0.0;
                        distance -= offset;

                        // Mirror of the case above: only vertices strictly below the line count,
                        // and the most negative distance wins.
                        if (distance < 0.0)
                        {
                            if (!firstPass)
                            {
                                firstPass = true;
                                result.X = distance;
                            }
                            else if (distance < result.X)
                            {
                                result.X = distance;
                            }
                        }
                        break;


                    case ExtremityType.Leftmost:
                        if (!firstPass)
                        {
                            firstPass = true;
                            result = vertex;
                        }
                        else if (vertex.X < result.X)
                        {
                            result = vertex;
                        }
                        break;


                    case ExtremityType.Rightmost:
                        if (!firstPass)
                        {
                            firstPass = true;
                            result = vertex;
                        }
                        else if (vertex.X > result.X)
                        {
                            result = vertex;
                        }
                        break;


                    // Topmost picks the smallest Y, so this code treats Y as growing downward. The
                    // default case below picks the largest Y.
                    case ExtremityType.Topmost:
                        if (!firstPass)
                        {
                            firstPass = true;
                            result = vertex;
                        }
                        else if (vertex.Y < result.Y)
                        {
                            result = vertex;
                        }
                        break;


                    // Handles Bottommost and any other extremity type not listed above.
                    default:
                        if (!firstPass)
                        {
                            firstPass = true;
                            result = vertex;
                        }
                        else if (vertex.Y > result.Y)
                        {
                            result = vertex;
                        }
                        break;
                }
            }

            return result;
        }


        /// <summary>Initialise the font for measurement and displaying.</summary>
        /// <param name="output"></param>
        public void InitialiseFont(OutputContext output)
        {
            Font mainFont;
            // Starts from the output's standard font each time, so the working font is rebuilt
            // from scratch and only the logical settings carry over.
            output.GetFont(out mainFont, FontList.Standard);

            if (_isFontNameOverriden)
            {
                mainFont.Name = _logicalFont.Name;
            }

            // Height and weight always come from the logical font, whatever the standard font had.
            mainFont.Height = _logicalFont.Height;
            mainFont.Weight = _logicalFont.Weight;

            // Each listed style sets all three decoration flags, so a style from an earlier call
            // does not linger. A TextStyle value that is not listed keeps the standard font's
            // flags.
            switch (_textStyle)
            {
                case TextStyle.Plain:
                    mainFont.IsItalic = false;
                    mainFont.IsUnderlined = false;
                    mainFont.IsStrikeThrough = false;
                    break;

                case TextStyle.Bold:
                    mainFont.IsItalic = false;
                    mainFont.IsUnderlined = false;
                    mainFont.IsStrikeThrough = false;

                    // Bold only raises the weight; a logical weight already at or above 700 is
                    // kept.
                    if (mainFont.Weight < 700.0)
                    {
                        mainFont.Weight = 700.0;
                    }
                    break;

                case TextStyle.Italic:
                    mainFont.IsItalic = true;
                    mainFont.IsUnderlined = false;
                    mainFont.IsStrikeThrough = false;
                    break;

                case TextStyle.Underline:
                    mainFont.IsItalic = false;
                    mainFont.IsUnderlined = true;
                    mainFont.IsStrikeThrough = false;
                    break;
            }

            // The clone becomes both _font and the output's current font. Draw later sets
            // _font.Angle for angled simple and internal support labels.
            _font = mainFont.Clone() as Font;

            output.CurrentFont = _font;
            output.TextAlign = 0;
        }

        /// <summary>Recalculate the geometry for the label</summary>
        public void RecalculateLabel(OutputContext output)
        {
            // Must run first, because every CalculateTextExtent call below measures with the font
            // selected here.
            this.InitialiseFont(output);
            bool displayingHangerLabels;
            bool displayingBracketLabels;

            this.CheckForHangerOrBracketDisplay(out displayingHangerLabels, out displayingBracketLabels);


            string jointnoText = string.Empty;
            bool isSimpleLabel = false;
            bool useCompactLayout = UseCompactLayout();

            // Plate rows are built before the joint number text, because the compact spacing below
            // depends on whether any rows exist.
            List<string> plateCoreText = CreatePlateLabels(useCompactLayout);

            if (!string.IsNullOrWhiteSpace(_simpleLabelText))
            {
                isSimpleLabel = true;
                jointnoText = _simpleLabelText;
            }


            else if (!displayingHangerLabels && _displayJointNumber)
            {

                jointnoText = FormatJointNumber(_jointId, _showJointNumberAsLetter, this._plateDescription);

                // FormatJointNumber pads with spaces. The compact layout removes them, but keeps
                // one trailing space when no box is drawn and plate rows follow, so the number
                // stays apart from the first plate on its row.
                if (useCompactLayout)
                {
                    if (_drawBox || plateCoreText.Count == 0)
                    {
                        jointnoText = jointnoText.Trim();
                    }
                    else
                    {
                        jointnoText = jointnoText.Trim() + " ";
                    }
                }
            }

            // calculate the size of the joint number text
            Size jointNo;
            // Hanger labels show no joint number, so its size stays empty.
            if (!displayingHangerLabels)
            {
                jointNo = output.CalculateTextExtent(jointnoText);
            }
            else
            {
                jointNo = new Size();
            }

            // calculate the size of the plate name text
            string plateNameText = string.Empty;
            Size plateName;

            // Measures the first row: the hanger id in hanger mode, otherwise the first plate
            // string. The result is only used to size the hanger box.
            if (plateCoreText.Count == 0 && !displayingHangerLabels)
            {
                plateName = new Size();
            }
            else if (displayingHangerLabels)
            {
                // Hanger mode implies at least one hanger, because CheckForHangerOrBracketDisplay
                // enables it only when _hangers has entries.
                plateNameText = _hangers[0].Id;
                plateName = output.CalculateTextExtent(plateNameText);
            }
            else
            {
                plateName = output.CalculateTextExtent(plateCoreText[0]);
            }

            // calculate the strings to be displayed in the bracket array
            List<string> bracketText = CreateBracketLabels(displayingBracketLabels, useCompactLayout);

            // calculate the width of a space character
            Size size = output.CalculateTextExtent(" ");
            // The width and height of a single space set the padding, row height and text insets
            // used by the branches below.
            size.Scale(1.0 / output.EffectiveWorldUnitsScale);

            // scale the joint number and plate name text sizes back to device independant values
            plateName.Scale(1.0 / output.EffectiveWorldUnitsScale);
            jointNo.Scale(1.0 / output.EffectiveWorldUnitsScale);

            // adjust the label flag because bracket labels still need to be visable if plate labels are hidden for displayBracketOnly=true
            if ((!_displayPlateName && !_displayPlateSize) && !displayingBracketLabels)
            {
                // This clears the flag on the label itself, not just for this layout, so Draw also
                // takes the unplated path. It stays false until IsPlated is set again.
                _isPlated = false;
            }

            // Start point in world units: the anchor plus LabelOffset converted from points. Draw
            // computes the same point and also adds InteractivePositionDelta.
            Vector2 startPosition = _labelPosition + output.ConvertPointsToWorldUnits(_labelOffset);

            bool circled;

            if (isSimpleLabel)
            {
                // Simple labels move along X by SimpleLabelOffset, converted from points, before
                // any alignment shift.
                double simpleLabelOffset = output.ConvertPointsToWorldUnits(SimpleLabelOffset);
                // offset at joint location as default
                startPosition += new Vector2(simpleLabelOffset, 0);
            }

            // Circled layouts set their world bounds from a single point instead of the polygon,
            // so this flag makes the end of the method skip the polygon bounds update.
            circled = false;

            if (IsInternalSupportLabel)
            {
                double padding = output.ConvertPointsToWorldUnits(_innerSupportPaddingPoints);

                // Example: text 20 by 10 units with padding 1 becomes 22 by 12, giving half
                // extents (11, 6).
                jointNo.Width += padding * 2.0;
                jointNo.Height += padding * 2.0;

                Vector2 offset = jointNo.AsVector / 2.0;
                _offset = offset * -1.0;

                Vector2 adjustedOffset;

                // Unrotated text sits one padding in from the top-left corner. For any nonzero
                // angle the half extents are swapped, making the example box 12 wide and 22 high.
                // The text then starts at (padding, width - padding) from the corner, here (1,
                // 21).
                if (_simpleLabelAngle == 0.0)
                {
                    adjustedOffset = offset;
                    _offset = new Vector2(padding, padding);
                }
                else
                {
                    adjustedOffset = new Vector2(offset.Y, offset.X);
                    _offset = new Vector2(padding, offset.X * 2.0 - padding);
                }

                // Example: with alignment 0 or 8 and a start of (100, 50), the centre moves to
                // (111, 50), so the box spans X 100 to 122 and its left edge sits on the start
                // point. Alignment 2 or 10 puts the right edge there instead.
                Vector2 orginAdjusted = AdjustCentreLabel(startPosition, adjustedOffset.X);
                Vector2 topLeft = orginAdjusted - adjustedOffset;
                Vector2 bottomRight = orginAdjusted + adjustedOffset;

                UpdateMainPolygon(topLeft, bottomRight);
            }
            else if (displayingHangerLabels && !string.IsNullOrEmpty(plateNameText))
            {
                // Hanger text is inset half a space from the left and an eighth of a space height
                // from the top. The box is one space wider than the id and a quarter taller than
                // it.
                _offset = new Vector2(size.Width / 2.0, size.Height / 8.0);

                Vector2 topLeft = startPosition;
                Vector2 bottomRight = startPosition.Add(new Vector2(plateName.Width + size.Width, plateName.Height * 1.25));
                UpdateMainPolygon(topLeft, bottomRight);
            }
            else if (!_isPlated && !displayingBracketLabels)
            {
                if (_displayJointNumber)
                {
                    // Half extents of the measured joint number, used as the distance from the
                    // centre to each box edge.
                    Vector2 offset = jointNo.AsVector / 2.0;


                    Vector2 adjustedOffset;
                    Vector2 topLeft;
                    Vector2 bottomRight;

                    if (_circleValues)
                    {
                        // The radius is the length of the half-extent vector, so the circle passes
                        // through the corners of the text box. Example: text 12 by 8 gives half
                        // extents (6, 4) and radius sqrt(52), about 7.21.
                        this._radius = offset.Magnitude;
                        adjustedOffset = new Vector2(this._radius, this._radius);

                        startPosition = ApplyBottomStepShift(startPosition, this._radius);
                        Vector2[] polygon = { startPosition + adjustedOffset };
                        WorldOrigin = startPosition;
                        // World bounds come from startPosition as the origin plus one corner
                        // point, without computing vertices. The square polygon built below is
                        // still stored for Draw and for the leader lines.
                        UpdateWorldBounds(polygon, false);           // false means don't calculate verticies

                        circled = true;
                        // This text offset centres the text box inside the square. In the example
                        // it is (7.21 - 6, 7.21 - 4), about (1.21, 3.21).
                        _offset = adjustedOffset - offset;
                    }

                    else
                    {
                        // For boxes the radius is the smaller half extent, 4 for 12 by 8 text;
                        // padding is added afterwards on each side.
                        this._radius = Math.Min(offset.X, offset.Y);
                        double pad = output.ConvertPointsToWorldUnits(_boxPaddingPoints);

                        adjustedOffset = offset;
                        adjustedOffset.X += pad;
                        adjustedOffset.Y += pad;

                        _offset = new Vector2(pad, pad);
                        // A bottom-step shift here moves the label an extra half text width plus
                        // two paddings beyond the shift itself.
                        startPosition = ApplyBottomStepShift(startPosition, offset.X + (pad * 2.0));
                    }

                    Vector2 orginAdjusted;
                    // Only simple labels go through alignment; other labels stay centred on the
                    // start point.
                    if (isSimpleLabel)
                    {
                        orginAdjusted = AdjustCentreLabel(startPosition, adjustedOffset.X);
                    }
                    else
                    {
                        orginAdjusted = startPosition;
                    }

                    // The box is centred on the adjusted origin and reaches out by the padded half
                    // extents on each side.
                    topLeft = orginAdjusted - adjustedOffset;
                    bottomRight = orginAdjusted + adjustedOffset;

                    UpdateMainPolygon(topLeft, bottomRight);
                    // Rotation is about topLeft, which stays fixed as _mainPolygon[0]. Each vertex
                    // moves by the standard 2-D rotation of its offset from that corner.
                    if (isSimpleLabel && _simpleLabelAngle != 0)
                    {
                        // legacy code should be 2-Dimension rotation 
                        double radians = LormeNix.Reporting.Utilities.MathHelper.Angle.DegreesToRadians(_simpleLabelAngle);
                        double cos = Math.Cos(radians);
                        double sin = Math.Sin(radians);
                        for (int i = 0; i < _mainPolygon.Count; ++i)
                        {
                            Vector2 v = _mainPolygon[i];
                            double x = topLeft.X + (cos * (v.X - topLeft.X) - sin * (v.Y - topLeft.Y));
                            double y = topLeft.Y + (sin * (v.X - topLeft.X) + cos * (v.Y - topLeft.Y));
                            _mainPolygon[i] = new Vector2(x, y);
                        }

                        // The text origin is rotated the same way so it keeps its place inside the
                        // box. Example: at 90 degrees an offset of (1, 1) becomes about (-1, 1).
                        Vector2 relativeTextingPosition = topLeft + _offset; 

                        double textX = topLeft.X + (cos * (relativeTextingPosition.X - topLeft.X) - sin * (relativeTextingPosition.Y - topLeft.Y));
                        double textY = topLeft.Y + (sin * (relativeTextingPosition.X - topLeft.X) + cos * (relativeTextingPosition.Y - topLeft.Y));

                        Vector2 rotatedTextingPosition = new Vector2(textX, textY);
                        // Because _mainPolygon[0] is the fixed corner, the stored offset is simply
                        // the rotated one.
                        _offset = rotatedTextingPosition - _mainPolygon[0];
                    }

                }
            }
            else if (_displayJointNumber || plateCoreText.Count > 0 || bracketText.Count > 0)
            {
                // At least one row is always reserved, so a joint number with no plates or
                // brackets still gets a box.
                int rowCount = Math.Max(1, plateCoreText.Count + bracketText.Count);
                // Each row is one space high in the compact layout and 1.25 spaces high otherwise.
                double jointNoHeight = rowCount * (size.Height * (useCompactLayout ? 1.0 : 1.25));
                // Width the joint number takes on the first row, plus a separating space when not
                // compact. It is zero when the number is hidden.
                double spareWidth = _displayJointNumber ? jointNo.Width + (useCompactLayout ? 0.0 : size.Width) : 0.0;

                double maximumWidth = spareWidth;
                double extraWidth = spareWidth;

                

                // Only the first row shares its line with the joint number, so extraWidth is added
                // once and then cleared. When there are no plate rows, the first bracket row
                // receives it instead.
                foreach (string plate in plateCoreText)
                {
                    Size plateSize = output.CalculateTextExtent(plate);
                    plateSize.Scale(1.0 / output.EffectiveWorldUnitsScale);

                    double plateWidth = plateSize.Width + extraWidth;
                    extraWidth = 0.0;

                    if (plateWidth > maximumWidth)
                        maximumWidth = plateWidth;
                }

                foreach (string plate in bracketText)
                {
                    Size plateSize = output.CalculateTextExtent(plate);
                    plateSize.Scale(1.0 / output.EffectiveWorldUnitsScale);

                    double plateWidth = plateSize.Width + extraWidth;
                    extraWidth = 0.0;

                    if (plateWidth > maximumWidth)
                        maximumWidth = plateWidth;
                }

                // Example, non-compact: a space of 4 by 10, joint number width 12, plate rows 30
                // and 40 wide. spareWidth is 16 and the rows need 46 and 40, so 46 plus a trailing
                // space gives width 50, and two rows give height 25.
                maximumWidth += useCompactLayout ? 0.0 : size.Width;

                Vector2 topLeft = startPosition;
                Vector2 bottomRight = new Vector2(startPosition.X + maximumWidth, startPosition.Y + jointNoHeight);
                UpdateMainPolygon(topLeft, bottomRight);

                // Text inset: none in the compact layout, otherwise half a space from the left and
                // an eighth of a space height from the top.
                _offset = useCompactLayout ? Vector2.Origin : new Vector2(size.Width / 2.0, size.Height / 8.0);
                _plateTextOffset = _offset;
                // Plate text starts past the joint number, at _offset.X + spareWidth, which is 18
                // in the example above.
                _plateTextOffset.X += spareWidth;

                _plateOffset = _offset;
                // In the non-compact layout the joint number cell's right edge lies half a space
                // before the plate text, at 16 in the example.
                _plateOffset.X += spareWidth - (useCompactLayout ? 0.0 : size.Width * 0.5);

                // With one row the cell spans the full height, so Draw's divider runs to the
                // bottom edge and no step is drawn. With more rows the cell ends just below the
                // first row.
                if (rowCount == 1)
                {
                    _plateOffset.Y = jointNoHeight;
                }
                else
                {
                    _plateOffset.Y += size.Height * (useCompactLayout ? 1.0 : 1.125);
                }

                Vector2 adjustment;

                // The box is then moved by a translation taken from its own vertices: [0].Y -
                // [1].Y is minus the height and [1].X - [2].X is minus the width.
                if (IsForPlanDiagram)
                {
                    // Plan labels are centred horizontally on the start point. For any orientation
                    // other than the enum's default value they are also moved by minus the height.
                    double lengthWidth = maximumWidth / 2;
                    if (_labelOrientation != default(RakedPosition))
                    {
                        adjustment = new Vector2(-lengthWidth, (_mainPolygon[0].Y - _mainPolygon[1].Y));
                    }
                    else
                    {
                        adjustment = new Vector2(-lengthWidth, 0.0);
                    }
                }
                else
                {
                    switch (_labelOrientation)
                    {
                        // For Outside, a line angle from 0 to 90 on a non-special connection moves
                        // the box by minus its height only. Every other case moves it by minus
                        // both its width and height.
                        case RakedPosition.Outside:
                            if (!_isSpecialConnection && _lineAngle >= 0.0 && _lineAngle <= 90.0)
                            {
                                adjustment = new Vector2(0.0, _mainPolygon[0].Y - _mainPolygon[1].Y);
                            }
                            else
                            {
                                adjustment = new Vector2(_mainPolygon[1].X - _mainPolygon[2].X, _mainPolygon[0].Y - _mainPolygon[1].Y);
                            }
                            break;
                        // For any other orientation, a line angle from 0 to 90 on a non-special
                        // connection moves the box by minus its width. Otherwise the box stays
                        // where it was built.
                        default:
                            if (!_isSpecialConnection && _lineAngle >= 0.0 && _lineAngle <= 90.0)
                            {
                                adjustment = new Vector2(_mainPolygon[1].X - _mainPolygon[2].X, 0.0);
                            }
                            else
                            {
                                adjustment = new Vector2(0.0, 0.0);

                            }
                            break;
                    }
                }

                
                if (adjustment.X != 0.0 || adjustment.Y != 0.0)
                {
                    _mainPolygon.Translate(adjustment);
                }
            }

            // Non-circled layouts take their world bounds from the polygon, with its vertices
            // calculated.
            if (!circled)
            {
                this.UpdateWorldBounds(this._mainPolygon, true);
            }

            // Releases the working font. _font is null afterwards, so only code that calls
            // InitialiseFont again may use it.
            output.SelectStockObject(StockObject.SystemFont);
            _font = null;
        }


        /// <summary>Draw the label</summary>
        public override void Draw(OutputContext output)
        {
            // let the base class do its normal eip processing as well
            base.Draw(output);

            // A deleted label still gets the base class processing above but draws nothing.
            if (IsDeleted)
            {
                return;
            }

            // The font is set up again with the same settings RecalculateLabel used, so
            // measurements here match the stored layout.
            this.InitialiseFont(output);
            output.TextColour = _textColour;
            // calculate the start position
            Vector2 startPosition = this._labelPosition + InteractivePositionDelta;
            // Unlike the polygon, startPosition includes InteractivePositionDelta. Only the hanger
            // text and the circle are placed from it.
            startPosition += output.ConvertPointsToWorldUnits(this._labelOffset);

            // determine if we are drawing hangers or brackets
            bool displayingHangerLabels;
            bool displayingBracketLabels;
            this.CheckForHangerOrBracketDisplay(out displayingHangerLabels, out displayingBracketLabels);

            bool successiveLabelCompactLayout = UseCompactLayout();

            // calculate the strings to be displayed in the joint number label
            string jointnoText = string.Empty;
            bool simpleLabel = false;
            if (!string.IsNullOrWhiteSpace(this._simpleLabelText)) 
            {
                jointnoText = this._simpleLabelText;
                simpleLabel = true;
            }
            else if (!displayingHangerLabels && this._displayJointNumber)
            {
                jointnoText = FormatJointNumber(this._jointId, this._showJointNumberAsLetter, this._plateDescription);

                // The compact layout removes every padding space from the number here.
                if (successiveLabelCompactLayout)
                {
                    jointnoText = jointnoText.Trim();
                }
            }
           

            // calculate the strings to be displayed in the plate name array
            List<string> plateCoreText = CreatePlateLabels(successiveLabelCompactLayout);

            // calculate the strings to be displayed in the bracket array
            List<string> bracketText = CreateBracketLabels(displayingBracketLabels, successiveLabelCompactLayout);

            // The branches test the same cases, in the same order, as RecalculateLabel and rely on
            // the polygon and offsets it stored.
            if (IsInternalSupportLabel)
            {
                if (_drawBox)
                {
                    output.SelectPen(PenList.Dimension, _outlineColour);

                    // With an opaque background, the box is filled white and drawn with the
                    // selected outline pen; otherwise only the outline is drawn.
                    if (_useOpaqueBackground)
                    {
                        output.CurrentBrush = new SolidBrush(Colour.White);
                        output.DrawWorldPolygon(_mainPolygon);
                    }
                    else
                    {
                        output.DrawWorldLinePolygon(_mainPolygon);
                    }
                }
                else
                {
                    // Without a box, the opaque setting is handed to the output as a text
                    // background instead.
                    output.IsOpaque = _useOpaqueBackground;
                }

                // The text angle follows the simple label angle only when it is nonzero; the box
                // was already laid out with swapped sides for that case.
                if (this._simpleLabelAngle != 0)
                {
                    _font.Angle = this._simpleLabelAngle;
                }

                Vector2 position = _mainPolygon[0] + _offset;
                output.DrawWorldText(position.X, position.Y, jointnoText);
            }
            else if (displayingHangerLabels && this._hangers.Count > 0)
            {
                // Only the first hanger's id is shown, matching the size RecalculateLabel
                // measured.
                string hangerText = this._hangers[0].Id;

                if (_drawBox)
                {
                    output.SelectPen(PenList.Dimension, _outlineColour);

                    if (_useOpaqueBackground)
                    {
                        output.CurrentBrush = new SolidBrush(Colour.White);
                    }

                    // The box is drawn with whichever brush is current; it is white only when the
                    // opaque background is on.
                    output.DrawWorldPolygon(_mainPolygon);
                }
                else if (_useOpaqueBackground)
                {
                    output.IsOpaque = true;
                }

                Vector2 position = startPosition + _offset;
                output.DrawWorldText(position.X, position.Y, hangerText);

                if (_drawLeaderLine)
                {
                    output.SelectPen(PenList.Dimension, _outlineColour);
                    DrawLeaderLineToBox(output);
                }
            }
            else if (!this._isPlated && !displayingBracketLabels)
            {
                if (this._displayJointNumber)
                {
                    // For joint numbers the white fill comes from the shape itself, so text
                    // opacity is turned off and a white brush is selected.
                    if (_useOpaqueBackground)
                    {
                        output.IsOpaque = false;

                        output.CurrentBrush = new SolidBrush(Colour.White);
                    }

                    output.SelectPen(PenList.Dimension, _outlineColour);

                    if (this._circleValues)
                    {
                        // Simple circled labels move by the radius according to their alignment.
                        // Other circled labels get the bottom-step shift with the radius as the
                        // extra amount, as in RecalculateLabel.
                        if (simpleLabel)
                        {
                            startPosition = AdjustCentreLabel(startPosition, this._radius);
                        }

                        else
                        {
                            startPosition = ApplyBottomStepShift(startPosition, this._radius);
                        }


                        // The circle size is passed as a diameter in points, converted from twice
                        // the world-unit radius.
                        output.DrawWorldCircle(startPosition,
                            output.ConvertWorldUnitsToPoints(this._radius * 2.0));
                        output.SelectStockObject(StockObject.NullBrush);
                    }
                    else if (_drawBox)
                    {

                        output.DrawWorldPolygon(_mainPolygon);
                    }
                    else
                    {
                        // With neither a circle nor a box, the opaque setting becomes a text
                        // background.
                        output.IsOpaque = _useOpaqueBackground;
                    }
                                        
                    if (simpleLabel)
                    {
                        // The angle is set even when it is zero, so a simple label's text follows
                        // SimpleLabelAngle exactly.
                        _font.Angle = this._simpleLabelAngle;
                    }
                    Vector2 position = _mainPolygon[0] + _offset;
                    output.DrawWorldText(position.X, position.Y, jointnoText);

                    if (this._drawLeaderLine)
                    {
                        // This path always uses the circle leader geometry, whether a circle or a
                        // box was drawn.
                        DrawLeaderLineToCircle(output);
                    }
                }
            }
            else if (_displayJointNumber || plateCoreText.Count > 0 || bracketText.Count > 0)
            {
                if (_drawBox)
                {
                    if (_useOpaqueBackground)
                    {
                        output.CurrentBrush = new SolidBrush(Colour.White);
                    }

                    output.SelectPen(PenList.Dimension, _outlineColour);
                    output.DrawWorldPolygon(_mainPolygon);

                    // right align the plate name box whatever the labeloffset is
                    if (Tolerance.IsGreaterThan(_plateOffset.X, _offset.X, 0.001))
                    {
                        // Divider: drawn only when spareWidth exceeds the half-space correction,
                        // i.e. when a joint number takes width on the first row. A vertical line
                        // at the cell's right edge runs from the top down _plateOffset.Y.
                        Vector2 start = _mainPolygon[0];
                        start.X += _plateOffset.X;
                        Vector2 end = start;
                        end.Y += _plateOffset.Y;

                        output.MoveToWorldPosition(start);
                        output.DrawWorldLineTo(end);

                        // If that line stops above the bottom edge, a horizontal line from the
                        // left edge meets it, forming a step around the joint number cell. In the
                        // compact layout the step sits at 95% of the cell height, and the vertical
                        // line's end is raised to match.
                        if (Tolerance.IsLessThan(end.Y, _mainPolygon[1].Y, 0.001))
                        {
                            double stairWidth;
                            if (successiveLabelCompactLayout)
                            {
                                stairWidth = _plateOffset.Y * 0.95;
                                end.Y = start.Y + stairWidth;
                            }
                            else
                            {
                                stairWidth = _plateOffset.Y;
                            }

                            start = _mainPolygon[0];
                            start.Y += stairWidth;

                            output.MoveToWorldPosition(start);
                            output.DrawWorldLineTo(end);
                        }
                    }
                }
                else if (_useOpaqueBackground)
                {
                    //We need these overriden since they affect the drawing of the polygon.
                    output.CurrentPen = null;
                    // Without a box, the opaque background is drawn as a white fill with no
                    // outline, so the plate text stays readable over the diagram.
                    output.CurrentBrush = new SolidBrush(Colour.White);
                    output.DrawWorldPolygon(_mainPolygon);
                }

                output.SelectStockObject(StockObject.NullBrush);
                output.SelectPen(PenList.Dimension, _textColour);
                Vector2 position = _mainPolygon[0] + _offset;
                if (_displayJointNumber)
                {
                    output.DrawWorldText(position.X, position.Y, jointnoText);
                }
                Size size = output.CalculateTextExtent(" ");
                size.Scale(1.0 / output.EffectiveWorldUnitsScale);

                double x = position.X;
                double cySpace = size.Height * (successiveLabelCompactLayout ? 1.0 : 1.25);

                // The first plate row starts right of the joint number. Later rows return to the
                // joint number's X and step down by one row height.
                position = _mainPolygon[0] + _plateTextOffset;

                if (plateCoreText.Count > 0)
                {
                    output.DrawWorldText(position.X, position.Y, plateCoreText[0]);
                    position.X = x;
                    position.Y += cySpace;

                    for (int index = 1; index < plateCoreText.Count; index++)
                    {
                        output.DrawWorldText(position.X, position.Y, plateCoreText[index]);
                        position.Y += cySpace;
                    }
                }

                if (displayingBracketLabels)
                {
                    // With no plate rows, the first bracket takes the first row beside the joint
                    // number, and later brackets go back to the left column.
                    bool firstBracket = plateCoreText.Count == 0;

                    foreach (string bracket in bracketText)
                    {
                        output.DrawWorldText(position.X, position.Y, bracket);
                        if (firstBracket)
                        {
                            position.X = x;
                            firstBracket = false;
                        }
                        position.Y += cySpace;
                    }
                }

                output.SelectStockObject(StockObject.NullBrush);
                if (this._drawLeaderLine)
                {
                    DrawLeaderLineToBox(output);
                }
            }

            // Resets font, text colour, opacity, pen and brush so the next item drawn starts from
            // a neutral output state.
            output.SelectStockObject(StockObject.SystemFont);
            _font = null;

            output.TextColour = Colour.Black;
            output.IsOpaque = false;
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }
        #endregion

        /// <summary>
        /// Builds joint number text padded with a space on each side, and a non-empty plate
        /// description wins over the number. Numbers above 1000 drop 1000 and gain a star, e.g.
        /// 1005 gives " 5* ". As letters, 1 to 26 map to A to Z and 27 to 52 to AA to AZ, e.g. 28
        /// gives " AB ". Higher numbers become " ** ", or " *** " with a star.
        /// </summary>
        public static string FormatJointNumber(int jointNumber, bool showJointNumberAsLetter, string plateDescription)
        {
            if (!String.IsNullOrEmpty(plateDescription))
            {
                return string.Format(" {0} ", plateDescription);
            }

            string star;
            if (jointNumber > 1000)
            {
                jointNumber -= 1000;
                star = "*";
            }
            else
            {
                star = string.Empty;
            }

            string result;
            if (showJointNumberAsLetter)
            {
                // calculate the character sequence required to display the joint number
                int index = jointNumber % 26;
                int mult = jointNumber / 26;

                // 0-base the conversion to allow for 1-26(1) and 27(2)-52(2)
                if (index == 0)
                {
                    // Multiples of 26 belong to the block before them. Example: 52 gives index 0
                    // and mult 2, corrected to index 26 and mult 1, so the text is AZ.
                    index = 26;
                    mult--;
                }

                if (mult == 0)
                {
                    // Character 64 + index maps 1 to A and 26 to Z.
                    result = string.Format(" {0}{1} ", (char)(64 + index), star);
                }
                else if (mult == 1)
                {
                    result = string.Format(" {0}{1}{2} ", (char)(64 + mult), (char)(64 + index), star);
                }
                else if (star == string.Empty)
                {
                    result = (" ** ");
                }
                else
                {
                    result = (" *** ");
                }
            }
            else
            {
                result = string.Format(" {0:D}{1} ", jointNumber, star);
            }
            return result;
        }


        /// <summary>
        /// Appends a marker for the plate at index to text; an index beyond the plate list leaves
        /// text unchanged. The Words style turns the plate angle in radians into a symbol, and the
        /// Text style marks inverted plates with " * ".
        /// </summary>
        public void AddPlateOrientation(ref string text, int index, PlateOrientationStyle orientationStyle)
        {
            if (index < _plateLabelInfos.Count)
            {
                switch (orientationStyle)
                {
                    case PlateOrientationStyle.Words:
                        double angle = _plateLabelInfos[index].Angle;

                        if (angle > 0.0)
                        {
                            // Positive angles are moved down by pi, so an angle in (0, pi] and its
                            // opposite get the same marker. Example: pi/4 becomes -3pi/4 and gets
                            // the backslash marker, while -pi/4 is kept and gets the slash marker.
                            angle -= Math.PI;
                        }

                        // Angles within 0.02 radians of 0 or plus or minus pi count as horizontal,
                        // and within 0.02 of plus or minus pi/2 as vertical. These checks run
                        // before the range tests, so near-axis angles never get a slanted marker.
                        if (Tolerance.IsNearZero(angle, 0.02) || Tolerance.IsNearEqual(angle, Math.PI, 0.02) ||
                            Tolerance.IsNearEqual(angle, -Math.PI, 0.02))
                        {
                            text = text + " = ";
                        }
                        else if (Tolerance.IsNearEqual(angle, Math.PI / 2.0, 0.02) ||
                            Tolerance.IsNearEqual(angle, -(Math.PI / 2.0), 0.02))
                        {
                            text = text + " || ";
                        }
                        else if ((angle > 0.0 && angle < Math.PI / 2.0) || (angle < -(Math.PI / 2.0) && angle > -Math.PI))
                        {
                            // As a C# literal this is two backslashes with a space on each side.
                            text = text + " \\\\ ";
                        }
                        else if ((angle > Math.PI / 2.0 && angle < Math.PI) || (angle < 0.0 && angle > -(Math.PI / 2.0)))
                        {
                            text = text + " // ";
                        }
                        break;
                    case PlateOrientationStyle.Text:
                        if (_plateLabelInfos[index].IsInverted)
                        {
                            text = text + " * ";
                        }
                        break;
                }
            }
        }


        /// <summary>Update the collection of hangers</summary>
        public void UpdateHangers(List<Hanger> newHangers)
        {
            // Copies the list; CheckForHangerOrBracketDisplay and the label builders read only
            // this copy.
            _hangers = new List<Hanger>(newHangers);
        }


        /// <summary>Calculate the polygon enclosing the label</summary>
        public void CalculateBoundingPolygon(out Vector2Collection boundingPolygon)
        {
            // Builds an axis-aligned rectangle from the extremities of the first four polygon
            // vertices, so a rotated label gets the box that encloses it. Its corners are
            // top-left, top-right, bottom-right and bottom-left, with the first repeated as a
            // fifth vertex to close the outline.
            boundingPolygon = new Vector2Collection();

            Vector2 topLeft = new Vector2(FindExtremity(ExtremityType.Leftmost).X, FindExtremity(ExtremityType.Topmost).Y);

            Vector2 bottomRight = new Vector2(FindExtremity(ExtremityType.Rightmost).X, FindExtremity(ExtremityType.Bottommost).Y);
            boundingPolygon.Add(topLeft);
            boundingPolygon.Add(new Vector2(bottomRight.X, topLeft.Y));
            boundingPolygon.Add(bottomRight);
            boundingPolygon.Add(new Vector2(topLeft.X, bottomRight.Y));
            boundingPolygon.Add(boundingPolygon[0]);
        }


        /// <summary>Compares the output impacting options of this label with those of another</summary>
        internal bool SameOutputOptionsAs(Label other)
        {
            // Compares eleven display flags. Fonts, text style, colours, plate orientation style
            // and layout mode are not part of the comparison.
            return ((this._drawLeaderLine == other._drawLeaderLine) &&
                (this._useOpaqueBackground == other._useOpaqueBackground) &&
                (this._circleValues == other._circleValues) &&
                (this._displayPlateAngle == other._displayPlateAngle) &&
                (this._displayPlateName == other._displayPlateName) &&
                (this._displayPlateSize == other._displayPlateSize) &&
                (this._displayHangerData == other._displayHangerData) &&
                (this._displayBracketOnly == other._displayBracketOnly) &&
                (this._displayJointNumber == other._displayJointNumber) &&
                (this._showJointNumberAsLetter == other._showJointNumberAsLetter) &&
                (this._drawBox == other._drawBox));
        }

        #endregion
        #region Private Methods

        private bool UseCompactLayout()
        {
            // Example: the default mode with no box and no opaque background gives the compact
            // layout; turning either on gives the padded multi-row spacing.
            bool successiveLabelCompactLayout = PlateLabelLayoutMode switch
            {
                PlateLabelLayoutMode.MultiRow => false,
                PlateLabelLayoutMode.Compact => true,
                _ => !_drawBox && !_useOpaqueBackground,
            };

            return successiveLabelCompactLayout;
        }


        /// <summary>Recalculates the interactive id from the source dimension, member and joint.</summary>
        private void RecalculateInteractiveId()
        {
            // Example: member id m1 and joint 12 give the source id followed by "-M1-12". The
            // member id is upper-cased and the joint number formatted with the invariant culture,
            // so the id does not depend on the current culture. A whitespace member id, or a joint
            // id of 0 or less, is left out.
            StringBuilder sb = new StringBuilder();
            sb.Append(_sourceDimensionId);

            if (!string.IsNullOrWhiteSpace(this._memberId))
            {
                sb.Append('-');
                sb.Append(this._memberId.ToUpperInvariant());
            }

            if (this._jointId > 0)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "-{0:D}", this._jointId);
            }

            base.InteractiveId = sb.ToString();
        }


        /// <summary>Draw the leader line from the input location to the bounding box of the label.</summary>
        private void DrawLeaderLineToBox(OutputContext output)
        {
            // The bounding box is taken from the polygon as stored, without the interactive delta
            // that the circle version applies.
            Vector2Collection boundingPolygonCoordinates;
            this.CalculateBoundingPolygon(out boundingPolygonCoordinates);

            Vector2 leaderLinePosition = new Vector2();

            if (this.StrechedLayoutLeaderLine)
            {
                // A stretched leader ends at the midpoint of the top edge (corners 0 and 1) or the
                // bottom edge (corners 2 and 3), whichever is nearer the original position. A tie
                // goes to the top edge.
                Legacy.CalcMidpoint(ref leaderLinePosition, boundingPolygonCoordinates[0], boundingPolygonCoordinates[1]);
                double distUpper = Legacy.GetDistPointPoint(this._originalLabelPosition, leaderLinePosition);

                Vector2 position2 = new Vector2();
                Legacy.CalcMidpoint(ref position2, boundingPolygonCoordinates[2], boundingPolygonCoordinates[3]);
                double distlower = Legacy.GetDistPointPoint(this._originalLabelPosition, position2);

                if (distlower < distUpper)
                {
                    leaderLinePosition = position2;
                }
            }
            else
            {
                // Otherwise the leader ends at the nearest of the four corners. The fifth, closing
                // vertex repeats corner 0 and is skipped, and a tie keeps the lower index.
                int nearestIndex = 0;
                double nearestDist = Legacy.GetDistPointPoint(this._originalLabelPosition, boundingPolygonCoordinates[0]);

                for (int vertexIndex = 1; vertexIndex < 4; ++vertexIndex)
                {
                    double dist = Legacy.GetDistPointPoint(this._originalLabelPosition, boundingPolygonCoordinates[vertexIndex]);

                    if (dist < nearestDist)
                    {
                        nearestDist = dist;
                        nearestIndex = vertexIndex;
                    }
                }
                leaderLinePosition = boundingPolygonCoordinates[nearestIndex];
            }

            output.MoveToWorldPosition(this._originalLabelPosition);
            output.DrawWorldLineTo(leaderLinePosition);
        }


        private void DrawLeaderLineToCircle(OutputContext output)
        {
            Vector2Collection boundingPolygonCoordinates;
            this.CalculateBoundingPolygon(out boundingPolygonCoordinates);

            // Shifted by InteractivePositionDelta so the leader meets the circle where Draw placed
            // it.
            boundingPolygonCoordinates.Translate(this.InteractivePositionDelta);

            Vector2 circleCenter = new Vector2();
            Legacy.CalcMidpoint(ref circleCenter, boundingPolygonCoordinates[0], boundingPolygonCoordinates[2]);

            // Half the square's diagonal divided by sqrt(2) is half its side, which is the circle
            // radius. Example: a square of side 14.42 has a half diagonal of about 10.2, giving
            // radius 7.21.
            double radius = circleCenter.Distance(boundingPolygonCoordinates[0]) / Math.Sqrt(2.0);
            double distance = this._originalLabelPosition.Distance(circleCenter);
            Vector2 unit = (this._originalLabelPosition - circleCenter) / distance;

            // The end point lies on the circle in the direction of the original position, so the
            // leader stops at the circle's edge.
            Vector2 leaderLinePosition = circleCenter + (unit * radius);

            output.MoveToWorldPosition(this._originalLabelPosition);
            output.DrawWorldLineTo(leaderLinePosition);
        }


        /// <summary>Create the plate array to be displayed in the positions</summary>
        private List<string> CreatePlateLabels(bool useCompactLayout)
        {
            // Builds one string per distinct plate description and counts duplicates. Rows come
            // out in the sorted dictionary's key order, not list order, and a repeated description
            // gets a count prefix, e.g. three entries T1 give " 3 xT1".
            List<string> plates = new List<string>();

            // only display plates if there are any
            if (this._isPlated && !this.DisplayBracketOnly)
            {
                // Plate size only: entries are grouped by PlateType. Any orientation marker is
                // appended first, so the same type at different angles stays on separate rows.
                if (this._displayPlateSize && !this._displayPlateName)
                {
                    SortedDictionary<string, int> uniqueGuage = new SortedDictionary<string, int>();

                    for (int count = _plateLabelInfos.Count, index = 0; index < count; ++index)
                    {
                        string size = _plateLabelInfos[index].PlateType;

                        if (this._displayPlateAngle)
                        {
                            AddPlateOrientation(ref size, index, this._plateOrientationStyle);
                        }

                        int guageCount;

                        if (uniqueGuage.TryGetValue(size, out guageCount))
                        {
                            uniqueGuage[size] = guageCount + 1;
                        }
                        else
                        {
                            uniqueGuage.Add(size, 1);
                        }
                    }

                    foreach (KeyValuePair<string, int> guage in uniqueGuage)
                    {
                        int guageCount = guage.Value;
                        string desc = guage.Key;

                        if (guageCount > 1)
                        {
                            desc = string.Format(" {0:D} x{1}", guageCount, desc);
                        }
                        plates.Add(desc);
                    }
                }
                else if (!this._displayPlateSize && this._displayPlateName)
                {
                    // Plate name only: the same grouping, keyed on PlateName.
                    SortedDictionary<string, int> uniqueGuage = new SortedDictionary<string, int>();

                    for (int count = _plateLabelInfos.Count, index = 0; index < count; ++index)
                    {
                        string size = _plateLabelInfos[index].PlateName;

                        if (this._displayPlateAngle)
                        {
                            AddPlateOrientation(ref size, index, this._plateOrientationStyle);
                        }

                        int guageCount;

                        if (uniqueGuage.TryGetValue(size, out guageCount))
                        {
                            uniqueGuage[size] = guageCount + 1;
                        }
                        else
                        {
                            uniqueGuage.Add(size, 1);
                        }
                    }

                    foreach (KeyValuePair<string, int> guage in uniqueGuage)
                    {
                        int guageCount = guage.Value;
                        string desc = guage.Key;

                        if (guageCount > 1)
                        {
                            desc = string.Format(" {0:D} x{1}", guageCount, desc);
                        }
                        plates.Add(desc);
                    }
                }
                else if (this._displayPlateSize && this._displayPlateName)
                {
                    // Size and name together: the first entry's type is read directly, so at least
                    // one plate entry is needed whenever both flags are on.
                    SortedDictionary<string, int> uniqueGuage = new SortedDictionary<string, int>();
                    bool singleSize = false;

                    string plateSize = _plateLabelInfos[0].PlateType;

                    // singleSize becomes true as soon as any entry's type differs from the first,
                    // ignoring case, and the loop stops there.
                    for (int i = 0; i < _plateLabelInfos.Count && singleSize == false; ++i)
                    {
                        if (string.Compare(plateSize, _plateLabelInfos[i].PlateType, true) != 0)
                        {
                            singleSize = true;
                        }
                    }

                    // When the types differ, each row combines type and name, e.g. "T1 N1",
                    // grouped and counted as above.
                    if (singleSize)
                    {
                        for (int count = _plateLabelInfos.Count, index = 0; index < count; ++index)
                        {
                            string guageDesc = _plateLabelInfos[index].PlateType + " " + _plateLabelInfos[index].PlateName;

                            if (this._displayPlateAngle)
                            {
                                AddPlateOrientation(ref guageDesc, index, this._plateOrientationStyle);
                            }

                            int guageCount;

                            if (uniqueGuage.TryGetValue(guageDesc, out guageCount))
                            {
                                uniqueGuage[guageDesc] = guageCount + 1;
                            }
                            else
                            {
                                uniqueGuage.Add(guageDesc, 1);
                            }
                        }
                    }
                    else
                    {
                        // When every type matches, the shared type is its own first row and the
                        // grouped names follow. Example: two entries T1/N1 give the rows "T1" and
                        // " 2 xN1".
                        plates.Add(plateSize);

                        for (int count = _plateLabelInfos.Count, index = 0; index < count; ++index)
                        {
                            string size = _plateLabelInfos[index].PlateName;

                            if (this._displayPlateAngle)
                            {
                                this.AddPlateOrientation(ref size, index, this._plateOrientationStyle);
                            }

                            int guageCount;

                            if (uniqueGuage.TryGetValue(size, out guageCount))
                            {
                                uniqueGuage[size] = guageCount + 1;
                            }
                            else
                            {
                                uniqueGuage.Add(size, 1);
                            }
                        }
                    }

                    foreach (KeyValuePair<string, int> guage in uniqueGuage)
                    {
                        int guageCount = guage.Value;
                        string guageDesc = guage.Key;

                        if (guageCount > 1)
                        {
                            guageDesc = string.Format(" {0:D} x{1}", guageCount, guageDesc);
                        }
                        plates.Add(guageDesc);
                    }
                }
            }

            // The compact layout strips leading and trailing spaces, including the one in front of
            // a count prefix.
            if (useCompactLayout)
            {
                for(int i = 0; i < plates.Count; ++i)
                {
                    plates[i] = plates[i].Trim();
                }
            }

            return plates;
        }


        /// <summary>Determine if hangers or brackets are to be shown on this label.</summary>
        private void CheckForHangerOrBracketDisplay(out bool showingHangerLabels, out bool showingBracketLabels)
        {
            // Both outputs start false, and hanger data only has an effect when it is shown and at
            // least one hanger exists. Then a label not taken from a joint (id -1) shows hangers
            // on their own, while a joint label lists them as bracket rows after its plates.
            showingHangerLabels = false;
            showingBracketLabels = false;

            if (this._displayHangerData && _hangers.Count > 0)
            {
                if (this._jointId == -1)
                {
                    showingHangerLabels = true;
                }
                else
                {
                    showingBracketLabels = true;
                }
            }
        }


        /// <summary>Create the array of strings describing the brackets and hangers for the joint.</summary>
        private List<string> CreateBracketLabels(bool showingBracketLabels, bool useCompactLayout)
        {
            List<string> bracketText = new List<string>();

            if (showingBracketLabels)
            {
                foreach (Hanger hanger in this._hangers)
                {
                    // Each hanger becomes its quantity and id, e.g. 2 and H1 give "2 H1" in the
                    // compact layout or " 2 H1 " otherwise. Rows follow the hanger list's order.
                    string bracket = string.Format(useCompactLayout ? "{0:D} {1}" : " {0:D} {1} ", hanger.Quantity, hanger.Id);
                    bracketText.Add(bracket);
                }
            }
            return bracketText;
        }
        /// <summary>
        /// Stores four corners in the order top-left, bottom-left, bottom-right, top-right, with no
        /// closing vertex. Callers index [1] as bottom-left and [2] as bottom-right, so that order
        /// must not change.
        /// </summary>
        private void UpdateMainPolygon(Vector2 topLeft, Vector2 bottomRight)
        {
            Vector2 topRight = new Vector2(bottomRight.X, topLeft.Y);
            Vector2 bottomLeft = new Vector2(topLeft.X, bottomRight.Y);

            this._mainPolygon.Clear();
            this._mainPolygon.Add(topLeft);
            this._mainPolygon.Add(bottomLeft);
            this._mainPolygon.Add(bottomRight);
            this._mainPolygon.Add(topRight);
        }

        /// <summary>
        /// Returns false when any corner lies within 0.001 of the label position, meaning the box
        /// was built from that point as a corner. Otherwise it returns true, which includes an
        /// empty polygon.
        /// </summary>
        internal bool IsCentred()
        {
            foreach (Vector2 v in _mainPolygon) { if (v.IsNearEqual(_labelPosition, 0.001)) return false; }
            return true;
        }

        /// <summary>
        /// Moves a centre point along X by delta according to SimpleLabelAlignment: 0 or 8 add
        /// delta, 2 or 10 subtract it, and other values return the point unchanged. With delta set
        /// to half the box width, this puts the box's left or right edge on the original point.
        /// </summary>
        private Vector2 AdjustCentreLabel(Vector2 originalCentre, double delta)
        {
            Vector2 result = originalCentre;

            switch (this._simpleLabelAlignment)
            {
                case 0:
                case 8:
                    result.X += delta;
                    break;
                case 2:
                case 10:
                    result.X -= delta;

                    break;

            }

            return result;


        }


        /// <summary>
        /// The Conditional attribute drops calls to this method unless DEBUG is defined. It marks
        /// the polygon, the label and original positions and key points with coloured circles, then
        /// restores the pen and brush it found.
        /// </summary>
        [Conditional("DEBUG")]
        private void DisplayDebugOutput(OutputContext output)
        {
            Pen currentPen = output.CurrentPen;
            Brush currentBrush = output.CurrentBrush;

            output.SelectStockObject(StockObject.NullBrush);

            // bounding polygon of the output
            output.SelectPen(PenList.Dimension, new Colour("Magenta"));
            output.DrawWorldPolygon(this._mainPolygon);

            // label position
            output.DrawWorldCircle(this._labelPosition, 5.0);

            // original label position
            output.SelectPen(PenList.Dimension, new Colour("Blue"));
            output.DrawWorldCircle(this._originalLabelPosition, 5.0);

            // key points
            output.SelectPen(PenList.Dimension, new Colour("Cyan"));
            output.DrawWorldCircle(this._mainPolygon[0], 5.0);
            output.SelectPen(PenList.Dimension, new Colour("Black"));
            output.DrawWorldCircle(this._mainPolygon[2], 5.0);
            output.SelectPen(PenList.Dimension, new Colour("Red"));
            output.DrawWorldCircle(this._mainPolygon[0] + this._offset, 5.0);

            output.CurrentPen = currentPen;
            output.CurrentBrush = currentBrush;
        }

        /// <summary>
        /// A zero shift leaves the position alone. Otherwise the position moves by the shift plus
        /// extraShift in the shift's direction: a shift of 10 with extra 3 moves X by 13, and a
        /// shift of -10 moves it by -13.
        /// </summary>
        private Vector2 ApplyBottomStepShift(Vector2 position, double extraShift)
        {
            if (this._bottomStepShift != 0.0)
            {
                position.X += this._bottomStepShift;
                if (this._bottomStepShift > 0.0)
                {
                    position.X += extraShift;
                }
                else
                {
                    position.X -= extraShift;
                }
            }

            return position;
        }
        #endregion

        public override string ToString()
        {
            return string.Format("Label JointID={0}", this._jointId);
        }

        #region Additional ILoggable Overrides
        public string LogId
        {
            // Example: point id P with ref id 7 gives "P #07"; the default ref id of -1 gives "P
            // #-01".
            get { return string.Format(CultureInfo.InvariantCulture, "{0} #{1:D2}", _options.PointId, _refId); }
        }


        public string ObjectType
        {
            get { return "Label"; }
        }


        /// <summary>Output the label to the log system</summary>
        public void DumpState(Log output)
        {
            // The polygon is always written; every other field is written only with verbose
            // logging.
            output.WriteVerticies("Polygon", _mainPolygon);

            if (output.Options.IsVerbose)
            {
                output.WritePositionField("Position", _labelPosition);
                output.WriteVectorField("Offset", this._offset);
                output.WriteVectorField("Label Offset", this._labelOffset);
                output.WriteVectorField("Label Offset 2", this._plateTextOffset);
                output.WritePositionField("Original Position", this._originalLabelPosition);
                output.WriteAngleField("Angle", this._angle);
                output.WriteAngleField("Line Angle", this._lineAngle);

                output.WriteRectangleField("Bounding Rectangle", this._bounds);
                output.WriteLineEquation("Line", this._line);
                output.WritePaperSizeField("Radius", this._radius);
                // _font is null once RecalculateLabel or Draw has finished, so this usually logs
                // an unset font.
                output.WriteFontField("Font", this._font);
                output.WriteFontField("Logical Font", this._logicalFont);
                output.WriteBoolField("Is Font Name Overridden", this._isFontNameOverriden);
                output.WriteEnumField("Text Style", this._textStyle);
                output.WriteColourField("Text Colour", this._textColour);
                output.WriteColourField("Outline Colour", this._outlineColour);
                output.WriteBoolField("Is Opaque", false); // hdc might not be around
                output.WriteEnumField("Label Orientation", this._labelOrientation);

                output.WriteBoolField("Show Box", this._drawBox);
                output.WriteBoolField("Draw Leader Line", this._drawLeaderLine);

                output.WriteStringField("Member ID", this._memberId);
                if (this._memberPolygon == null)
                {
                    output.WriteLine("Member: (not set)");
                }
                else
                {
                    output.WriteStringField("Member", this._memberPolygon.Id);
                }
                output.WriteIntField("Joint No", this._jointId);
                output.WriteBoolField("Show Joint Number", this._displayJointNumber);
                output.WriteBoolField("Show Joint Number As Letter", this._showJointNumberAsLetter);
                output.WriteBoolField("Circle Values", this._circleValues);
                output.WriteBoolField("Is Interior", this._isInterior);
                output.WriteBoolField("Is Bearing Joint", this._isBearingJoint);
                output.WriteBoolField("Is Plated", this._isPlated);
                output.WriteBoolField("Show Plate Angle", this._displayPlateAngle);
                output.WriteBoolField("Show Plate Name", this._displayPlateName);
                output.WriteBoolField("Show Plate Size", this._displayPlateSize);
                output.WriteEnumField("Plate Orientation Style", this._plateOrientationStyle);
                output.WriteVectorField("Plate Offset", this._plateOffset);
                output.WriteBoolField("Use Opaque Background", this._useOpaqueBackground);
                output.WriteStringField("Plate Description", this._plateDescription);

                // Plate entries are numbered from 1 in the log.
                if (_plateLabelInfos == null || _plateLabelInfos.Count < 1)
                {
                    output.WriteLine("Plate Entries: Empty");
                }
                else
                {
                    output.WriteLine("BEGIN Plate Entries");
                    for (int i = 0; i < _plateLabelInfos.Count; i++)
                    {
                        output.WriteLine("\t#{0}: {1}", (i + 1), _plateLabelInfos[i].ToString());
                    }
                    output.WriteLine("END Plate Entries");
                }

                // _hangers is still null here if UpdateHangers has never been called.
                output.LogState("Hangers", _hangers);
                output.WriteBoolField("Show Hanger Data", this._displayHangerData);
                output.WriteBoolField("Show Bracket Only", this._displayBracketOnly);
                output.WriteBoolField("Is Special Connection", this._isSpecialConnection);
            }
        }
        #endregion
    }

};
