/*
 * Stores the dimensions, pitches, loads, counts and text labels of a truss-style component as
 * private fields, each exposed through a property whose setter hands the new value to the
 * inherited Set helper. The four length-limited text properties first pass the value through
 * StringHelper.StandardizeString. Two read-only properties are derived: Span subtracts both stubs
 * from the base span, and SheathingArea adds front and back sheathing. CopyContentsTo pushes each
 * field declared here into another instance through its setters, and CheckIfHasChanges compares
 * each of them against another instance. A new field must be added to both methods, or copies will
 * drop it and change detection will ignore it.
 */
using System;

using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ConstructionEntities;
using LormeNix.ProjectManagement.BusinessEntities.ProductComponentStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    ///  This class represents a Component that is considered to be a roof or floor truss.
    ///  This will be the most common type of component for the program.
    /// </summary>
    public abstract class ComponentRoofFloor : Component
    {
        #region Fields

        private string _reference = string.Empty;  //  This component's text name.
        private string _description = string.Empty;  //  This component's text description.

        /// <summary>
        /// Chord piece depth and width are held separately for the top and bottom chords, and each
        /// chord also has a free-text size label.
        /// </summary>
        private double _topChordPieceDepth;
        private double _topChordPieceWidth;
        private string _topChordSize = string.Empty;
        private double _bottomChordPieceDepth;
        private double _bottomChordPieceWidth;
        private string _bottomChordSize = string.Empty;
        private double _maxSpan;
        private double _rainLoad;
        private double _fillerLength;
        private double _trussCenter;
        private double _lumberWidth;
        /// <summary>
        /// Read and written by both BaseSpan and Length, so the two properties can never hold
        /// different values.
        /// </summary>
        private double _span;              //  Row Base Span

        /// <summary>
        /// Each side of the truss keeps its own pitch, overhang, heel, bearing, cantilever and stub
        /// value, so the left and right ends can differ.
        /// </summary>
        private double _leftTopPitch;
        private double _rightTopPitch;
        private double _leftBottomPitch;
        private double _rightBottomPitch;
        private double _leftTopChordOverhang;
        private double _rightTopChordOverhang;
        private double _leftHandHeelHeight;
        private double _rightHandHeelHeight;
        private double _leftHeelButtCut;
        private double _rightHeelButtCut;
        private double _leftHeelBearingSize;
        private double _rightHeelBearingSize;
        private double _leftCantilever;
        private double _rightCantilever;
        /// <summary>
        /// The two stubs are subtracted from the stored span to give Span; they are not subtracted
        /// from the stored field itself.
        /// </summary>
        private double _leftStub;
        private double _rightStub;
        /// <summary>
        /// Load values are kept apart for the top and bottom chords, with snow and rain loads held
        /// once for the whole component.
        /// </summary>
        private double _deadLoadBotChord;
        private double _liveLoadBotChord;
        private double _snowLoad;
        private double _deadLoadTopChord;
        private double _liveLoadTopChord;
        private double _lumberLoadFactor;
        /// <summary>
        /// The counts below are bytes, so each holds 0 to 255; only _cutQty and _memberQty are
        /// shorts.
        /// </summary>
        private byte _unplatedJointsQty;
        private byte _braceQty;
        private byte _uniquePiecesQty;
        /// <summary>
        /// Nullable, unlike the other counts, so "not set" stays distinct from zero joints.
        /// </summary>
        private byte? _jointQty;
        private short _cutQty;
        private byte _splicesAll;
        private byte _splicesTop;
        private byte _splicesBottom;
        private byte _setupJointQty;
        private byte _angleSetupQty;
        private byte _angleChangeChordQty;
        private byte _angleChangeWebQty;
        private byte _lengthChangeForChords;
        private byte _lengthChangeWebQty;
        private byte _widthChangeForChords;
        private byte _widthChangeForWebs;
        private byte _singleBevelQty;
        private byte _doubleBevelQty;
        private byte _minPlyQty;
        private byte _maxPlyQty;
        /// <summary>
        /// Stored as the enum, while the exposed wind and slippery surface flags that follow are
        /// plain bytes.
        /// </summary>
        private LumberOrientation _lumberOrientationFg;
        private byte _exposedWindFg;
        private byte _slipperySurfaceFg;

        private byte _topChordQty;
        private byte _bottomChordQty;
        /// <summary>
        /// Stored as a byte even though the property exposing it is named like a boolean.
        /// </summary>
        private byte _gableType;
        private double _spanCarried;
        private double _sheathOnFrontTruss;
        private double _sheathOnBackTruss;
        private byte _sheathOnFrontPliesQty;
        private byte _sheathOnBackPliesQty;
        private byte _totalPlateSetupPerTruss;
        private string _loadingDescription = string.Empty;  //  This component's Loading Description.
        private short _memberQty;
        /// <summary>
        /// Kept apart from the component's current design status, which is defined outside this
        /// class.
        /// </summary>
        private DesignStatus _fullDesignStatus;
        private byte _spliceBlockQty;
        private byte _stitchPlateQty;
        private double _thickness;

        #endregion Fields

        #region Properties

        /// <summary>
        /// When the lumber's orientation is NOT Standard, but the component is original imported in
        /// Standard, then this flag will be True, to represent the truss being standard is actually a weak axis.
        /// </summary>
        public abstract bool IsStandardLumberOrientation { get; }

        #region Public

        #region Design 

        /// <summary>
        /// BaseSpan and Length are two names for the same stored value, so setting either one
        /// changes both.
        /// </summary>
        public override double BaseSpan
        {
            get { return _span; }
            set
            {
                Set(ref _span, value);
            }
        }

        /// <summary>
        /// Returns the stored base span, not the stub-reduced Span.
        /// </summary>
        public override double Length
        {
            get { return _span; }
            set
            {
                Set(ref _span, value);
            }
        }

        /// <summary>
        /// The total sheathing area
        /// </summary>
        public override double SheathingArea
        {
            get
            {
                // Recomputed on each read from the two stored sheathing values, so it has no field
                // and no setter of its own.
                return SheathOnFrontTruss + SheathOnBackTruss;
            }
        }

        /// <summary>
        /// Stored in its own field; it does not depend on the chord piece widths or on LumberWidth.
        /// </summary>
        public override double Thickness
        {
            get { return _thickness; }
            set { Set(ref _thickness, value); }
        }
        /// <summary>
        /// The actual span of the truss (Base Span - left stub - right stub)
        /// </summary>
        public override double Span
        {
            get
            {
                // Computed on each read. For example, a base span of 30 with a left stub of 1 and
                // a right stub of 0.5 gives 30 - 1.5 = 28.5. Negative stubs would make Span larger
                // than BaseSpan.
                return BaseSpan - (LeftStub + RightStub);
            }
        }

        /// <summary>
        /// This component's label. This is just a name, so knowing where it fits in the plan is also important.
        /// </summary>
        public string Reference
        {
            get { return _reference; }
            set  //  'Reference' will have a max length of 50 in the property label record.
            {
                // The value is standardized with a limit of 50 before it is stored, so the getter
                // may return text that differs from what was assigned.
                Set(ref _reference, StringHelper.StandardizeString(value, 50));
            }
        }

        /// <summary>
        /// This component's description. Similar to the label, this is pretty much just a note.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set  //  'Descriptionwill have a max length of 100 in the property label record.
            {
                // Standardized with a limit of 100 before it is stored.
                Set(ref _description, StringHelper.StandardizeString(value, 100));
            }
        }

        public double TopChordPieceDepth
        {
            get { return _topChordPieceDepth; }
            set
            {
                Set(ref _topChordPieceDepth, value);
            }
        }


        public double TopChordPieceWidth
        {
            get { return _topChordPieceWidth; }
            set
            {
                Set(ref _topChordPieceWidth, value);
            }
        }


        public double BottomChordPieceDepth
        {
            get { return _bottomChordPieceDepth; }
            set
            {
                Set(ref _bottomChordPieceDepth, value);
            }
        }


        public double BottomChordPieceWidth
        {
            get { return _bottomChordPieceWidth; }
            set
            {
                Set(ref _bottomChordPieceWidth, value);
            }
        }

        public string BottomChordSize
        {
            get { return _bottomChordSize; }
            set
            {
                // Standardized with the same limit of 50 as Reference.
                Set(ref _bottomChordSize, StringHelper.StandardizeString(value, 50));
            }
        }

        public double MaxSpan
        {
            get { return _maxSpan; }
            set
            {
                Set(ref _maxSpan, value);
            }
        }

        public double RainLoad
        {
            get { return _rainLoad; }
            set
            {
                Set(ref _rainLoad, value);
            }
        }

        public double FillerLength
        {
            get { return _fillerLength; }
            set
            {
                Set(ref _fillerLength, value);
            }
        }

        /// <summary>
        /// Exposed as Centers but stored in _trussCenter.
        /// </summary>
        public double Centers
        {
            get { return _trussCenter; }
            set
            {
                Set(ref _trussCenter, value);
            }
        }

        public double LumberWidth
        {
            get { return _lumberWidth; }
            set
            {
                Set(ref _lumberWidth, value);
            }
        }
        public double LeftTopPitch
        {
            get { return _leftTopPitch; }
            set
            {
                Set(ref _leftTopPitch, value);
            }
        }

        public double RightTopPitch
        {
            get { return _rightTopPitch; }
            set
            {
                Set(ref _rightTopPitch, value);
            }
        }

        public double LeftBottomPitch
        {
            get { return _leftBottomPitch; }
            set
            {
                Set(ref _leftBottomPitch, value);
            }
        }

        public double RightBottomPitch
        {
            get { return _rightBottomPitch; }
            set
            {
                Set(ref _rightBottomPitch, value);
            }
        }


        /// <summary>
        /// Exposed as LeftOverhang but stored in _leftTopChordOverhang; RightOverhang follows the
        /// same pattern.
        /// </summary>
        public double LeftOverhang
        {
            get { return _leftTopChordOverhang; }
            set
            {
                Set(ref _leftTopChordOverhang, value);
            }
        }


        public double RightOverhang
        {
            get { return _rightTopChordOverhang; }
            set
            {
                Set(ref _rightTopChordOverhang, value);
            }
        }


        public double LeftHeelHeight
        {
            get { return _leftHandHeelHeight; }
            set
            {
                Set(ref _leftHandHeelHeight, value);
            }
        }


        public double RightHeelHeight
        {
            get { return _rightHandHeelHeight; }
            set
            {
                Set(ref _rightHandHeelHeight, value);
            }
        }


        public double LeftHeelButtCut
        {
            get { return _leftHeelButtCut; }
            set
            {
                Set(ref _leftHeelButtCut, value);
            }
        }

        public double RightHeelButtCut
        {
            get { return _rightHeelButtCut; }
            set
            {
                Set(ref _rightHeelButtCut, value);
            }
        }

        public double LeftHeelBearingSize
        {
            get { return _leftHeelBearingSize; }
            set
            {
                Set(ref _leftHeelBearingSize, value);
            }
        }


        public double RightHeelBearingSize
        {
            get { return _rightHeelBearingSize; }
            set
            {
                Set(ref _rightHeelBearingSize, value);
            }
        }


        public double LeftCantilever
        {
            get { return _leftCantilever; }
            set
            {
                Set(ref _leftCantilever, value);
            }
        }


        public double RightCantilever
        {
            get { return _rightCantilever; }
            set
            {
                Set(ref _rightCantilever, value);
            }
        }


        /// <summary>
        /// Feeds the Span calculation together with RightStub.
        /// </summary>
        public double LeftStub
        {
            get { return _leftStub; }
            set
            {
                Set(ref _leftStub, value);
            }
        }


        public double RightStub
        {
            get { return _rightStub; }
            set
            {
                Set(ref _rightStub, value);
            }
        }


        public double DeadLoadBotChord
        {
            get { return _deadLoadBotChord; }
            set
            {
                Set(ref _deadLoadBotChord, value);
            }
        }


        public double LiveLoadBotChord
        {
            get { return _liveLoadBotChord; }
            set
            {
                Set(ref _liveLoadBotChord, value);
            }
        }


        public double SnowLoad
        {
            get { return _snowLoad; }
            set
            {
                Set(ref _snowLoad, value);
            }
        }


        public double DeadLoadTopChord
        {
            get { return _deadLoadTopChord; }
            set
            {
                Set(ref _deadLoadTopChord, value);
            }
        }


        public double LiveLoadTopChord
        {
            get { return _liveLoadTopChord; }
            set
            {
                Set(ref _liveLoadTopChord, value);
            }
        }


        public double LumberLoadFactor
        {
            get { return _lumberLoadFactor; }
            set
            {
                Set(ref _lumberLoadFactor, value);
            }
        }


        public byte UnplatedJoints
        {
            get { return _unplatedJointsQty; }
            set
            {
                Set(ref _unplatedJointsQty, value);
            }
        }


        public byte Braces
        {
            get { return _braceQty; }
            set
            {
                Set(ref _braceQty, value);
            }
        }


        public byte UniquePiecesQty
        {
            get { return _uniquePiecesQty; }
            set
            {
                Set(ref _uniquePiecesQty, value);
            }
        }

        /// <summary>
        /// A null here is kept as null by the copy, and the change check treats it as different
        /// from any number, including zero.
        /// </summary>
        public byte? NumberOfJoints  //  This is the joints that get pricing (the difference in jointPairs and costJoints).
        {
            get { return _jointQty; }
            set
            {
                Set(ref _jointQty, value);
            }
        }


        public short Cuts
        {
            get { return _cutQty; }
            set
            {
                Set(ref _cutQty, value);
            }
        }


        public byte SplicesAll
        {
            get { return _splicesAll; }
            set
            {
                Set(ref _splicesAll, value);
            }
        }


        public byte SplicesTop
        {
            get { return _splicesTop; }
            set
            {
                Set(ref _splicesTop, value);
            }
        }


        public byte SplicesBottom
        {
            get { return _splicesBottom; }
            set
            {
                Set(ref _splicesBottom, value);
            }
        }


        public byte NumberOfSetupJoints
        {
            get { return _setupJointQty; }
            set
            {
                Set(ref _setupJointQty, value);
            }
        }


        public byte AngleSetupQty
        {
            get { return _angleSetupQty; }
            set
            {
                Set(ref _angleSetupQty, value);
            }
        }


        public byte AngleChangeChordQty
        {
            get { return _angleChangeChordQty; }
            set
            {
                Set(ref _angleChangeChordQty, value);
            }
        }


        public byte AngleChangeWebQty
        {
            get { return _angleChangeWebQty; }
            set
            {
                Set(ref _angleChangeWebQty, value);
            }
        }


        public byte LengthChangeForChords
        {
            get { return _lengthChangeForChords; }
            set
            {
                Set(ref _lengthChangeForChords, value);
            }
        }


        public byte LengthChangeForWeb
        {
            get { return _lengthChangeWebQty; }
            set
            {
                Set(ref _lengthChangeWebQty, value);
            }
        }


        public byte WidthChangeForChords
        {
            get { return _widthChangeForChords; }
            set
            {
                Set(ref _widthChangeForChords, value);
            }
        }


        public byte WidthChangeForWebs
        {
            get { return _widthChangeForWebs; }
            set
            {
                Set(ref _widthChangeForWebs, value);
            }
        }


        public byte SingleBevelQty
        {
            get { return _singleBevelQty; }
            set
            {
                Set(ref _singleBevelQty, value);
            }
        }


        public byte DoubleBevelQty
        {
            get { return _doubleBevelQty; }
            set
            {
                Set(ref _doubleBevelQty, value);
            }
        }


        public byte MinPlyQty
        {
            get { return _minPlyQty; }
            set
            {
                Set(ref _minPlyQty, value);
            }
        }


        public byte MaxPlyQty
        {
            get { return _maxPlyQty; }
            set
            {
                Set(ref _maxPlyQty, value);
            }
        }


        /// <summary>
        /// The stored orientation is separate from the abstract IsStandardLumberOrientation, which
        /// derived classes supply.
        /// </summary>
        public LumberOrientation LumberOrientationFg
        {
            get { return _lumberOrientationFg; }
            set
            {
                Set(ref _lumberOrientationFg, value);
            }
        }


        public byte ExposedWindFg
        {
            get { return _exposedWindFg; }
            set
            {
                Set(ref _exposedWindFg, value);
            }
        }


        public byte SlipperySurfaceFg
        {
            get { return _slipperySurfaceFg; }
            set
            {
                Set(ref _slipperySurfaceFg, value);
            }
        }


        public byte NumberOfTopChords
        {
            get { return _topChordQty; }
            set
            {
                Set(ref _topChordQty, value);
            }
        }


        public byte NumberOfBottomChords
        {
            get { return _bottomChordQty; }
            set
            {
                Set(ref _bottomChordQty, value);
            }
        }


        /// <summary>
        /// Returns the raw byte; callers must interpret nonzero values themselves.
        /// </summary>
        public byte IsGableType
        {
            get { return _gableType; }
            set
            {
                Set(ref _gableType, value);
            }
        }


        public double SpanCarried
        {
            get { return _spanCarried; }
            set
            {
                Set(ref _spanCarried, value);
            }
        }


        public double SheathOnFrontTruss
        {
            get { return _sheathOnFrontTruss; }
            set
            {
                Set(ref _sheathOnFrontTruss, value);
            }
        }


        public double SheathOnBackTruss
        {
            get { return _sheathOnBackTruss; }
            set
            {
                Set(ref _sheathOnBackTruss, value);
            }
        }


        public byte SheathOnFrontPliesQty
        {
            get { return _sheathOnFrontPliesQty; }
            set
            {
                Set(ref _sheathOnFrontPliesQty, value);
            }
        }


        public byte SheathOnBackPliesQty
        {
            get { return _sheathOnBackPliesQty; }
            set
            {
                Set(ref _sheathOnBackPliesQty, value);
            }
        }


        public byte TotalPlateSetupPerTruss
        {
            get { return _totalPlateSetupPerTruss; }
            set
            {
                Set(ref _totalPlateSetupPerTruss, value);
            }
        }


        public string LoadingDescription
        {
            get { return _loadingDescription; }
            set  //  'LoadingDescription will have a max length of 255 in the property label record.
            {
                // Standardized with a limit of 255, the largest of the text limits in this class.
                Set(ref _loadingDescription, StringHelper.StandardizeString(value, 255));
            }
        }


        public short MemberQty
        {
            get { return _memberQty; }
            set
            {
                Set(ref _memberQty, value);
            }
        }

        public DesignStatus FullDesignStatus  //  This specifies the last full design status.  Could be different than the current component DesignStatus.
        {
            get { return _fullDesignStatus; }
            set
            {
                Set(ref _fullDesignStatus, value);
            }
        }

        /// <summary>
        /// This just converts the FullDesignStatus for easy passing through the lumber interop.
        /// </summary>
        public short FullDesignStatusInt
        {
            // The enum is cast to a short for callers that need a plain integer.
            get { return (short)FullDesignStatus; }
            // A C# enum cast does not check its range, so a short with no matching DesignStatus
            // member is stored as it is. The value goes through FullDesignStatus, so it reaches
            // the same Set call as a direct assignment.
            set { FullDesignStatus = (DesignStatus)value; }
        }

        public byte NumberOfSpliceBlocks
        {
            get { return _spliceBlockQty; }
            set
            {
                Set(ref _spliceBlockQty, value);
            }
        }


        public byte NumberOfStitchPlates
        {
            get { return _stitchPlateQty; }
            set
            {
                Set(ref _stitchPlateQty, value);
            }
        }

        /// <summary>
        /// Unlike BottomChordSize, the value is handed to Set without passing through
        /// StringHelper.StandardizeString.
        /// </summary>
        public string TopChordSize
        {
            get { return _topChordSize; }
            set { Set(ref _topChordSize, value); }
        }

        #endregion Design

        #endregion Public

        #endregion Properties

        #region Constructors

        /// <summary>Used for deserialisation</summary>
        protected ComponentRoofFloor() { }

        /// <summary>
        /// Passes the source to the base constructor; this constructor itself assigns none of the
        /// fields declared in this class.
        /// </summary>
        protected ComponentRoofFloor(ComponentRoofFloor toCopy) : base(toCopy) { }

        #endregion Constructors

        #region Methods

        #region Protected

        #region Component Specific Properties

        /// <summary>
        /// Copies every field declared here onto the target after the base class has copied its own
        /// part. Values go through the public setters rather than straight into the target's
        /// fields, so the string limits are applied again on the target.
        /// </summary>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            // The base result is discarded; this override returns true whatever the base returned.
            base.CopyContentsTo(context, target);
            // A direct cast, so a target that is not a ComponentRoofFloor throws
            // InvalidCastException instead of being skipped.
            ComponentRoofFloor crf = (ComponentRoofFloor)target;
            // Set from the context's ChangeNotifications ignore flag before any setter runs, so
            // that choice is in effect for all of the assignments below.
            crf._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            // Copies the field rather than the target's getter, and the setter standardizes it
            // again on the target.
            crf.Reference = _reference;
            crf.Description = _description;
            crf.TopChordPieceDepth = _topChordPieceDepth;
            crf.TopChordPieceWidth = _topChordPieceWidth;
            crf.TopChordSize = _topChordSize;
            crf.BottomChordPieceDepth = _bottomChordPieceDepth;
            crf.BottomChordPieceWidth = _bottomChordPieceWidth;
            crf.BottomChordSize = _bottomChordSize;
            crf.MaxSpan = _maxSpan;
            crf.RainLoad = _rainLoad;
            crf.FillerLength = _fillerLength;
            crf.Centers = _trussCenter;
            crf.LumberWidth = _lumberWidth;
            // Copying through BaseSpan also sets Length, since both write _span; Span and
            // SheathingArea need no copy because they are computed.
            crf.BaseSpan = _span;
            crf.LeftTopPitch = _leftTopPitch;
            crf.RightTopPitch = _rightTopPitch;
            crf.LeftBottomPitch = _leftBottomPitch;
            crf.RightBottomPitch = _rightBottomPitch;
            crf.LeftOverhang = _leftTopChordOverhang;
            crf.RightOverhang = _rightTopChordOverhang;
            crf.LeftHeelHeight = _leftHandHeelHeight;
            crf.RightHeelHeight = _rightHandHeelHeight;
            crf.LeftHeelButtCut = _leftHeelButtCut;
            crf.RightHeelButtCut = _rightHeelButtCut;
            crf.LeftHeelBearingSize = _leftHeelBearingSize;
            crf.RightHeelBearingSize = _rightHeelBearingSize;
            crf.LeftCantilever = _leftCantilever;
            crf.RightCantilever = _rightCantilever;
            crf.LeftStub = _leftStub;
            crf.RightStub = _rightStub;
            crf.DeadLoadBotChord = _deadLoadBotChord;
            crf.LiveLoadBotChord = _liveLoadBotChord;
            crf.SnowLoad = _snowLoad;
            crf.DeadLoadTopChord = _deadLoadTopChord;
            crf.LiveLoadTopChord = _liveLoadTopChord;
            crf.LumberLoadFactor = _lumberLoadFactor;
            crf.UnplatedJoints = _unplatedJointsQty;
            crf.Braces = _braceQty;
            crf.UniquePiecesQty = _uniquePiecesQty;
            // The nullable joint count is copied as it is, so a null source gives a null target.
            crf.NumberOfJoints = _jointQty;
            crf.Cuts = _cutQty;
            crf.SplicesAll = _splicesAll;
            crf.SplicesTop = _splicesTop;
            crf.SplicesBottom = _splicesBottom;
            crf.NumberOfSetupJoints = _setupJointQty;
            crf.AngleSetupQty = _angleSetupQty;
            crf.AngleChangeChordQty = _angleChangeChordQty;
            crf.AngleChangeWebQty = _angleChangeWebQty;
            crf.LengthChangeForChords = _lengthChangeForChords;
            crf.LengthChangeForWeb = _lengthChangeWebQty;
            crf.WidthChangeForChords = _widthChangeForChords;
            crf.WidthChangeForWebs = _widthChangeForWebs;
            crf.SingleBevelQty = _singleBevelQty;
            crf.DoubleBevelQty = _doubleBevelQty;
            crf.MinPlyQty = _minPlyQty;
            crf.MaxPlyQty = _maxPlyQty;
            crf.LumberOrientationFg = _lumberOrientationFg;
            crf.ExposedWindFg = _exposedWindFg;
            crf.SlipperySurfaceFg = _slipperySurfaceFg;
            crf.NumberOfTopChords = _topChordQty;
            crf.NumberOfBottomChords = _bottomChordQty;
            crf.IsGableType = _gableType;
            crf.SpanCarried = _spanCarried;
            crf.SheathOnFrontTruss = _sheathOnFrontTruss;
            crf.SheathOnBackTruss = _sheathOnBackTruss;
            crf.SheathOnFrontPliesQty = _sheathOnFrontPliesQty;
            crf.SheathOnBackPliesQty = _sheathOnBackPliesQty;
            crf.TotalPlateSetupPerTruss = _totalPlateSetupPerTruss;
            crf.LoadingDescription = _loadingDescription;
            crf.MemberQty = _memberQty;
            // Copies the stored full design status directly, so there is no need to also copy
            // FullDesignStatusInt, which only converts this value.
            crf.FullDesignStatus = _fullDesignStatus;
            crf.NumberOfSpliceBlocks = _spliceBlockQty;
            crf.NumberOfStitchPlates = _stitchPlateQty;
            crf.Thickness = _thickness;
            // Cleared once the copy finishes, so later edits on the target no longer depend on the
            // copy context's flag.
            crf._ignoreChangeNotifications = false;
            return true;
        }

        /// <summary>
        /// Reports whether this instance differs from the target: true for a difference, false for
        /// a match. The base check runs first, and the fields declared here are compared only when
        /// it does not already report a change.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A null or false result from the base falls through to the comparison below; only an
            // explicit true ends the check early.
            if (base.CheckIfHasChanges(context, target) == true)
                return true;
            // A soft cast, so a target of another type gives null here instead of throwing.
            ComponentRoofFloor crf = target as ComponentRoofFloor;
            // When the target is not a ComponentRoofFloor, the method skips the field comparison
            // and reaches the final return false.
            if (crf != null)
            {
                // Doubles are compared with PrecisionHelper.IsWithinTolerance, so small
                // floating-point drift does not count as a change. Strings, bytes, shorts and
                // enums must match exactly. The nullable joint count is compared as int?, so two
                // nulls are equal while null and 0 differ. Span and SheathingArea are not compared
                // because they come from fields that are.
                if (_reference == crf._reference && _description == crf._description &&
                    PrecisionHelper.IsWithinTolerance(_topChordPieceDepth, crf._topChordPieceDepth) &&
                    PrecisionHelper.IsWithinTolerance(_topChordPieceWidth, crf._topChordPieceWidth) &&
                    _topChordSize == crf._topChordSize &&
                    PrecisionHelper.IsWithinTolerance(_bottomChordPieceDepth, crf._bottomChordPieceDepth) &&
                    PrecisionHelper.IsWithinTolerance(_bottomChordPieceWidth, crf._bottomChordPieceWidth) &&
                    _bottomChordSize == crf._bottomChordSize &&
                    PrecisionHelper.IsWithinTolerance(_maxSpan, crf._maxSpan) &&
                    PrecisionHelper.IsWithinTolerance(_rainLoad, crf._rainLoad) &&
                    PrecisionHelper.IsWithinTolerance(_fillerLength, crf._fillerLength) &&
                    PrecisionHelper.IsWithinTolerance(_trussCenter, crf._trussCenter) &&
                    PrecisionHelper.IsWithinTolerance(_lumberWidth, crf._lumberWidth) &&
                    PrecisionHelper.IsWithinTolerance(_span, crf._span) &&
                    PrecisionHelper.IsWithinTolerance(_leftTopPitch, crf._leftTopPitch) &&
                    PrecisionHelper.IsWithinTolerance(_rightTopPitch, crf._rightTopPitch) &&
                    PrecisionHelper.IsWithinTolerance(_leftBottomPitch, crf._leftBottomPitch) &&
                    PrecisionHelper.IsWithinTolerance(_rightBottomPitch, crf._rightBottomPitch) &&
                    PrecisionHelper.IsWithinTolerance(_leftTopChordOverhang, crf._leftTopChordOverhang) &&
                    PrecisionHelper.IsWithinTolerance(_rightTopChordOverhang, crf._rightTopChordOverhang) &&
                    PrecisionHelper.IsWithinTolerance(_leftHandHeelHeight, crf._leftHandHeelHeight) &&
                    PrecisionHelper.IsWithinTolerance(_rightHandHeelHeight, crf._rightHandHeelHeight) &&
                    PrecisionHelper.IsWithinTolerance(_leftHeelButtCut, crf._leftHeelButtCut) &&
                    PrecisionHelper.IsWithinTolerance(_rightHeelButtCut, crf._rightHeelButtCut) &&
                    PrecisionHelper.IsWithinTolerance(_leftHeelBearingSize, crf._leftHeelBearingSize) &&
                    PrecisionHelper.IsWithinTolerance(_rightHeelBearingSize, crf._rightHeelBearingSize) &&
                    PrecisionHelper.IsWithinTolerance(_leftCantilever, crf._leftCantilever) &&
                    PrecisionHelper.IsWithinTolerance(_rightCantilever, crf._rightCantilever) &&
                    PrecisionHelper.IsWithinTolerance(_leftStub, crf._leftStub) &&
                    PrecisionHelper.IsWithinTolerance(_rightStub, crf._rightStub) &&
                    PrecisionHelper.IsWithinTolerance(_deadLoadBotChord, crf._deadLoadBotChord) &&
                    PrecisionHelper.IsWithinTolerance(_liveLoadBotChord, crf._liveLoadBotChord) &&
                    PrecisionHelper.IsWithinTolerance(_snowLoad, crf._snowLoad) &&
                    PrecisionHelper.IsWithinTolerance(_deadLoadTopChord, crf._deadLoadTopChord) &&
                    PrecisionHelper.IsWithinTolerance(_liveLoadTopChord, crf._liveLoadTopChord) &&
                    PrecisionHelper.IsWithinTolerance(_lumberLoadFactor, crf._lumberLoadFactor) &&
                    _unplatedJointsQty == crf._unplatedJointsQty && _braceQty == crf._braceQty && _uniquePiecesQty == crf._uniquePiecesQty &&
                    (int?)_jointQty == (int?)crf._jointQty && _cutQty == crf._cutQty && _splicesAll == crf._splicesAll &&
                    _splicesTop == crf._splicesTop && _splicesBottom == crf._splicesBottom && _setupJointQty == crf._setupJointQty &&
                    _angleSetupQty == crf._angleSetupQty && _angleChangeChordQty == crf._angleChangeChordQty && _angleChangeWebQty == crf._angleChangeWebQty &&
                    _lengthChangeForChords == crf._lengthChangeForChords &&
                    _lengthChangeWebQty == crf._lengthChangeWebQty && _widthChangeForChords == crf._widthChangeForChords && _widthChangeForWebs == crf._widthChangeForWebs &&
                    _singleBevelQty == crf._singleBevelQty && _doubleBevelQty == crf._doubleBevelQty && _minPlyQty == crf._minPlyQty && _maxPlyQty == crf._maxPlyQty &&
                    _lumberOrientationFg == crf._lumberOrientationFg && _exposedWindFg == crf._exposedWindFg && _slipperySurfaceFg == crf._slipperySurfaceFg &&
                    _topChordQty == crf._topChordQty && _bottomChordQty == crf._bottomChordQty && _gableType == crf._gableType &&
                    PrecisionHelper.IsWithinTolerance(_spanCarried, crf._spanCarried) &&
                    PrecisionHelper.IsWithinTolerance(_sheathOnFrontTruss, crf._sheathOnFrontTruss) &&
                    PrecisionHelper.IsWithinTolerance(_sheathOnBackTruss, crf._sheathOnBackTruss) && _sheathOnFrontPliesQty == crf._sheathOnFrontPliesQty &&
                    _sheathOnBackPliesQty == crf._sheathOnBackPliesQty && _totalPlateSetupPerTruss == crf._totalPlateSetupPerTruss &&
                    _loadingDescription == crf._loadingDescription && _memberQty == crf._memberQty && _fullDesignStatus == crf._fullDesignStatus &&
                    _spliceBlockQty == crf._spliceBlockQty && _stitchPlateQty == crf._stitchPlateQty && PrecisionHelper.IsWithinTolerance(_thickness, crf._thickness))
                {
                    // Every compared field matches, so no change is reported at this level.
                    return false;
                }
                // At least one field differs, which makes the whole component count as changed.
                return true;
            }
            // Reached only when the target is not a ComponentRoofFloor and the base did not report
            // a change.
            return false;
        }

        #endregion Component Specific Properties

        #endregion Protected

        #endregion Methods
    }
}
