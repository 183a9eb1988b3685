/*
 * Turns a stored diagram style, an optional viewport and a per-call override string into one
 * settled set of drawing settings for a frame renderer. The constructor finds the style, going
 * through the viewport when the id names one, and then CompileSettings runs a fixed sequence. It
 * applies the override string to a child copy of the style's properties, picks colours from the
 * chosen colour scheme, and builds the default dimension and member text style. It then reads each
 * style property with its unit conversion, selects and orders the dimension sets that match the
 * frame, and lets named style overrides replace a few colours and line widths. Sizes arrive in
 * metres and are stored either in internal units (times 1000) or in points (times about 2834.65).
 * A small group of flags and the dimension offsets have setters, but nothing derived from them is
 * recomputed when they change.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;


namespace LormeNix.Reporting.FrameImageRenderer
{
    #region class DiagramOptions

    // This class contains all of the diagram dependent properties.
    // The following dimensions added to the base level must be:
    // internal.  This is what a dimension object uses.  Never use the external user dim.
    // metric.  Never use imperial for anything as all calculations are done in metric.
    // display.  This is the ratio multiplied by the scale of the widget.
    // some calculations are divided by the draw ratio to get a draw proportional size
    //   this is not internal.  always multiply to get internal units.
    //
    //	NOTE:  Options only deal with the styles as defined in the database.  They
    //		   do not know what the style is geared towards (ie. Designer, Tekla).
    //		   If there are things within the layout that you need to detect, set
    //		   the variables according to what context this has been launched from.
    //

    internal class DiagramOptions
    {
        #region Constants & Statics

        /// <summary>
        /// Multiplier from the metre values stored in style properties to internal units: with a
        /// factor of 1000, a stored 0.045 becomes 45.
        /// </summary>
        private const double MetresToInternalUnits = 1000.0;
        /// <summary>
        /// Multiplier from metres to points, used for line widths, text sizes and on-page offsets:
        /// 0.001 m becomes about 2.83 points and 0.0254 m becomes exactly 72.
        /// </summary>
        private const double MetresToPoints = 2834.645669291339;        // 72 points per inch, 39.37 inches per metre

        #endregion

        #region Private Fields

        /// <summary>
        /// Set only when the constructor's id named a viewport, otherwise null. It is passed to
        /// every DimensionOptions built here, including the default one, so a viewport can affect
        /// dimension output.
        /// </summary>
        private ViewportDefinition _originalViewport;
        /// <summary>
        /// The diagram style actually used. The constructor throws rather than leave it null, so
        /// every later member reads it without a check.
        /// </summary>
        private DiagramStyle _originalStyle;
        /// <summary>
        /// Held exactly as passed to the constructor; only its OverrideSettings string is read
        /// during compile.
        /// </summary>
        private FrameOutputContext _outputContext;
        /// <summary>
        /// Taken from settings.DefaultDimensionInstance and kept next to the DimensionOptions built
        /// from it.
        /// </summary>
        private DimensionInstance _defaultDimensionInstance;
        private DimensionOptions _defaultDimension;
        /// <summary>
        /// Stays null when the default dimension has no point whose PointId is
        /// SymmetricalOffsetTick.
        /// </summary>
        private DimensionPointOptions _pointStyleDefaults;
        private DimensionOptions[] _dimensions;
        private MemberTextStyle _memberTextStyle;
        private bool _drawSymmetricEnlargement;
        private int _visiblePartId;
        private double[] _preferredScales;
        /// <summary>
        /// This and the next three bracing sizes hold the metre value times MetresToInternalUnits.
        /// </summary>
        private double _bracingWidth;
        private double _bracingHeight;
        private double _webBracingWidth;
        private double _webBracingHeight;
        /// <summary>
        /// Held in points, not internal units, because CompileStyleProperties scales it by
        /// MetresToPoints.
        /// </summary>
        private double _dimTextDistance;
        private bool _useCaddie;
        private bool _useLinesForPolygons;
        private bool _useLegacyScaleCalculation;
        private bool _ignoreItemSpecificColours;
        private bool _showCadObjects;
        private bool _hatchFillMatchingPosiStruts;
        private bool _showAnalog;
        private bool _showMoments;
        private bool _showMembers;
        private bool _showTurboWebOverlay;
        private bool _showBevels;
        private BevelOutputStyle _bevelOutputStyle;
        private bool _showStrongbackBlocks;
        private bool _showGableOutline;
        private bool _showPhysicalBearings;
        private bool _showBigPhysicalBearings;
        private bool _showInternalBearingLabels;
        private double _autoBigBearingWidth;
        private BigBearingInnerStyle _bigBearingInnerStyle;
        private double _beamPocketGapMin;
        private double _beamPocketGapMax;
        private bool _showPlates;
        private bool _showBoards;
        private bool _showUserDim;
        private bool _showOffsetDim;
        private bool _showPlywoodSheet;
        private bool _showAllUserDims;
        private bool _treatUserDimAsFixed;
        private bool _showBeamPocketWidths;
        private bool _showBeamPocketHeights;
        private bool _showWebBracing;
        private bool _showVariantWebBracing;
        private bool _showPurlins;
        private bool _showTBrace;
        private bool _showTCBracing;
        private bool _showBCBracing;
        private bool _showWebBracingA;
        private bool _showTCBracingA;
        private bool _showBCBracingA;
        private bool _showChevronBracing;
        private bool _showVariantChevronBracing;
        private bool _showRafterBracing;
        private bool _showVariantRafterBracing;
        private bool _showJigPoints;
        private bool _showPlateTeeth;
        private bool _showAnnotations;
        private bool _showWallAnnotations;
        private bool _showTankAnnotation;
        private bool _showTankAnnotationExtra;
        private bool _showTankAnnotationText;
        private bool _showCentreOfGravity;
        private bool _showSlingPositions;
        private bool _cutSheathingToProfile;
        private bool _showLeaderLineAnnotations;
        private bool _showTrussData;
        private bool _showTrussVersion;
        private bool _showVersionCompliance;
        private bool _showAtticRoomAnnotation;
        private bool _showAtticRoomAnnotationText;
        /// <summary>
        /// Internal units: the stored metre value times 1000.
        /// </summary>
        private double _atticRoomAnnotationUsefulHeight;
        private DataLocation _trussDataLocation;
        private bool _showMemberReductions;
        private bool _showNotchesAsOverlays;
        private string _extendedPurlinFormat;
        private bool _showHangers;
        private bool _alwaysShowAllHangers;
        private bool _showJackVariants;
        private bool _showShapeFileDimensions;
        private bool _showMaterialSummary;
        private bool _showPlateSummary;
        private bool _showUSPPlateSummary;
        private bool _showScrewNumbers;
        private bool _showAccidents;
        private bool _showScrewsOpaque;
        private bool _showScabConnections;
        private bool _showScabConnectorFacePref;
        private bool _showScabConnectionFixedDims;
        private bool _showMomentConnectionFixedDims;
        private bool _showMomentConnections;
        private bool _showNailConnections;
        /// <summary>
        /// This and the two text gaps after it are in points.
        /// </summary>
        private double _nailConnectionTextSize;
        private double _summaryTextGap;
        private double _standardTextGap;
        private bool _showPlateLabelOpaque;
        private bool _showOffsetsOpaque;
        private bool _showLabelPlateAngle;
        private bool _showLabelPlateName;
        private bool _showLabelPlateSize;
        private bool _showLabelJointNum;
        private bool _showJointLabelsAsLetter;
        private bool _showPlateLabelsSeparately;
        private PlateOrientationStyle _plateOrientationStyle;
        private PlateLabelLayoutMode _plateLabelLayoutMode;
        private bool _showInteriorJointLabels;
        /// <summary>
        /// Held in points; the font weight on the next line is stored as read, with no unit
        /// conversion.
        /// </summary>
        private double _interiorJointLabelFontSize;
        private double _interiorJointLabelFontWeight;
        private bool _showLabelLines;
        private bool _preferSingleLineLabels;
        private bool _showLeaderLines;
        private bool _displayDrawingNotes;
        private bool _includeNotesInScaling;
        private bool _allowNotesToOverlapDimensions;
        /// <summary>
        /// Tick heights and text sizes from here down to _offsetTextSize are in points; the two
        /// offset gaps that follow are in internal units.
        /// </summary>
        private double _topTickHeight;
        private double _botTickHeight;
        private double _defaultTickHeight;
        private double _defaultTextSize;
        private double _offsetTickHeight;
        private double _offsetTextSize;
        private double _offsetGap;
        private double _fixedOffsetGap;
        private bool _showToothCount;
        private double _toothCountTextSize;
        private double _toothCountFontWeight;
        private bool _showToothCountOpaque;
        private bool _showPlateQCData;
        private bool _showPlateQCToothData;
        private double _plateQCDataTextSize;
        private double _plateQCDataLineWidth;
        private bool _showPlateQCLegend;
        private double _plateQCLegendTextSize;
        private bool _showPlateQCLegendOpaque;
        private PlateQCLegendStyle _plateQCLegendStyle;
        private bool _showPlateGrid;
        private double _plateGridSpacing;
        private bool _useTickTowardsTruss;
        private bool _flipRHSMonoPart;
        private bool _stackDimOnlyUsePerParPlates;
        private ShowMemberFilter _showMemberText;
        private bool _memberTextOpaque;
        private bool _posiStrutMemberTextOpaque;
        private bool _memberTextOnOutside;
        private bool _useHorizontalRakes;
        private bool _useBCLabel;
        private bool _largeBCLabel;
        private bool _showPosiStrutMemberText;
        private bool _disableMemberTextRotation;
        private bool _disablePosiStrutMemberTextRotation;
        private double _variantTextSize;
        private double _screwTextSize;
        private bool _suppressStackMemberText;
        /// <summary>
        /// This and _minCMDistance are in internal units; _jigDotSize after them is in points.
        /// </summary>
        private double _minMMDistance;
        private double _minCMDistance;
        private double _jigDotSize;
        private JigPointSymbol _jigPointSymbol;
        private bool _circleCamberValues;
        private bool _showJigReferencePoint;
        private bool _useAlternateJigHeightCalculation;
        private bool _showJigPuckEjectors;
        private bool _showJigPuckEjectorLabels;
        private bool _showJigPuckRails;
        private bool _showJigPuckRailLabels;
        private bool _showJigRailLabelAboveRail;
        private bool _showJigPucks;
        private bool _showJigPuckRailMarks;
        private bool _showJigPuckTopLeftRevolutionsLabel;
        private bool _showJigPuckTopRightRevolutionsLabel;
        private bool _showJigPuckBottomLeftRevolutionsLabel;
        private bool _showJigPuckBottomRightRevolutionsLabel;
        private bool _showNegativeRevolutions;
        private bool _showRevolutionLabelsOnSingleLine;
        private bool _useDefaultRevolutionLabelsLength;
        private int _jigPuckRevolutionLabelsLength;
        private double _jigReferencePointSize;
        private bool _useOnlyHorizontalDimension;
        private bool _showOnlyBCHorizontalDimension;
        private string _atticRoomAnnotationUsefulHeightText;
        private string _scaleText;
        private string _variantText;
        private string _scaleFont;
        private string _standardFont;
        private double _annotationFontSize;
        private double _scaleFontWeight;
        private double _standardFontWeight;
        /// <summary>
        /// Every line width and text size from here down to _noteTextSize is in points.
        /// </summary>
        private double _mainLineWidth;
        private double _timberLineWidth;
        private double _plateLineWidth;
        private double _bracingLineWidth;
        private double _bearingLineWidth;
        private double _analogLineWidth;
        private double _dimensionLineWidth;
        private double _failureLineWidth;
        private double _scaleTextSize;
        private double _noteTextSize;
        private bool _circleScrewValues;
        private bool _circleJointValues;
        private bool _boxPlateLabel;
        private bool _boxHangerLabels;
        private bool _useUndersideApex;
        private bool _splitSliderJoint;
        private bool _showSymmetricalAngles;
        private bool _displayPly;
        private bool _showNearSidePosiStruts;
        private bool _showFarSidePosiStruts;
        private bool _useDottedLineForFarPosiStruts;
        private bool _showEliminatorMemberBracing;
        private bool _showTStiffenerMemberBracing;
        private bool _showIStiffenerMemberBracing;
        private bool _hatchFillTStiffenerMemberBracing;
        private bool _hatchFillIStiffenerMemberBracing;
        private RotationStyle _woodRotationStyle;
        private RotationStyle _posiRotationStyle;
        private bool _rotateWoodTruss;
        private bool _rotatePosiTruss;
        private bool _showBearingJoints;
        private bool _showAngleLines;
        private double _bracingTextSize;
        private bool _showBracingText;
        private bool _showAngleLinesAccurately;
        private bool _highPrecisionPitchOutput;
        private bool _rotateBracingText;
        private bool _fillBrace;
        private bool _shortTitle;
        private bool _showExtendedPurlinInfo;
        private bool _showSummaryAtBottom;
        private bool _showTrussWeight;
        private int _titlePriority;
        private string _weightDesc;
        private bool _moveHeelJointLabelToTC;
        private bool _useDesignPurlinSpacing;
        private bool _showOddSizedMembers;
        private bool _convertBCToCollar;
        /// <summary>
        /// Only used at compile time to force both the front and back scab-label flags on; it has
        /// no property of its own.
        /// </summary>
        private bool _suppressScabLabel;
        private bool _suppressFrontScabLabel;
        private bool _suppressBackScabLabel;
        private bool _showPlywoodLocation;
        private bool _showPlywoodWidth;
        private bool _showPlywoodDesc;
        private double _plywoodTextSize;
        private bool _showPlywoodLabels;
        private bool _boxPlywoodLabels;
        private bool _showPlywoodLabelsOpaque;
        private bool _hideDuplicatePlywoodLabels;
        private SheathingOutputStyle _plywoodOutputStyle;
        private PenType _nearSheetLineStyle;
        private PenType _farSheetLineStyle;
        private bool _showPlywoodOrientation;
        private bool _allowFlippedTruss;
        private bool _useOpaqueText;
        private bool _useDefaultBraceDesc;
        private bool _showCrossDimension;
        private bool _showStackDimensions;
        private bool _showTrimmedRoomWidth;
        private bool _showQCLabel;
        private double _qCLabelFontSize;
        private bool _showOffsetOrigins;
        private bool _markSymmetricPlateOffsets;
        private double _blowupNodeSize;
        private PlateReferenceSymbol _blowupNodeSymbol;
        private double _offsetJointRefSize;
        private PlateReferenceSymbol _offsetJointRefSymbol;
        /// <summary>
        /// Only used at compile time to force both the front and back scab flags on; it has no
        /// property of its own.
        /// </summary>
        private bool _showScabs;
        private bool _showBackScabs;
        private bool _showFrontScabs;
        private bool _showPartDescriptions;
        private bool _useLayoutBraceColours;
        private PenType _emptyPartDisplayStyle;
        /// <summary>
        /// The eight dimension offsets from here down are in points, and each has a setter, so
        /// callers can move them after construction.
        /// </summary>
        private double _topDimOffset;
        private double _bottomDimOffset;
        private double _leftDimOffset;
        private double _rightDimOffset;
        private double _topRakedDimOffset;
        private double _bottomRakedDimOffset;
        private double _topAnnotationDimOffset;
        private double _botAnnotationDimOffset;
        /// <summary>
        /// The gaps from here down to _verticalViewGap are in points; _externalGap is never below
        /// 1.
        /// </summary>
        private double _topDimGap;
        private double _bottomDimGap;
        private double _leftDimGap;
        private double _rightDimGap;
        private double _topRakedDimGap;
        private double _bottomRakedDimGap;
        private double _externalGap;
        private double _topAnnotationGap;
        private double _bottomAnnotationGap;
        private double _horizontalViewGap;
        private double _verticalViewGap;
        private bool _showHorizontalView;
        private bool _showVerticalView;
        private bool _showStudAboveOpening;
        private bool _showStudBelowOpening;
        private bool _showFullStudX;
        private bool _showAboveStudX;
        private bool _showBelowStudX;
        private bool _showHorizontalMemberX;
        private bool _showCentroidMark;
        private bool _showNonStructuralPlates;
        private bool _drawHighestCSILine;
        private bool _geometricStyleTextOrientation;
        /// <summary>
        /// Internal units, unlike the point-based sizes around it.
        /// </summary>
        private double _suppressSizeIfShorter;
        private bool _showJointMembers;
        private bool _showJointMemberText;
        private bool _showJointPlates;
        private bool _showJointPlateTeeth;
        private bool _showJointPhysicalBearings;
        private bool _showJointAnnotations;
        private bool _showLabelPlateGauge;
        private bool _showCDBStubInfo;
        private bool _showCDBCantInfo;
        /// <summary>
        /// Every colour field from here down is set by CompileColours, from the colour scheme or a
        /// built-in default. A few are then replaced by named style overrides at the end of
        /// CompileSettings.
        /// </summary>
        private Colour _dimensionBoxColour;
        private Colour _dimensionLineColour;
        private Colour _dimensionTextColour;
        private Colour _dimensionTickColour;
        private Colour _dimensionEndColour;
        private Colour _originMarkColour;
        private Colour _internalJigPointColour;
        private Colour _externalJigPointColour;
        private Colour _internalPlateColour;
        private Colour _nonStructuralInternalPlateColour;
        private Colour _externalPlateColour;
        private Colour _nonStructuralExternalPlateColour;
        private Colour _analogColour;
        private Colour _analogAccidentColour;
        private Colour _memberColour;
        private Colour _memberOutlineColour;
        private Colour _turboWebOverlayFillColour;
        private Colour _turboWebOverlayOutlineColour;
        private Colour _scabColour;
        private Colour _scabOutlineColour;
        private Colour _scabNailColour;
        private Colour _scabBoltColour;
        private Colour _scabNutColour;
        private Colour _scabWasherColour;
        private Colour _scabScrewColour;
        private Colour _scabToothPlateColour;
        private Colour _scabConnectorCentroidColour;
        private Colour _posiWebColour;
        private Colour _nearPosiColour;
        private Colour _farPosiColour;
        private Colour _posiOutlineColour;
        private Colour _internalBearingColour;
        private Colour _externalBearingColour;
        private Colour _annotationColour;
        private Colour _plywoodColour;
        private Colour _hiddenMemberColour;
        private Colour _memberReductionColour;
        private Colour _memberReductionOutlineColour;
        private Colour _jackVariantsColour;
        private Colour _webBracingColour;
        private Colour _chevronBracingColour;
        private Colour _rafterBracingColour;
        private Colour _topChordBracingColour;
        private Colour _bottomChordBracingColour;
        private Colour _purlinBracingColour;
        private Colour _tBraceColour;
        private Colour _accidentColour;
        private Colour _nailClusterColour;
        private Colour _nailClusterOutlineColour;
        private Colour _loadDiagramTextColour;
        private Colour _fullStudColour;
        private Colour _aboveStudColour;
        private Colour _belowStudColour;
        private Colour _baseLoadColour;
        private Colour _baseLoadOutlineColour;
        private Colour _highestCSIShearLineColour;
        private Colour _plateReferencePointLineColour;
        private Colour _plateReferencePointFillColour;
        private Colour _jointReferencePointLineColour;
        private Colour _jointReferencePointFillColour;
        private Colour _eliminatorMemberBracingColour;
        private Colour _eliminatorMemberBracingOutlineColour;
        private Colour _tStiffenerMemberBracingColour;
        private Colour _tStiffenerMemberBracingOutlineColour;
        private Colour _iStiffenerMemberBracingColour;
        private Colour _iStiffenerMemberBracingOutlineColour;
        private Colour _internalPlateHighlightColour;
        private Colour _externalPlateHighlightColour;
        private Colour _defaultVerticalMemberFill;
        private Colour _defaultHorizontalMemberFill;
        /// <summary>
        /// Null unless the Members style override supplies a LineThickness.
        /// </summary>
        private double? _memberOutlineThicknessOverride;
        /// <summary>
        /// Assigned near the end of CompileSettings, after the dimensions have been resolved with
        /// the same parser instance.
        /// </summary>
        private ColourParser _colourParser;

        #endregion

        #region class DimensionSetComparer

        /// <summary>
        /// Orders dimension sets from least to most specific: Universal (0), TrussApplication (1),
        /// TrussType (2), Part (3). ResolveDimensions sorts with it, so the built DimensionOptions
        /// list holds universal dimensions first and part dimensions last.
        /// </summary>
        private class DimensionSetComparer : IComparer<DimensionSet>
        {
            /// <summary>
            /// A single shared comparer created in the static constructor. It keeps no per-instance
            /// state, so one object serves every sort.
            /// </summary>
            public static readonly DimensionSetComparer Instance;

            /// <summary>
            /// Map from set type to priority, filled once in the static constructor and only read
            /// afterwards.
            /// </summary>
            private static SortedDictionary<DimensionSetType, int> _priorityBySetType;

            /// <summary>
            /// Runs once before the first use of Instance or GetPriority, so the table is complete
            /// before any comparison. A new DimensionSetType needs a row here, or it drops into the
            /// catch-all priority in GetPriority.
            /// </summary>
            static DimensionSetComparer()
            {
                DimensionSetComparer.Instance = new DimensionSetComparer();

                _priorityBySetType = new SortedDictionary<DimensionSetType, int>();
                _priorityBySetType.Add(DimensionSetType.Universal, 0);
                _priorityBySetType.Add(DimensionSetType.TrussApplication, 1);
                _priorityBySetType.Add(DimensionSetType.TrussType, 2);
                _priorityBySetType.Add(DimensionSetType.Part, 3);
            }

            /// <summary>
            /// Looks the type up in the priority table. Types missing from the table get the
            /// table's count, which is 4 with the four rows above, so they sort after Part.
            /// ResolveDimensions only adds sets of the four listed types, so it never hits this
            /// fallback.
            /// </summary>
            private static int GetPriority(DimensionSetType setType)
            {
                int priority;

                if (_priorityBySetType.TryGetValue(setType, out priority) == false)
                {
                    priority = _priorityBySetType.Count;
                }

                return priority;
            }

            /// <summary>
            /// Compares by priority only and returns -1, 0 or 1: a Part set (3) against a Universal
            /// set (0) gives 1, so the Part set sorts later. Two sets of the same type compare as
            /// 0, and List.Sort does not promise to keep equal elements in their original order.
            /// </summary>
            public int Compare(DimensionSet lhs, DimensionSet rhs)
            {
                int lhsPriority = DimensionSetComparer.GetPriority(lhs.SetType);
                int rhsPriority = DimensionSetComparer.GetPriority(rhs.SetType);

                if (lhsPriority == rhsPriority)
                {
                    return 0;
                }
                else
                {
                    return (lhsPriority < rhsPriority) ? -1 : 1;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Id of the resolved diagram style. It differs from the constructor's id when that id
        /// named a viewport.
        /// </summary>
        public Guid StyleId
        {
            get 
            {
                return _originalStyle.Id;
            }
        }

        /// <summary>
        /// Display name of the resolved style, not of the viewport when one was used.
        /// </summary>
        public string StyleName
        {
            get
            {
                return _originalStyle.DisplayName;
            }
        }

        /// <summary>
        /// The context passed to the constructor. Its OverrideSettings string has already been
        /// applied by the time any property can be read.
        /// </summary>
        public FrameOutputContext OutputContext
        {
            get
            {
                return _outputContext;
            }
        }

        /// <summary>
        /// Gets the default definition (from which all other definitions are based).
        /// </summary>
        public DimensionOptions DefaultDimension
        {
            // Built from settings.DefaultDimensionInstance with the viewport and colour parser.
            // CompileSettings replaces an Unknown DistanceStyle with Internal before the object
            // can be read.
            get
            {
                return _defaultDimension;
            }
        }

        /// <summary>
        /// Gets the resolved point style defaults.
        /// </summary>
        public DimensionPointOptions PointStyleDefaults
        {
            // The first point in DefaultDimension.Points whose PointId is SymmetricalOffsetTick,
            // or null when there is none.
            get
            {
                return _pointStyleDefaults;
            }
        }

        /// <summary>
        /// Gets an array of dimension option definitions.
        /// </summary>
        public DimensionOptions[] Dimensions
        {
            // Filled by ResolveDimensions in priority order, leaving out suppressed, removed and
            // definition-less instances; it may be empty. The field's array itself is returned, so
            // a change made to it is seen by every later reader.
            get
            {
                return _dimensions;
            }
        }

        /// <summary>
        /// Gets the active member text format style.
        /// </summary>
        public MemberTextStyle MemberTextStyle
        {
            // Either the MemberTextStyle entity named by the style's MemberTextStyle property, or
            // a new MemberTextStyle built from the settings when that property is unset or names
            // no entity.
            get
            {
                return _memberTextStyle;
            }
        }

        public bool DrawSymmetricEnlargement
        {
            get
            {
                return _drawSymmetricEnlargement;
            }
        }

        /// <summary>
        /// Read as an integer from the VisiblePartId property, with no conversion.
        /// </summary>
        public int VisiblePartId
        {
            get
            {
                return _visiblePartId;
            }
        }

        /// <summary>
        /// Gets a list of preferred scales for this style.
        /// </summary>
        public double[] PreferredScales
        {
            // Read through GetScalePropertyValue from PreferredScales; the field's array is
            // returned as is.
            get
            {
                return _preferredScales;
            }
        }

        /// <summary>
        /// Gets the bracing width variable default (in mm).
        /// </summary>
        public double BracingWidth
        {
            // The stored value is the style's metre value times 1000: a style value of 0.045 gives
            // 45.
            get
            {
                return _bracingWidth;
            }
        }

        /// <summary>
        /// Gets the bracing height variable default (in mm).
        /// </summary>
        public double BracingHeight
        {
            get
            {
                return _bracingHeight;
            }
        }

        /// <summary>
        /// Gets the web bracing width variable default (in mm).
        /// </summary>
        public double WebBracingWidth
        {
            // When the style has no WebBracingWidth, the BracingWidth metre value is used before
            // scaling, so both come out equal.
            get
            {
                return _webBracingWidth;
            }
        }

        /// <summary>
        /// Gets the web bracing height variable default (in mm).
        /// </summary>
        public double WebBracingHeight
        {
            // When the style has no WebBracingHeight, the BracingHeight metre value is used before
            // scaling, so both come out equal.
            get
            {
                return _webBracingHeight;
            }
        }

        /// <summary>
        /// Gets the text-to-line distance (in mm).
        /// </summary>
        public double DimTextDistance
        {
            // The value is in points, because CompileStyleProperties multiplies the metre value by
            // MetresToPoints: 0.002 m gives about 5.67.
            get
            {
                return _dimTextDistance;
            }
        }
        
        public bool UseCaddie
        {
            get
            {
                return _useCaddie;
            }
        }

        public bool UseLinesForPolygons
        {
            get
            {
                return _useLinesForPolygons;
            }
        }

        public bool UseLegacyScaleCalculation
        {
            get
            {
                return _useLegacyScaleCalculation;
            }
        }

        public bool IgnoreItemSpecificColours
        {
            get
            {
                return _ignoreItemSpecificColours;
            }
        }

        public bool ShowCadObjects
        {
            get
            {
                return _showCadObjects;
            }
        }

        public bool HatchFillMatchingPosiStruts
        {
            get
            {
                return _hatchFillMatchingPosiStruts;
            }
        }

        public bool ShowAnalog
        {
            get
            {
                return _showAnalog;
            }
        }

        public bool ShowMoments
        {
            get
            {
                return _showMoments;
            }
        }

        public bool ShowMembers
        {
            get
            {
                return _showMembers;
            }
        }

        public bool ShowTurboWebOverlay
        {
            get
            {
                return _showTurboWebOverlay;
            }
        }

        public bool ShowBevels
        {
            get
            {
                return _showBevels;
            }
        }

        public BevelOutputStyle BevelOutputStyle
        {
            get
            {
                return _bevelOutputStyle;
            }
        }

        public bool ShowStrongbackBlocks
        {
            get
            {
                return _showStrongbackBlocks;
            }
        }

        public bool ShowGableOutline
        {
            get
            {
                return _showGableOutline;
            }
        }

        /// <summary>
        /// Settable after construction. ShowBigPhysicalBearings took this flag as its fallback
        /// during compile, so setting it later does not change that flag.
        /// </summary>
        public bool ShowPhysicalBearings
        {
            get
            {
                return _showPhysicalBearings;
            }

            set
            {
                _showPhysicalBearings = value;
            }
        }

        /// <summary>
        /// Falls back to the ShowPhysicalBearings value when the style leaves
        /// ShowBigPhysicalBearings unset; after that it is set on its own.
        /// </summary>
        public bool ShowBigPhysicalBearings
        {
            get
            {
                return _showBigPhysicalBearings;
            }

            set
            {
                _showBigPhysicalBearings = value;
            }
        }

        public bool ShowInternalBearingLabels
        {
            get
            {
                return _showInternalBearingLabels;
            }

            set
            {
                _showInternalBearingLabels = value;
            }
        }

        /// <summary>
        /// Internal units: the metre value times 1000.
        /// </summary>
        public double AutoBigBearingWidth
        {
            get
            {
                return _autoBigBearingWidth;
            }
        }

        /// <summary>
        /// Falls back to BigBearingInnerStyle.Squeeze when the style leaves it unset.
        /// </summary>
        public BigBearingInnerStyle BigBearingInnerStyle
        {
            get
            {
                return _bigBearingInnerStyle;
            }
        }

        /// <summary>
        /// Internal units; paired with BeamPocketGapMax, with no check here that the minimum is
        /// below the maximum.
        /// </summary>
        public double BeamPocketGapMin
        {
            get
            {
                return _beamPocketGapMin;
            }
        }

        /// <summary>
        /// Internal units: the metre value times 1000.
        /// </summary>
        public double BeamPocketGapMax
        {
            get
            {
                return _beamPocketGapMax;
            }
        }

        public bool ShowPlates
        {
            get
            {
                return _showPlates;
            }
        }

        public bool ShowBoards
        {
            get
            {
                return _showBoards;
            }
        }

        public bool ShowUserDim
        {
            get
            {
                return _showUserDim;
            }
        }

        public bool ShowOffsetDim
        {
            get
            {
                return _showOffsetDim;
            }
        }

        public bool ShowPlywoodSheet
        {
            get
            {
                return _showPlywoodSheet;
            }
        }

        public bool ShowAllUserDims
        {
            get
            {
                return _showAllUserDims;
            }
        }

        public bool TreatUserDimAsFixed
        {
            get
            {
                return _treatUserDimAsFixed;
            }
        }

        public bool ShowBeamPocketWidths
        {
            get
            {
                return _showBeamPocketWidths;
            }
        }

        public bool ShowBeamPocketHeights
        {
            get
            {
                return _showBeamPocketHeights;
            }
        }

        /// <summary>
        /// Settable, but ShowVariantWebBracing, ShowTCBracing, ShowBCBracing and ShowWebBracingA
        /// copied this value as their fallback at compile time, so setting it here leaves them
        /// unchanged.
        /// </summary>
        public bool ShowWebBracing
        {
            get
            {
                return _showWebBracing;
            }

            set
            {
                _showWebBracing = value;
            }
        }

        /// <summary>
        /// Falls back to the compiled ShowWebBracing value when the style leaves
        /// ShowVariantWebBracing unset.
        /// </summary>
        public bool ShowVariantWebBracing
        {
            get
            {
                return _showVariantWebBracing;
            }
        }

        public bool ShowPurlins
        {
            get
            {
                return _showPurlins;
            }

            set
            {
                _showPurlins = value;
            }
        }

        public bool ShowTBrace
        {
            get
            {
                return _showTBrace;
            }

            set
            {
                _showTBrace = value;
            }
        }

        /// <summary>
        /// Falls back to ShowWebBracing when unset in the style. It is settable, but ShowTCBracingA
        /// was derived from the compiled value and does not follow later changes.
        /// </summary>
        public bool ShowTCBracing
        {
            get
            {
                return _showTCBracing;
            }

            set
            {
                _showTCBracing = value;
            }
        }

        /// <summary>
        /// Falls back to ShowWebBracing when unset in the style. It is settable, but ShowBCBracingA
        /// was derived from the compiled value and does not follow later changes.
        /// </summary>
        public bool ShowBCBracing
        {
            get
            {
                return _showBCBracing;
            }

            set
            {
                _showBCBracing = value;
            }
        }

        /// <summary>
        /// Falls back to the compiled ShowWebBracing value when the style leaves ShowWebBracingA
        /// unset.
        /// </summary>
        public bool ShowWebBracingA
        {
            get
            {
                return _showWebBracingA;
            }
        }

        /// <summary>
        /// Falls back to ShowTCBracing, which itself falls back to ShowWebBracing, so a style that
        /// sets only ShowWebBracing turns on all three.
        /// </summary>
        public bool ShowTCBracingA
        {
            get
            {
                return _showTCBracingA;
            }
        }

        /// <summary>
        /// Falls back to ShowBCBracing, which itself falls back to ShowWebBracing.
        /// </summary>
        public bool ShowBCBracingA
        {
            get
            {
                return _showBCBracingA;
            }
        }

        /// <summary>
        /// Settable. ShowVariantChevronBracing took the compiled value as its fallback and does not
        /// follow later changes.
        /// </summary>
        public bool ShowChevronBracing
        {
            get
            {
                return _showChevronBracing;
            }

            set
            {
                _showChevronBracing = value;
            }
        }

        /// <summary>
        /// Falls back to the compiled ShowChevronBracing value when unset in the style.
        /// </summary>
        public bool ShowVariantChevronBracing
        {
            get
            {
                return _showVariantChevronBracing;
            }
        }

        /// <summary>
        /// Settable. ShowVariantRafterBracing took the compiled value as its fallback and does not
        /// follow later changes.
        /// </summary>
        public bool ShowRafterBracing
        {
            get
            {
                return _showRafterBracing;
            }

            set
            {
                _showRafterBracing = value;
            }
        }

        /// <summary>
        /// Falls back to the compiled ShowRafterBracing value when unset in the style.
        /// </summary>
        public bool ShowVariantRafterBracing
        {
            get
            {
                return _showVariantRafterBracing;
            }
        }

        public bool ShowJigPoints
        {
            get
            {
                return _showJigPoints;
            }
        }

        public bool ShowPlateTeeth
        {
            get
            {
                return _showPlateTeeth;
            }
        }

        public bool ShowAnnotations
        {
            get
            {
                return _showAnnotations;
            }

            set
            {
                _showAnnotations = value;
            }
        }

        public bool ShowWallAnnotations
        {
            get
            {
                return _showWallAnnotations;
            }

            set
            {
                _showWallAnnotations = value;
            }
        }

        public bool ShowTankAnnotation
        {
            get
            {
                return _showTankAnnotation;
            }

            set
            {
                _showTankAnnotation = value;
            }
        }

        public bool ShowTankAnnotationExtra
        {
            get
            {
                return _showTankAnnotationExtra;
            }

            set
            {
                _showTankAnnotationExtra = value;
            }
        }

        public bool ShowTankAnnotationText
        {
            get
            {
                return _showTankAnnotationText;
            }

            set
            {
                _showTankAnnotationText = value;
            }
        }

        public bool ShowCentreOfGravity
        {
            get
            {
                return _showCentreOfGravity;
            }
        }

        public bool ShowSlingPositions
        {
            get
            {
                return _showSlingPositions;
            }
        }

        public bool CutSheathingToProfile
        {
            get
            {
                return _cutSheathingToProfile;
            }
        }

        public bool ShowLeaderLineAnnotations
        {
            get
            {
                return _showLeaderLineAnnotations;
            }

            set
            {
                _showLeaderLineAnnotations = value;
            }
        }

        public bool ShowTrussData
        {
            get
            {
                return _showTrussData;
            }

            set
            {
                _showTrussData = value;
            }
        }

        public bool ShowTrussVersion
        {
            get
            {
                return _showTrussVersion;
            }

            set
            {
                _showTrussVersion = value;
            }
        }

        public bool ShowVersionCompliance
        {
            get
            {
                return _showVersionCompliance;
            }

            set
            {
                _showVersionCompliance = value;
            }
        }

        public bool ShowAtticRoomAnnotation
        {
            get
            {
                return _showAtticRoomAnnotation;
            }
        }

        public bool ShowAtticRoomAnnotationText
        {
            get
            {
                return _showAtticRoomAnnotationText;
            }
        }

        /// <summary>
        /// Internal units: the metre value times 1000.
        /// </summary>
        public double AtticRoomAnnotationUsefulHeight
        {
            get
            {
                return _atticRoomAnnotationUsefulHeight;
            }
        }

        public DataLocation TrussDataLocation
        {
            get
            {
                return _trussDataLocation;
            }
        }

        public bool ShowMemberReductions
        {
            get
            {
                return _showMemberReductions;
            }

            set
            {
                _showMemberReductions = value;
            }
        }

        /// <summary>
        /// Gets whether notches should be drawn as overlays instead of being deducted from the member cross-section.
        /// </summary>
        public bool ShowNotchesAsOverlays
        {
            // Read with true as its fallback, so a style that never mentions ShowNotchesAsOverlays
            // gets overlays.
            get
            {
                return _showNotchesAsOverlays;
            }

            set
            {
                _showNotchesAsOverlays = value;
            }
        }

        /// <summary>
        /// Returned as read from the ExtendedPurlinFormat property, with no parsing here.
        /// </summary>
        public string ExtendedPurlinFormat
        {
            get
            {
                return _extendedPurlinFormat;
            }
        }

        public bool ShowHangers
        {
            get
            {
                return _showHangers;
            }

            set
            {
                _showHangers = value;
            }
        }

        public bool AlwaysShowAllHangers
        {
            get
            {
                return _alwaysShowAllHangers;
            }

            set
            {
                _alwaysShowAllHangers = value;
            }
        }

        public bool ShowJackVariants
        {
            get
            {
                return _showJackVariants;
            }
        }

        public bool ShowShapeFileDimensions
        {
            get
            {
                return _showShapeFileDimensions;
            }

            set
            {
                _showShapeFileDimensions = value;
            }
        }

        public bool ShowMaterialSummary
        {
            get
            {
                return _showMaterialSummary;
            }

            set
            {
                _showMaterialSummary = value;
            }
        }

        public bool ShowPlateSummary
        {
            get
            {
                return _showPlateSummary;
            }

            set
            {
                _showPlateSummary = value;
            }
        }

        public bool ShowUSPPlateSummary
        {
            get
            {
                return _showUSPPlateSummary;
            }

            set
            {
                _showUSPPlateSummary = value;
            }
        }

        public bool ShowScrewNumbers
        {
            get
            {
                return _showScrewNumbers;
            }
        }

        public bool ShowAccidents
        {
            get
            {
                return _showAccidents;
            }
        }

        public bool ShowScrewsOpaque
        {
            get
            {
                return _showScrewsOpaque;
            }
        }

        public bool ShowScabConnections
        {
            get
            {
                return _showScabConnections;
            }

            set
            {
                _showScabConnections = value;
            }
        }

        public bool ShowScabConnectorFacePref
        {
            get
            {
                return _showScabConnectorFacePref;
            }
        }

        public bool ShowScabConnectionFixedDims
        {
            get
            {
                return _showScabConnectionFixedDims;
            }
        }

        public bool ShowMomentConnectionFixedDims
        {
            get
            {
                return _showMomentConnectionFixedDims;
            }
        }

        public bool ShowMomentConnections
        {
            get
            {
                return _showMomentConnections;
            }

            set
            {
                _showMomentConnections = value;
            }
        }

        public bool ShowNailConnections
        {
            get
            {
                return _showNailConnections;
            }

            set
            {
                _showNailConnections = value;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double NailConnectionTextSize
        {
            get
            {
                return _nailConnectionTextSize;
            }
        }

        /// <summary>
        /// Points; StandardTextGap below uses the same conversion.
        /// </summary>
        public double SummaryTextGap
        {
            get
            {
                return _summaryTextGap;
            }
        }

        public double StandardTextGap
        {
            get
            {
                return _standardTextGap;
            }
        }

        public bool ShowPlateLabelOpaque
        {
            get
            {
                return _showPlateLabelOpaque;
            }
        }

        public bool ShowOffsetsOpaque
        {
            get
            {
                return _showOffsetsOpaque;
            }
        }

        public bool ShowLabelPlateAngle
        {
            get
            {
                return _showLabelPlateAngle;
            }
        }

        public bool ShowLabelPlateName
        {
            get
            {
                return _showLabelPlateName;
            }
        }

        public bool ShowLabelPlateSize
        {
            get
            {
                return _showLabelPlateSize;
            }
        }

        public bool ShowLabelJointNum
        {
            get
            {
                return _showLabelJointNum;
            }
        }

        public bool ShowJointLabelsAsLetter
        {
            get
            {
                return _showJointLabelsAsLetter;
            }
        }

        public bool ShowPlateLabelsSeparately
        {
            get
            {
                return _showPlateLabelsSeparately;
            }
        }

        public PlateOrientationStyle PlateOrientationStyle
        {
            get
            {
                return _plateOrientationStyle;
            }
        }

        /// <summary>
        /// Read from the style as an enum and settable afterwards by callers.
        /// </summary>
        public PlateLabelLayoutMode PlateLabelLayoutMode
        {
            get
            {
                return _plateLabelLayoutMode;
            }

            set
            {
                _plateLabelLayoutMode = value;
            }
        }

        public bool ShowInteriorJointLabels
        {
            get
            {
                return _showInteriorJointLabels;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double InteriorJointLabelFontSize
        {
            get
            {
                return _interiorJointLabelFontSize;
            }
        }

        /// <summary>
        /// Stored as read; weights are not unit-converted.
        /// </summary>
        public double InteriorJointLabelFontWeight
        {
            get
            {
                return _interiorJointLabelFontWeight;
            }
        }

        public bool ShowLabelLines
        {
            get
            {
                return _showLabelLines;
            }
        }

        /// <summary>
        /// Read with true as its fallback, and settable after construction.
        /// </summary>
        public bool PreferSingleLineLabels
        {
            get
            {
                return _preferSingleLineLabels;
            }

            set
            {
                _preferSingleLineLabels = value;
            }
        }

        public bool ShowLeaderLines
        {
            get
            {
                return _showLeaderLines;
            }
        }

        public bool DisplayDrawingNotes
        {
            get
            {
                return _displayDrawingNotes;
            }

            set
            {
                _displayDrawingNotes = value;
            }
        }

        public bool IncludeNotesInScaling
        {
            get
            {
                return _includeNotesInScaling;
            }
        }

        /// <summary>
        /// Read with true as its fallback when the style leaves it unset.
        /// </summary>
        public bool AllowNotesToOverlapDimensions
        {
            get
            {
                return _allowNotesToOverlapDimensions;
            }
        }

        /// <summary>
        /// Points, like every tick height and text size in this group.
        /// </summary>
        public double TopTickHeight
        {
            get
            {
                return _topTickHeight;
            }
        }

        public double BotTickHeight
        {
            get
            {
                return _botTickHeight;
            }
        }

        public double DefaultTickHeight
        {
            get
            {
                return _defaultTickHeight;
            }
        }

        public double DefaultTextSize
        {
            get
            {
                return _defaultTextSize;
            }
        }

        public double OffsetTickHeight
        {
            get
            {
                return _offsetTickHeight;
            }
        }

        public double OffsetTextSize
        {
            get
            {
                return _offsetTextSize;
            }
        }

        /// <summary>
        /// Internal units, unlike the point-based tick heights and text sizes next to it.
        /// </summary>
        public double OffsetGap
        {
            get
            {
                return _offsetGap;
            }
        }

        /// <summary>
        /// Gets the minimum distance (in millimeter units) between shared origins.
        /// </summary>
        public double FixedOffsetGap
        {
            // Computed as the metre value times MetresToInternalUnits.
            get
            {
                return _fixedOffsetGap;
            }
        }

        public bool ShowToothCount
        {
            get
            {
                return _showToothCount;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double ToothCountTextSize
        {
            get
            {
                return _toothCountTextSize;
            }
        }

        /// <summary>
        /// Stored as read, with no unit conversion.
        /// </summary>
        public double ToothCountFontWeight
        {
            get
            {
                return _toothCountFontWeight;
            }
        }

        public bool ShowToothCountOpaque
        {
            get
            {
                return _showToothCountOpaque;
            }
        }

        public bool ShowPlateQCData
        {
            get
            {
                return _showPlateQCData;
            }
        }

        public bool ShowPlateQCToothData
        {
            get
            {
                return _showPlateQCToothData;
            }
        }

        /// <summary>
        /// Points; PlateQCDataLineWidth and PlateQCLegendTextSize use the same conversion.
        /// </summary>
        public double PlateQCDataTextSize
        {
            get
            {
                return _plateQCDataTextSize;
            }
        }

        public double PlateQCDataLineWidth
        {
            get
            {
                return _plateQCDataLineWidth;
            }
        }

        public bool ShowPlateQCLegend
        {
            get
            {
                return _showPlateQCLegend;
            }
        }

        public double PlateQCLegendTextSize
        {
            get
            {
                return _plateQCLegendTextSize;
            }
        }

        public bool ShowPlateQCLegendOpaque
        {
            get
            {
                return _showPlateQCLegendOpaque;
            }
        }

        /// <summary>
        /// Gets the aggregation style for plate-QC-type legends.
        /// </summary>
        public PlateQCLegendStyle PlateQCLegendStyle
        {
            // Falls back to PlateQCLegendStyle.Summarize when the style leaves it unset.
            get
            {
                return _plateQCLegendStyle;
            }
        }

        public bool ShowPlateGrid
        {
            get
            {
                return _showPlateGrid;
            }
        }

        /// <summary>
        /// Internal units: the metre value times 1000.
        /// </summary>
        public double PlateGridSpacing
        {
            get
            {
                return _plateGridSpacing;
            }
        }

        public bool UseTickTowardsTruss
        {
            get
            {
                return _useTickTowardsTruss;
            }
        }

        public bool FlipRHSMonoPart
        {
            get
            {
                return _flipRHSMonoPart;
            }
        }

        public bool StackDimOnlyUsePerParPlates
        {
            get
            {
                return _stackDimOnlyUsePerParPlates;
            }
        }

        /// <summary>
        /// Falls back to default(ShowMemberFilter) when the style leaves ShowMemberText unset.
        /// </summary>
        public ShowMemberFilter ShowMemberText
        {
            get
            {
                return _showMemberText;
            }
        }

        public bool MemberTextOpaque
        {
            get
            {
                return _memberTextOpaque;
            }
        }

        /// <summary>
        /// Falls back to the compiled MemberTextOpaque value when unset in the style.
        /// </summary>
        public bool PosiStrutMemberTextOpaque
        {
            get
            {
                return _posiStrutMemberTextOpaque;
            }
        }

        public bool MemberTextOnOutside
        {
            get
            {
                return _memberTextOnOutside;
            }
        }

        public bool UseHorizontalRakes
        {
            get
            {
                return _useHorizontalRakes;
            }
        }

        public bool UseBCLabel
        {
            get
            {
                return _useBCLabel;
            }
        }

        public bool LargeBCLabel
        {
            get
            {
                return _largeBCLabel;
            }
        }

        public bool DisableMemberTextRotation
        {
            get
            {
                return _disableMemberTextRotation;
            }
        }

        /// <summary>
        /// Falls back to the compiled DisableMemberTextRotation value when unset in the style.
        /// </summary>
        public bool DisablePosiStrutMemberTextRotation
        {
            get
            {
                return _disablePosiStrutMemberTextRotation;
            }
        }

        public bool ShowPosiStrutMemberText
        {
            get
            {
                return _showPosiStrutMemberText;
            }
        }

        /// <summary>
        /// Points; ScrewTextSize below uses the same conversion.
        /// </summary>
        public double VariantTextSize
        {
            get
            {
                return _variantTextSize;
            }
        }

        public double ScrewTextSize
        {
            get
            {
                return _screwTextSize;
            }
        }

        public bool SuppressStackMemberText
        {
            get
            {
                return _suppressStackMemberText;
            }
        }

        /// <summary>
        /// Internal units: a style value of 0.01 gives 10. MinCMDistance is converted the same way.
        /// </summary>
        public double MinMMDistance
        {
            get
            {
                return _minMMDistance;
            }
        }

        public double MinCMDistance
        {
            get
            {
                return _minCMDistance;
            }
        }

        /// <summary>
        /// Points, although the two distances just above are in internal units.
        /// </summary>
        public double JigDotSize
        {
            get
            {
                return _jigDotSize;
            }
        }

        /// <summary>
        /// Gets the style used to represent jig points.
        /// </summary>
        public JigPointSymbol JigPointSymbol
        {
            // Falls back to JigPointSymbol.Diamond when the style leaves it unset.
            get
            {
                return _jigPointSymbol;
            }
        }

        public bool CircleCamberValues
        {
            get
            {
                return _circleCamberValues;
            }
        }

        /// <summary>
        /// Settable after construction, for callers that adjust jig output.
        /// </summary>
        public bool ShowJigReferencePoint
        {
            get
            {
                return _showJigReferencePoint;
            }

            set
            {
                _showJigReferencePoint = value;
            }
        }

        /// <summary>
        /// Settable after construction.
        /// </summary>
        public bool UseAlternateJigHeightCalculation
        {
            get
            {
                return _useAlternateJigHeightCalculation;
            }

            set
            {
                _useAlternateJigHeightCalculation = value;
            }
        }

        public bool ShowJigPuckEjectors
        {
            get
            {
                return _showJigPuckEjectors;
            }
        }

        public bool ShowJigPuckEjectorLabels
        {
            get
            {
                return _showJigPuckEjectorLabels;
            }
        }

        public bool ShowJigPuckRails
        {
            get
            {
                return _showJigPuckRails;
            }
        }

        public bool ShowJigPuckRailLabels
        {
            get
            {
                return _showJigPuckRailLabels;
            }
        }

        /// <summary>
        /// Read from the style key ShowLabelAboveRail, which does not match this property's name; a
        /// search for the property name will not find the key.
        /// </summary>
        public bool ShowJigRailLabelAboveRail
        {
            get
            {
                return _showJigRailLabelAboveRail;
            }
        }

        public bool ShowJigPucks
        {
            get
            {
                return _showJigPucks;
            }
        }

        public bool ShowJigPuckRailMarks
        {
            get
            {
                return _showJigPuckRailMarks;
            }
        }

        public bool ShowJigPuckTopLeftRevolutionsLabel
        {
            get
            {
                return _showJigPuckTopLeftRevolutionsLabel;
            }
        }

        public bool ShowJigPuckTopRightRevolutionsLabel
        {
            get
            {
                return _showJigPuckTopRightRevolutionsLabel;
            }
        }

        public bool ShowJigPuckBottomLeftRevolutionsLabel
        {
            get
            {
                return _showJigPuckBottomLeftRevolutionsLabel;
            }
        }

        public bool ShowJigPuckBottomRightRevolutionsLabel
        {
            get
            {
                return _showJigPuckBottomRightRevolutionsLabel;
            }
        }

        public bool ShowNegativeRevolutions
        {
            get
            {
                return _showNegativeRevolutions;
            }
        }

        public bool ShowRevolutionLabelsOnSingleLine
        {
            get
            {
                return _showRevolutionLabelsOnSingleLine;
            }
        }

        public bool UseDefaultRevolutionLabelsLength
        {
            get
            {
                return _useDefaultRevolutionLabelsLength;
            }
        }

        /// <summary>
        /// Read as an integer, with no conversion.
        /// </summary>
        public int JigPuckRevolutionLabelsLength
        {
            get
            {
                return _jigPuckRevolutionLabelsLength;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double JigReferencePointSize
        {
            get
            {
                return _jigReferencePointSize;
            }
        }

        public bool UseOnlyHorizontalDimension
        {
            get
            {
                return _useOnlyHorizontalDimension;
            }
        }

        public bool ShowOnlyBCHorizontalDimension
        {
            get
            {
                return _showOnlyBCHorizontalDimension;
            }
        }

        public string AtticRoomAnnotationUsefulHeightText
        {
            get
            {
                return _atticRoomAnnotationUsefulHeightText;
            }
        }

        public string ScaleText
        {
            get
            {
                return _scaleText;
            }
        }

        public string VariantText
        {
            get
            {
                return _variantText;
            }
        }

        public string ScaleFont
        {
            get
            {
                return _scaleFont;
            }
        }

        public string StandardFont
        {
            get
            {
                return _standardFont;
            }
        }

        /// <summary>
        /// Points; the two font weights that follow are stored as read.
        /// </summary>
        public double AnnotationFontSize
        {
            get
            {
                return _annotationFontSize;
            }
        }

        public double ScaleFontWeight
        {
            get
            {
                return _scaleFontWeight;
            }
        }

        public double StandardFontWeight
        {
            get
            {
                return _standardFontWeight;
            }
        }

        /// <summary>
        /// Points: a style value of 0.00035 m gives about 0.99.
        /// </summary>
        public double MainLineWidth
        {
            get
            {
                return _mainLineWidth;
            }
        }

        public double TimberLineWidth
        {
            get
            {
                return _timberLineWidth;
            }
        }

        public double PlateLineWidth
        {
            get
            {
                return _plateLineWidth;
            }
        }

        public double BracingLineWidth
        {
            get
            {
                return _bracingLineWidth;
            }
        }

        public double BearingLineWidth
        {
            get
            {
                return _bearingLineWidth;
            }
        }

        /// <summary>
        /// Starts as the style's AnalogLineWidth in points. The Analog style override's
        /// LineThickness, when present, replaces it at the end of CompileSettings.
        /// </summary>
        public double AnalogLineWidth
        {
            get
            {
                return _analogLineWidth;
            }
        }

        public double DimensionLineWidth
        {
            get
            {
                return _dimensionLineWidth;
            }
        }

        public double FailureLineWidth
        {
            get
            {
                return _failureLineWidth;
            }
        }

        public double ScaleTextSize
        {
            get
            {
                return _scaleTextSize;
            }
        }

        public double NoteTextSize
        {
            get
            {
                return _noteTextSize;
            }
        }

        public bool CircleScrewValues
        {
            get
            {
                return _circleScrewValues;
            }
        }

        public bool CircleJointValues
        {
            get
            {
                return _circleJointValues;
            }
        }

        public bool BoxPlateLabel
        {
            get
            {
                return _boxPlateLabel;
            }
        }

        public bool BoxHangerLabels
        {
            get
            {
                return _boxHangerLabels;
            }
        }

        public bool UseUndersideApex
        {
            get
            {
                return _useUndersideApex;
            }
        }

        public bool SplitSliderJoint
        {
            get
            {
                return _splitSliderJoint;
            }
        }

        public bool ShowSymmetricalAngles
        {
            get
            {
                return _showSymmetricalAngles;
            }
        }

        public bool DisplayPly
        {
            get
            {
                return _displayPly;
            }
        }

        public bool ShowNearSidePosiStruts
        {
            get
            {
                return _showNearSidePosiStruts;
            }
        }

        public bool ShowFarSidePosiStruts
        {
            get
            {
                return _showFarSidePosiStruts;
            }
        }

        public bool UseDottedLineForFarPosiStruts
        {
            get
            {
                return _useDottedLineForFarPosiStruts;
            }
        }

        public bool ShowEliminatorMemberBracing
        {
            get
            {
                return _showEliminatorMemberBracing;
            }
        }

        public bool ShowTStiffenerMemberBracing
        {
            get
            {
                return _showTStiffenerMemberBracing;
            }
        }

        public bool ShowIStiffenerMemberBracing
        {
            get
            {
                return _showIStiffenerMemberBracing;
            }
        }

        public bool HatchFillTStiffenerMemberBracing
        {
            get
            {
                return _hatchFillTStiffenerMemberBracing;
            }
        }

        public bool HatchFillIStiffenerMemberBracing
        {
            get
            {
                return _hatchFillIStiffenerMemberBracing;
            }
        }

        /// <summary>
        /// Gets the rotation style when the Wood Truss chord has a pitch.
        /// </summary>
        public RotationStyle WoodRotationStyle
        {
            // Read without a fallback argument, unlike most enums in this class.
            get
            {
                return _woodRotationStyle;
            }
        }

        /// <summary>
        /// Gets the rotation style when the Posi Truss chord has a pitch.
        /// </summary>
        public RotationStyle PosiRotationStyle
        {
            // Read without a fallback argument, like WoodRotationStyle.
            get
            {
                return _posiRotationStyle;
            }
        }

        public bool RotateWoodTruss
        {
            get
            {
                return _rotateWoodTruss;
            }
        }

        public bool RotatePosiTruss
        {
            get
            {
                return _rotatePosiTruss;
            }
        }

        public bool ShowBearingJoints
        {
            get
            {
                return _showBearingJoints;
            }
        }

        public bool ShowAngleLines
        {
            get
            {
                return _showAngleLines;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double BracingTextSize
        {
            get
            {
                return _bracingTextSize;
            }
        }

        public bool ShowBracingText
        {
            get
            {
                return _showBracingText;
            }
        }

        public bool ShowAngleLinesAccurately
        {
            get
            {
                return _showAngleLinesAccurately;
            }
        }

        public bool HighPrecisionPitchOutput
        {
            get
            {
                return _highPrecisionPitchOutput;
            }
        }

        public bool RotateBracingText
        {
            get
            {
                return _rotateBracingText;
            }
        }

        public bool FillBrace
        {
            get
            {
                return _fillBrace;
            }
        }

        public bool ShortTitle
        {
            get
            {
                return _shortTitle;
            }
        }

        public bool ShowExtendedPurlinInfo
        {
            get
            {
                return _showExtendedPurlinInfo;
            }
        }

        public bool ShowSummaryAtBottom
        {
            get
            {
                return _showSummaryAtBottom;
            }
        }

        public bool ShowTrussWeight
        {
            get
            {
                return _showTrussWeight;
            }
        }

        /// <summary>
        /// Read as an integer, with no conversion.
        /// </summary>
        public int TitlePriority
        {
            get
            {
                return _titlePriority;
            }
        }

        public string WeightDesc
        {
            get
            {
                return _weightDesc;
            }
        }

        public bool MoveHeelJointLabelToTC
        {
            get
            {
                return _moveHeelJointLabelToTC;
            }
        }

        public bool UseDesignPurlinSpacing
        {
            get
            {
                return _useDesignPurlinSpacing;
            }
        }

        public bool ShowOddSizedMembers
        {
            get
            {
                return _showOddSizedMembers;
            }
        }

        public bool ConvertBCToCollar
        {
            get
            {
                return _convertBCToCollar;
            }
        }

        /// <summary>
        /// True when either SuppressScabLabel or SuppressFrontScabLabel is set, so the shared flag
        /// forces both sides on.
        /// </summary>
        public bool SuppressFrontScabLabel
        {
            get
            {
                return _suppressFrontScabLabel;
            }
        }

        /// <summary>
        /// True when either SuppressScabLabel or SuppressBackScabLabel is set.
        /// </summary>
        public bool SuppressBackScabLabel
        {
            get
            {
                return _suppressBackScabLabel;
            }
        }

        public bool ShowPlywoodLocation
        {
            get
            {
                return _showPlywoodLocation;
            }
        }

        public bool ShowPlywoodWidth
        {
            get
            {
                return _showPlywoodWidth;
            }
        }

        public bool ShowPlywoodDesc
        {
            get
            {
                return _showPlywoodDesc;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double PlywoodTextSize
        {
            get
            {
                return _plywoodTextSize;
            }
        }

        /// <summary>
        /// Read with true as its fallback; the three plywood label flags below fall back to false.
        /// </summary>
        public bool ShowPlywoodLabels
        {
            get
            {
                return _showPlywoodLabels;
            }
        }

        public bool BoxPlywoodLabels
        {
            get
            {
                return _boxPlywoodLabels;
            }
        }

        public bool ShowPlywoodLabelsOpaque
        {
            get
            {
                return _showPlywoodLabelsOpaque;
            }
        }

        public bool HideDuplicatePlywoodLabels
        {
            get
            {
                return _hideDuplicatePlywoodLabels;
            }
        }

        /// <summary>
        /// Gets the style to use for rendering sheathing panels.
        /// </summary>
        public SheathingOutputStyle PlywoodOutputStyle
        {
            // Falls back to SheathingOutputStyle.SheeredThicknessOnly when unset.
            get
            {
                return _plywoodOutputStyle;
            }
        }

        /// <summary>
        /// Falls back to default(PenType); FarSheetLineStyle does the same.
        /// </summary>
        public PenType NearSheetLineStyle
        {
            get
            {
                return _nearSheetLineStyle;
            }
        }

        public PenType FarSheetLineStyle
        {
            get
            {
                return _farSheetLineStyle;
            }
        }

        public bool ShowPlywoodOrientation
        {
            get
            {
                return _showPlywoodOrientation;
            }
        }

        public bool AllowFlippedTruss
        {
            get
            {
                return _allowFlippedTruss;
            }
        }

        public bool UseOpaqueText
        {
            get
            {
                return _useOpaqueText;
            }
        }

        public bool UseDefaultBraceDesc
        {
            get
            {
                return _useDefaultBraceDesc;
            }
        }

        public bool ShowCrossDimension
        {
            get
            {
                return _showCrossDimension;
            }
        }

        public bool ShowStackDimensions
        {
            get
            {
                return _showStackDimensions;
            }
        }

        public bool ShowTrimmedRoomWidth
        {
            get
            {
                return _showTrimmedRoomWidth;
            }
        }

        /// <summary>
        /// Gets whether to show QC detail information in the header area.
        /// </summary>
        public bool ShowQCLabel
        {
            get
            {
                return _showQCLabel;
            }
        }

        /// <summary>
        /// Gets the text size, in points, for QC labels.
        /// </summary>
        public double QCLabelFontSize
        {
            // Computed as the metre value times MetresToPoints: 0.003 m gives about 8.5.
            get
            {
                return _qCLabelFontSize;
            }
        }

        public bool ShowOffsetOrigins
        {
            get
            {
                return _showOffsetOrigins;
            }
        }

        public bool MarkSymmetricPlateOffsets
        {
            get
            {
                return _markSymmetricPlateOffsets;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double BlowupNodeSize
        {
            get
            {
                return _blowupNodeSize;
            }
        }

        /// <summary>
        /// Gets the style of blowup-node symbol (a cross or star).
        /// </summary>
        public PlateReferenceSymbol BlowupNodeSymbol
        {
            // Falls back to PlateReferenceSymbol.Star when unset.
            get
            {
                return _blowupNodeSymbol;
            }
        }

        /// <summary>
        /// Points: the metre value times MetresToPoints.
        /// </summary>
        public double OffsetJointRefSize
        {
            get
            {
                return _offsetJointRefSize;
            }
        }

        /// <summary>
        /// Gets the style of offset-joint reference symbol (a cross or star).
        /// </summary>
        public PlateReferenceSymbol OffsetJointRefSymbol
        {
            // Falls back to default(PlateReferenceSymbol), not Star as BlowupNodeSymbol does.
            get
            {
                return _offsetJointRefSymbol;
            }
        }

        /// <summary>
        /// True when either ShowScabs or ShowFrontScabs is set in the style.
        /// </summary>
        public bool ShowFrontScabs
        {
            get
            {
                return _showFrontScabs;
            }
        }

        /// <summary>
        /// True when either ShowScabs or ShowBackScabs is set in the style.
        /// </summary>
        public bool ShowBackScabs
        {
            get
            {
                return _showBackScabs;
            }
        }

        public bool ShowPartDescriptions
        {
            get
            {
                return _showPartDescriptions;
            }
        }

        public bool UseLayoutBraceColours
        {
            get
            {
                return _useLayoutBraceColours;
            }
        }

        /// <summary>
        /// Gets the pen type used to indicate empty or non-sized parts.
        /// </summary>
        public PenType EmptyPartDisplayStyle
        {
            // Read without a fallback argument.
            get
            {
                return _emptyPartDisplayStyle;
            }
        }

        /// <summary>
        /// In points. The setter overwrites the compiled value directly and expects points as well.
        /// </summary>
        public double TopDimOffset
        {
            get
            {
                return _topDimOffset;
            }

            set
            {
                _topDimOffset = value;
            }
        }

        public double BottomDimOffset
        {
            get
            {
                return _bottomDimOffset;
            }

            set
            {
                _bottomDimOffset = value;
            }
        }

        public double LeftDimOffset
        {
            get
            {
                return _leftDimOffset;
            }

            set
            {
                _leftDimOffset = value;
            }
        }

        public double RightDimOffset
        {
            get
            {
                return _rightDimOffset;
            }

            set
            {
                _rightDimOffset = value;
            }
        }

        /// <summary>
        /// Read from the style's RakedDimOffset key; there is no separate top key.
        /// </summary>
        public double TopRakedDimOffset
        {
            get
            {
                return _topRakedDimOffset;
            }

            set
            {
                _topRakedDimOffset = value;
            }
        }

        /// <summary>
        /// Uses BottomRakedDimOffset when the style sets it, otherwise the same RakedDimOffset
        /// value as the top.
        /// </summary>
        public double BottomRakedDimOffset
        {
            get
            {
                return _bottomRakedDimOffset;
            }

            set
            {
                _bottomRakedDimOffset = value;
            }
        }

        public double TopAnnotationDimOffset
        {
            get
            {
                return _topAnnotationDimOffset;
            }

            set
            {
                _topAnnotationDimOffset = value;
            }
        }

        public double BotAnnotationDimOffset
        {
            get
            {
                return _botAnnotationDimOffset;
            }

            set
            {
                _botAnnotationDimOffset = value;
            }
        }

        /// <summary>
        /// Points, like all gaps in this group; they have no setters.
        /// </summary>
        public double TopDimGap
        {
            get
            {
                return _topDimGap;
            }
        }

        public double BottomDimGap
        {
            get
            {
                return _bottomDimGap;
            }
        }

        public double LeftDimGap
        {
            get
            {
                return _leftDimGap;
            }
        }

        public double RightDimGap
        {
            get
            {
                return _rightDimGap;
            }
        }

        /// <summary>
        /// Read from the style's RakedDimGap key; BottomRakedDimGap falls back to the same value.
        /// </summary>
        public double TopRakedDimGap
        {
            get
            {
                return _topRakedDimGap;
            }
        }

        public double BottomRakedDimGap
        {
            get
            {
                return _bottomRakedDimGap;
            }
        }

        /// <summary>
        /// Never below 1 point: a style value of 0.0002 m converts to about 0.57 and is raised to
        /// 1.
        /// </summary>
        public double ExternalGap
        {
            get
            {
                return _externalGap;
            }
        }

        public double TopAnnotationGap
        {
            get
            {
                return _topAnnotationGap;
            }
        }

        public double BottomAnnotationGap
        {
            get
            {
                return _bottomAnnotationGap;
            }
        }

        /// <summary>
        /// Falls back to the CrossSectionGap metre value when HorizontalViewGap is unset, then
        /// converts to points.
        /// </summary>
        public double HorizontalViewGap
        {
            get
            {
                return _horizontalViewGap;
            }
        }

        /// <summary>
        /// Falls back to CrossSectionGap in the same way as HorizontalViewGap.
        /// </summary>
        public double VerticalViewGap
        {
            get
            {
                return _verticalViewGap;
            }
        }

        public bool ShowHorizontalView
        {
            get
            {
                return _showHorizontalView;
            }
        }

        public bool ShowVerticalView
        {
            get
            {
                return _showVerticalView;
            }
        }

        public bool ShowStudAboveOpening
        {
            get
            {
                return _showStudAboveOpening;
            }
        }

        public bool ShowStudBelowOpening
        {
            get
            {
                return _showStudBelowOpening;
            }
        }

        public bool ShowFullStudX
        {
            get
            {
                return _showFullStudX;
            }
        }

        public bool ShowAboveStudX
        {
            get
            {
                return _showAboveStudX;
            }
        }

        public bool ShowBelowStudX
        {
            get
            {
                return _showBelowStudX;
            }
        }

        public bool ShowHorizontalMemberX
        {
            get
            {
                return _showHorizontalMemberX;
            }
        }

        public bool ShowCentroidMark
        {
            get
            {
                return _showCentroidMark;
            }
        }

        public bool ShowNonStructuralPlates
        {
            get
            {
                return _showNonStructuralPlates;
            }
        }

        public bool DrawHighestCSILine
        {
            get
            {
                return _drawHighestCSILine;
            }
        }

        public bool GeometricStyleTextOrientation
        {
            get
            {
                return _geometricStyleTextOrientation;
            }
        }

        /// <summary>
        /// Internal units, so it compares directly with model lengths in millimetres.
        /// </summary>
        public double SuppressSizeIfShorter
        {
            get
            {
                return _suppressSizeIfShorter;
            }
        }

        public bool ShowJointMembers
        {
            get
            {
                return _showJointMembers;
            }
        }

        public bool ShowJointMemberText
        {
            get
            {
                return _showJointMemberText;
            }
        }

        public bool ShowJointPlates
        {
            get
            {
                return _showJointPlates;
            }
        }

        public bool ShowJointPlateTeeth
        {
            get
            {
                return _showJointPlateTeeth;
            }
        }

        public bool ShowJointPhysicalBearings
        {
            get
            {
                return _showJointPhysicalBearings;
            }
        }

        public bool ShowJointAnnotations
        {
            get
            {
                return _showJointAnnotations;
            }
        }

        public bool ShowLabelPlateGauge
        {
            get
            {
                return _showLabelPlateGauge;
            }
        }

        public bool ShowCDBStubInfo
        {
            get
            {
                return _showCDBStubInfo;
            }
        }

        public bool ShowCDBCantInfo
        {
            get
            {
                return _showCDBCantInfo;
            }
        }

        /// <summary>
        /// Falls back to black when the scheme has no readable entry; the other dimension colours
        /// below do the same.
        /// </summary>
        public Colour DimensionBoxColour
        {
            get
            {
                return _dimensionBoxColour;
            }
        }

        public Colour DimensionLineColour
        {
            get
            {
                return _dimensionLineColour;
            }
        }

        public Colour DimensionTextColour
        {
            get
            {
                return _dimensionTextColour;
            }
        }

        public Colour DimensionTickColour
        {
            get
            {
                return _dimensionTickColour;
            }
        }

        public Colour DimensionEndColour
        {
            get
            {
                return _dimensionEndColour;
            }
        }

        public Colour OriginMarkColour
        {
            get
            {
                return _originMarkColour;
            }
        }

        public Colour InternalJigPointColour
        {
            get
            {
                return _internalJigPointColour;
            }
        }

        public Colour ExternalJigPointColour
        {
            get
            {
                return _externalJigPointColour;
            }
        }

        /// <summary>
        /// Falls back to the named colour Blue, shared with the external and highlight plate
        /// colours.
        /// </summary>
        public Colour InternalPlateColour
        {
            get
            {
                return _internalPlateColour;
            }
        }

        public Colour NonStructuralInternalPlateColour
        {
            get
            {
                return _nonStructuralInternalPlateColour;
            }
        }

        public Colour ExternalPlateColour
        {
            get
            {
                return _externalPlateColour;
            }
        }

        public Colour NonStructuralExternalPlateColour
        {
            get
            {
                return _nonStructuralExternalPlateColour;
            }
        }

        public Colour InternalPlateHighlightColour
        {
            get
            {
                return _internalPlateHighlightColour;
            }
        }

        public Colour ExternalPlateHighlightColour
        {
            get
            {
                return _externalPlateHighlightColour;
            }
        }

        /// <summary>
        /// Starts from the scheme or LightPink. The Analog style override's LineColour, when
        /// present, replaces it at the end of CompileSettings.
        /// </summary>
        public Colour AnalogColour
        {
            get
            {
                return _analogColour;
            }
        }

        /// <summary>
        /// Starts from the scheme or DarkGreen. The Analog style override's BoxColour, when
        /// present, replaces it.
        /// </summary>
        public Colour AnalogAccidentColour
        {
            get
            {
                return _analogAccidentColour;
            }
        }

        /// <summary>
        /// Starts from the scheme or an RGB default. The Members style override's BoxColour can
        /// replace it, but only after the stiffener and eliminator bracing colours have already
        /// copied the earlier value.
        /// </summary>
        public Colour MemberColour
        {
            get
            {
                return _memberColour;
            }
        }

        /// <summary>
        /// The Members style override's LineColour, when present, replaces the scheme value.
        /// </summary>
        public Colour MemberOutlineColour
        {
            get
            {
                return _memberOutlineColour;
            }
        }

        /// <summary>
        /// The Turb-O-Web Overlay style override's BoxColour, when present, replaces the scheme
        /// value.
        /// </summary>
        public Colour TurboWebOverlayFillColour
        {
            get
            {
                return _turboWebOverlayFillColour;
            }
        }

        /// <summary>
        /// The Turb-O-Web Overlay style override's LineColour, when present, replaces the scheme
        /// value.
        /// </summary>
        public Colour TurboWebOverlayOutlineColour
        {
            get
            {
                return _turboWebOverlayOutlineColour;
            }
        }

        /// <summary>
        /// Falls back to Colour.Transparent, unlike most entries, which fall back to black.
        /// </summary>
        public Colour ScabColour
        {
            get
            {
                return _scabColour;
            }
        }

        public Colour ScabOutlineColour
        {
            get
            {
                return _scabOutlineColour;
            }
        }

        public Colour ScabNailColour
        {
            get
            {
                return _scabNailColour;
            }
        }

        public Colour ScabBoltColour
        {
            get
            {
                return _scabBoltColour;
            }
        }

        public Colour ScabNutColour
        {
            get
            {
                return _scabNutColour;
            }
        }

        public Colour ScabWasherColour
        {
            get
            {
                return _scabWasherColour;
            }
        }

        public Colour ScabScrewColour
        {
            get
            {
                return _scabScrewColour;
            }
        }

        public Colour ScabToothPlateColour
        {
            get
            {
                return _scabToothPlateColour;
            }
        }

        public Colour ScabConnectorCentroidColour
        {
            get
            {
                return _scabConnectorCentroidColour;
            }
        }

        public Colour PosiWebColour
        {
            get
            {
                return _posiWebColour;
            }
        }

        public Colour NearPosiColour
        {
            get
            {
                return _nearPosiColour;
            }
        }

        public Colour FarPosiColour
        {
            get
            {
                return _farPosiColour;
            }
        }

        public Colour PosiOutlineColour
        {
            get
            {
                return _posiOutlineColour;
            }
        }

        public Colour InternalBearingColour
        {
            get
            {
                return _internalBearingColour;
            }
        }

        public Colour ExternalBearingColour
        {
            get
            {
                return _externalBearingColour;
            }
        }

        public Colour AnnotationColour
        {
            get
            {
                return _annotationColour;
            }
        }

        public Colour PlywoodColour
        {
            get
            {
                return _plywoodColour;
            }
        }

        public Colour HiddenMemberColour
        {
            get
            {
                return _hiddenMemberColour;
            }
        }

        public Colour MemberReductionColour
        {
            get
            {
                return _memberReductionColour;
            }
        }

        public Colour MemberReductionOutlineColour
        {
            get
            {
                return _memberReductionOutlineColour;
            }
        }

        public Colour JackVariantsColour
        {
            get
            {
                return _jackVariantsColour;
            }
        }

        public Colour WebBracingColour
        {
            get
            {
                return _webBracingColour;
            }
        }

        public Colour ChevronBracingColour
        {
            get
            {
                return _chevronBracingColour;
            }
        }

        public Colour RafterBracingColour
        {
            get
            {
                return _rafterBracingColour;
            }
        }

        public Colour TopChordBracingColour
        {
            get
            {
                return _topChordBracingColour;
            }
        }

        public Colour BottomChordBracingColour
        {
            get
            {
                return _bottomChordBracingColour;
            }
        }

        public Colour PurlinBracingColour
        {
            get
            {
                return _purlinBracingColour;
            }
        }

        public Colour TBraceColour
        {
            get
            {
                return _tBraceColour;
            }
        }

        public Colour AccidentColour
        {
            get
            {
                return _accidentColour;
            }
        }

        public Colour NailClusterColour
        {
            get
            {
                return _nailClusterColour;
            }
        }

        public Colour NailClusterOutlineColour
        {
            get
            {
                return _nailClusterOutlineColour;
            }
        }

        public Colour LoadDiagramTextColour
        {
            get
            {
                return _loadDiagramTextColour;
            }
        }

        /// <summary>
        /// Falls back to white, as do AboveStudColour and BelowStudColour.
        /// </summary>
        public Colour FullStudColour
        {
            get
            {
                return _fullStudColour;
            }
        }

        public Colour AboveStudColour
        {
            get
            {
                return _aboveStudColour;
            }
        }

        public Colour BelowStudColour
        {
            get
            {
                return _belowStudColour;
            }
        }

        public Colour BaseLoadColour
        {
            get
            {
                return _baseLoadColour;
            }
        }

        public Colour BaseLoadOutlineColour
        {
            get
            {
                return _baseLoadOutlineColour;
            }
        }

        public Colour HighestCSIShearLineColour
        {
            get
            {
                return _highestCSIShearLineColour;
            }
        }

        public Colour PlateReferencePointLineColour
        {
            get
            {
                return _plateReferencePointLineColour;
            }
        }

        public Colour PlateReferencePointFillColour
        {
            get
            {
                return _plateReferencePointFillColour;
            }
        }

        public Colour JointReferencePointLineColour
        {
            get
            {
                return _jointReferencePointLineColour;
            }
        }

        public Colour JointReferencePointFillColour
        {
            get
            {
                return _jointReferencePointFillColour;
            }
        }

        /// <summary>
        /// Falls back to MemberColour as it stood inside CompileColours, before any Members style
        /// override.
        /// </summary>
        public Colour EliminatorMemberBracingColour
        {
            get
            {
                return _eliminatorMemberBracingColour;
            }
        }

        public Colour EliminatorMemberBracingOutlineColour
        {
            get
            {
                return _eliminatorMemberBracingOutlineColour;
            }
        }

        /// <summary>
        /// Falls back to the pre-override MemberColour, like the eliminator bracing colour.
        /// </summary>
        public Colour TStiffenerMemberBracingColour
        {
            get
            {
                return _tStiffenerMemberBracingColour;
            }
        }

        public Colour TStiffenerMemberBracingOutlineColour
        {
            get
            {
                return _tStiffenerMemberBracingOutlineColour;
            }
        }

        /// <summary>
        /// Falls back to the pre-override MemberColour, like the eliminator bracing colour.
        /// </summary>
        public Colour IStiffenerMemberBracingColour
        {
            get
            {
                return _iStiffenerMemberBracingColour;
            }
        }

        public Colour IStiffenerMemberBracingOutlineColour
        {
            get
            {
                return _iStiffenerMemberBracingOutlineColour;
            }
        }

        /// <summary>
        /// Falls back to white when the scheme has no readable entry.
        /// </summary>
        public Colour DefaultVerticalMemberFill
        {
            get
            {
                return _defaultVerticalMemberFill;
            }
        }

        public Colour DefaultHorizontalMemberFill
        {
            get
            {
                return _defaultHorizontalMemberFill;
            }
        }

        /// <summary>
        /// Gets whether this entity defines a member outline thickness override.
        /// </summary>
        public double? MemberOutlineThicknessOverride
        {
            // Despite its summary, it returns a thickness: null unless the Members style override
            // supplies LineThickness, otherwise that size times MetresToPoints.
            get
            {
                return _memberOutlineThicknessOverride;
            }
        }

        /// <summary>
        /// The parser built from settings.NamedColours during compile, exposed so later colour
        /// strings are parsed against the same named colours.
        /// </summary>
        public ColourParser ColourParser
        {
            get
            {
                return _colourParser;
            }
        }

        /// <summary>
        /// Gets the style override definitions for the current diagram style (which may include ancestor
        /// or otherwise-loaded definitions).
        /// </summary>
        private DimensionStyleOverrides StyleOverrides
        {
            // Read from the resolved style on each call. It may be null, which both
            // TryGetStyleOverride and CompileSettings check.
            get
            {
                return _originalStyle.StyleOverrides;
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Finds the style, through a viewport if needed, and compiles every setting at once, so a
        /// constructed object is complete. It throws when no DiagramStyle can be found, when the
        /// override string cannot be parsed, or when an override names an unknown property.
        /// </summary>
        public DiagramOptions(
            DiagramSelection selection,
            FrameSettings settings,
            Guid styleOrViewportId, 
            FrameOutputContext outputOptions)
        {
            // Fundamentals..

            _outputContext = outputOptions;

            // Lookup diagram style..

            _originalStyle = null;
            _originalViewport = null;

            SettingEntity entity;

            // A viewport id is tried first. On a match the viewport is kept for DimensionOptions,
            // and the id is swapped for the viewport's StyleId so the next lookup finds the style.
            if (settings.TryGetEntity(typeof(ViewportDefinition), styleOrViewportId, out entity) == true)
            {
                // This is a viewport - lookup the actual diagram style that we need to use..
                _originalViewport = (ViewportDefinition)entity;
                styleOrViewportId = _originalViewport.StyleId;
            }

            // The as cast leaves _originalStyle null when the entity is not a DiagramStyle, which
            // ends in the same exception as a missing id.
            if (settings.TryGetEntity(typeof(DiagramStyle), styleOrViewportId, out entity) == true)
            {
                _originalStyle = entity as DiagramStyle;
            }

            // The message shows the id after any viewport swap, that is, the style id that failed.
            if (_originalStyle == null)
            {
                throw new Exception(
                    string.Format(
                        "Diagram style not found (ID={0}).",
                        styleOrViewportId));
            }

            for (DiagramStyle loaded = _originalStyle.ParentStyle; loaded != null; loaded = loaded.ParentStyle)
            {
            }

            // Called last, because every compile step reads _originalStyle and _originalViewport
            // set above.
            CompileSettings(selection, settings, outputOptions.OverrideSettings);
        }

        #endregion

        /// <summary>
        /// Gives other code access to one named, populated style override on the resolved style. It
        /// returns false with styleOverride null when the style has no override definitions.
        /// </summary>
        internal bool TryGetStyleOverride(string name, out DimensionStyleOverride styleOverride)
        {
            // Assigned first so the out value is null on the short-circuit path where
            // StyleOverrides is null.
            styleOverride = null;
            return (StyleOverrides != null) && StyleOverrides.TryGetPopulatedStyleOverride(name, out styleOverride);
        }

        /// <summary>
        /// Runs the compile in a fixed order: override properties, colours, default dimension,
        /// member text style, scalar properties, dimension sets, then named style overrides. Colour
        /// fallbacks and the final overrides rely on this order.
        /// </summary>
        private void CompileSettings(
            DiagramSelection selection,
            FrameSettings settings,
            string overrideSettings)
        {
            CascadingPropertySet styleProperties;
            ICollection<string> dimensionsToSuppress;

            // Load up the style properties..

            styleProperties = OverrideStyleProperties(settings, _originalStyle, overrideSettings, out dimensionsToSuppress);

            // Set the colours.. default in case it isn't set..

            ColourParser parser = new ColourParser(settings.NamedColours);

            // The scheme comes from the possibly overridden property set, so an override string
            // can switch colour schemes.
            Guid? colourSchemeEntityId = styleProperties.GetEntityPropertyValue("ColourScheme");
            ColourScheme colourScheme = null;

            SettingEntity scheme;

            // With no id, an id that matches no entity, or an entity of another type, colourScheme
            // stays null and every colour falls back to its default.
            if (colourSchemeEntityId.HasValue == true
                && settings.TryGetEntity(typeof(ColourScheme), colourSchemeEntityId.Value, out scheme) == true)
            {
                colourScheme = scheme as ColourScheme;
            }

            // Colours are compiled before the scalar properties and before the style overrides at
            // the end; those overrides only win because they run later.
            CompileColours(colourScheme, parser);

            _defaultDimensionInstance = settings.DefaultDimensionInstance;
            // The default dimension gets the same viewport and parser as the resolved dimensions,
            // so both are built alike.
            _defaultDimension = new DimensionOptions(_defaultDimensionInstance, _originalViewport, parser);

            // Unknown is replaced with Internal so later code always sees a concrete distance
            // style on the default dimension.
            if (_defaultDimension.DistanceStyle == DistanceStyle.Unknown)
            {
                _defaultDimension.DistanceStyle = DistanceStyle.Internal;
            }
            // Takes the first SymmetricalOffsetTick point and stops; later points with that id are
            // ignored.
            foreach (DimensionPointOptions point in _defaultDimension.Points)
            {
                if (point.PointId == FramePoint.SymmetricalOffsetTick)
                {
                    _pointStyleDefaults = point;
                    break;
                }
            }

            // The member text style is found the same way as the colour scheme: an entity id
            // property looked up in the settings.
            Guid? memberTextStyleId = styleProperties.GetEntityPropertyValue("MemberTextStyle");
            SettingEntity entityValue;

            if (memberTextStyleId.HasValue == true
                && settings.TryGetEntity(typeof(MemberTextStyle), memberTextStyleId.Value, out entityValue) == true)
            {
                _memberTextStyle = entityValue as MemberTextStyle;
            }
            else
            {
                // A fresh MemberTextStyle from the settings is used when the property is unset or
                // its id matches no entity.
                _memberTextStyle = new MemberTextStyle(settings);
            }

            // load up the overridable variables..

            CompileStyleProperties(styleProperties, parser);

            // Calculate dimensions..

            _dimensions = ResolveDimensions(selection, parser, dimensionsToSuppress);
            // Kept only after the dimensions were resolved; every earlier step used the local
            // parser.
            _colourParser = parser;

            {
                {
                    {
                        {
                            {
                                {
                                    // The named style overrides run last so their colours and line
                                    // thickness replace values set by CompileColours and
                                    // CompileStyleProperties; run earlier, they would be
                                    // overwritten.
                                    DimensionStyleOverride styleOverride;

                                    // A style without override definitions keeps every colour and
                                    // width compiled above.
                                    if (StyleOverrides != null)
                                    {
                                        // The Analog override maps BoxColour to the analog
                                        // accident colour, LineColour to the analog colour, and
                                        // LineThickness to the analog line width.
                                        if (StyleOverrides.TryGetPopulatedStyleOverride("Analog", out styleOverride) == true)
                                        {
                                            // One variable serves both lookups. Each field is
                                            // assigned only when its own TryGetColourProperty call
                                            // returns true, so a missing LineColour never copies
                                            // the BoxColour value.
                                            Colour colour = default(Colour);

                                            if (styleOverride.TryGetColourProperty("BoxColour", parser, ref colour) == true)
                                            {
                                                _analogAccidentColour = colour;
                                            }

                                            if (styleOverride.TryGetColourProperty("LineColour", parser, ref colour) == true)
                                            {
                                                _analogColour = colour;
                                            }

                                            double imperialSize;

                                            if (styleOverride.TryGetSizeProperty("LineThickness", out imperialSize) == true)
                                            {
                                                // Scaled by MetresToPoints like the style's own line
                                                // widths: 0.0005 gives about 1.42 points, replacing
                                                // the compiled AnalogLineWidth.
                                                _analogLineWidth = imperialSize * MetresToPoints;
                                            }
                                        }

                                        // The Members BoxColour replaces MemberColour after
                                        // CompileColours has already used the old value as the
                                        // fallback for the eliminator and stiffener bracing
                                        // colours, so those keep the scheme or default value.
                                        if (StyleOverrides.TryGetPopulatedStyleOverride("Members", out styleOverride) == true)
                                        {
                                            Colour colour = default(Colour);

                                            if (styleOverride.TryGetColourProperty("BoxColour", parser, ref colour) == true)
                                            {
                                                _memberColour = colour;
                                            }

                                            if (styleOverride.TryGetColourProperty("LineColour", parser, ref colour) == true)
                                            {
                                                _memberOutlineColour = colour;
                                            }

                                            double imperialSize;

                                            if (styleOverride.TryGetSizeProperty("LineThickness", out imperialSize) == true)
                                            {
                                                // Goes into the nullable override and not into any
                                                // compiled line width, so callers can tell whether
                                                // an override exists.
                                                _memberOutlineThicknessOverride = imperialSize * MetresToPoints;
                                            }
                                        }

                                        // The Turb-O-Web Overlay override only affects colours;
                                        // any thickness it holds is not read here.
                                        if (StyleOverrides.TryGetPopulatedStyleOverride("Turb-O-Web Overlay", out styleOverride) == true)
                                        {
                                            Colour colour = default(Colour);

                                            if (styleOverride.TryGetColourProperty("BoxColour", parser, ref colour) == true)
                                            {
                                                _turboWebOverlayFillColour = colour;
                                            }

                                            if (styleOverride.TryGetColourProperty("LineColour", parser, ref colour) == true)
                                            {
                                                _turboWebOverlayOutlineColour = colour;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the style's dimension sets that apply to the selected frame, orders them by
        /// specificity, drops suppressed or removed instances, and builds one DimensionOptions for
        /// each remaining instance.
        /// </summary>
        private DimensionOptions[] ResolveDimensions(
            DiagramSelection selection,
            ColourParser colours,
            ICollection<string> suppressedDimensions)
        {
            List<DimensionOptions> optionSets = new List<DimensionOptions>();
            List<DimensionSet> dimensionSets;

            // Resolve all of the collections..

            dimensionSets = new List<DimensionSet>();

            // Universal sets are always kept. Truss application sets need an equal application,
            // truss type sets a case-insensitive name match, and part sets an equal PartId; sets
            // of any other type are dropped.
            foreach (DimensionSet set in _originalStyle.DimensionSets)
            {
                switch (set.SetType)
                {
                    case DimensionSetType.Universal:
                        dimensionSets.Add(set);
                        break;

                    case DimensionSetType.TrussApplication:
                        if (selection.Frame.TrussApplication == set.TrussApplication)
                        {
                            dimensionSets.Add(set);
                        }
                        break;

                    case DimensionSetType.TrussType:
                        // string.Compare with ignoreCase true, so "abc" and "ABC" match.
                        if (string.Compare(selection.Frame.TrussType, set.TrussType, true) == 0)
                        {
                            dimensionSets.Add(set);
                        }
                        break;

                    case DimensionSetType.Part:
                        if (selection.PartId == set.TrussPartId)
                        {
                            dimensionSets.Add(set);
                        }
                        break;
                }
            }

            // Sorting puts Universal first and Part last, which fixes the order of the returned
            // options.
            dimensionSets.Sort(DimensionSetComparer.Instance);

            // Collect all elements to exclude..

            HashSet<Guid> definitionsToSkip;

            // Holds instance ids, not names: name suppression and DimensionsToRemove both end up
            // as ids here.
            definitionsToSkip = new HashSet<Guid>();

            // All suppressions are collected from every selected set before any options are built.
            // A removal listed in one set therefore drops a matching instance id in any set,
            // whatever its priority.
            foreach (DimensionSet set in dimensionSets)
            {
                // Names are compared upper-cased with the invariant culture, matching how
                // OverrideStyleProperties stored the RemoveDimension values: "Span" is stored as
                // "SPAN" and suppresses an instance named "span".
                if (suppressedDimensions.Count > 0)
                {
                    foreach (DimensionInstance instance in set.Dimensions)
                    {
                        // Instances with an empty or whitespace-only name can never be suppressed
                        // by name.
                        if (string.IsNullOrWhiteSpace(instance.DisplayName) == false)
                        {
                            string name = instance.DisplayName.ToUpperInvariant();

                            if (suppressedDimensions.Contains(name) == true)
                            {
                                definitionsToSkip.Add(instance.Id);
                            }
                        }
                    }
                }

                // Ids listed for removal are skipped even when they belong to a set of lower
                // priority than the one listing them.
                foreach (Guid dimensionToRemove in set.DimensionsToRemove)
                {
                    definitionsToSkip.Add(dimensionToRemove);
                }
            }

            // Iterate and resolve each dimension set..

            foreach (DimensionSet set in dimensionSets)
            {
                foreach (DimensionInstance instance in set.Dimensions)
                {
                    // some are incomplete .. design hasnt guaranteed that they will be populated..

                    if (instance.Definition != null && definitionsToSkip.Contains(instance.Id) == false)
                    {
                        // Each surviving instance becomes its own DimensionOptions with the
                        // viewport and parser. An instance id that appears in two selected sets
                        // yields two entries.
                        DimensionOptions options = new DimensionOptions(instance, _originalViewport, colours);
                        optionSets.Add(options);
                    }
                }
            }

            // May be an empty array when no set matches or every instance was skipped.
            return optionSets.ToArray();
        }

        /// <summary>
        /// Reads every scalar style property into its field. Sizes are stored in metres and each
        /// line picks a unit: times MetresToInternalUnits for model lengths, times MetresToPoints
        /// for line widths, text sizes and on-page offsets. Weights, integers, strings and enums
        /// are stored unconverted, and a second argument, where given, is the fallback value.
        /// </summary>
        private void CompileStyleProperties(CascadingPropertySet styleProperties, ColourParser parser)
        {
            _drawSymmetricEnlargement = styleProperties.GetBoolPropertyValue("DrawSymmetricEnlargement");
            _visiblePartId = styleProperties.GetIntegerPropertyValue("VisiblePartId");
            _preferredScales = styleProperties.GetScalePropertyValue("PreferredScales");
            // A style value of 0.045 m gives 45 internal units.
            _bracingWidth = styleProperties.GetSizePropertyValue("BracingWidth") * MetresToInternalUnits;
            _bracingHeight = styleProperties.GetSizePropertyValue("BracingHeight") * MetresToInternalUnits;
            // The nested call reads BracingWidth in metres as the fallback, and the result is
            // scaled once, so 0.045 still gives 45.
            _webBracingWidth = styleProperties.GetSizePropertyValue("WebBracingWidth", styleProperties.GetSizePropertyValue("BracingWidth")) * MetresToInternalUnits;
            _webBracingHeight = styleProperties.GetSizePropertyValue("WebBracingHeight", styleProperties.GetSizePropertyValue("BracingHeight")) * MetresToInternalUnits;
            // Converted to points rather than internal units: 0.002 m gives about 5.67.
            _dimTextDistance = styleProperties.GetSizePropertyValue("DimTextDistance") * MetresToPoints;
            _useCaddie = styleProperties.GetBoolPropertyValue("UseCaddie");
            _useLinesForPolygons = styleProperties.GetBoolPropertyValue("UseLinesForPolygons");
            _useLegacyScaleCalculation = styleProperties.GetBoolPropertyValue("UseLegacyScaleCalculation");
            _ignoreItemSpecificColours = styleProperties.GetBoolPropertyValue("IgnoreItemSpecificColours");
            _showCadObjects = styleProperties.GetBoolPropertyValue("ShowCadObjects");
            _hatchFillMatchingPosiStruts = styleProperties.GetBoolPropertyValue("HatchFillMatchingPosiStruts");
            _showAnalog = styleProperties.GetBoolPropertyValue("ShowAnalog");
            _showMoments = styleProperties.GetBoolPropertyValue("ShowMoments");
            _showMembers = styleProperties.GetBoolPropertyValue("ShowMembers");
            _showTurboWebOverlay = styleProperties.GetBoolPropertyValue("ShowTurboWebOverlay");
            _showBevels = styleProperties.GetBoolPropertyValue("ShowBevels");
            _bevelOutputStyle = styleProperties.GetEnumPropertyValue<BevelOutputStyle>("BevelOutputStyle");
            _showStrongbackBlocks = styleProperties.GetBoolPropertyValue("ShowStrongbackBlocks");
            _showGableOutline = styleProperties.GetBoolPropertyValue("ShowGableOutline");
            _showPhysicalBearings = styleProperties.GetBoolPropertyValue("ShowPhysicalBearings");
            // The fallback is the value read one line earlier, so this line must stay below the
            // ShowPhysicalBearings line.
            _showBigPhysicalBearings = styleProperties.GetBoolPropertyValue("ShowBigPhysicalBearings", _showPhysicalBearings);
            _showInternalBearingLabels = styleProperties.GetBoolPropertyValue("ShowInternalBearingLabels");
            _autoBigBearingWidth = styleProperties.GetSizePropertyValue("AutoBigBearingWidth") * MetresToInternalUnits;
            // An explicit fallback of Squeeze.
            _bigBearingInnerStyle = styleProperties.GetEnumPropertyValue<BigBearingInnerStyle>("BigBearingInnerStyle", BigBearingInnerStyle.Squeeze);
            _beamPocketGapMin = styleProperties.GetSizePropertyValue("BeamPocketGapMin") * MetresToInternalUnits;
            _beamPocketGapMax = styleProperties.GetSizePropertyValue("BeamPocketGapMax") * MetresToInternalUnits;
            _showPlates = styleProperties.GetBoolPropertyValue("ShowPlates");
            _showBoards = styleProperties.GetBoolPropertyValue("ShowBoards");
            _showUserDim = styleProperties.GetBoolPropertyValue("ShowUserDim");
            _showOffsetDim = styleProperties.GetBoolPropertyValue("ShowOffsetDim");
            _showPlywoodSheet = styleProperties.GetBoolPropertyValue("ShowPlywoodSheet");
            _showAllUserDims = styleProperties.GetBoolPropertyValue("ShowAllUserDims");
            _treatUserDimAsFixed = styleProperties.GetBoolPropertyValue("TreatUserDimAsFixed");
            _showBeamPocketWidths = styleProperties.GetBoolPropertyValue("ShowBeamPocketWidths");
            _showBeamPocketHeights = styleProperties.GetBoolPropertyValue("ShowBeamPocketHeights");
            // ShowWebBracing must be read before the next few lines, which use it as their
            // fallback.
            _showWebBracing = styleProperties.GetBoolPropertyValue("ShowWebBracing");
            _showVariantWebBracing = styleProperties.GetBoolPropertyValue("ShowVariantWebBracing", _showWebBracing);
            _showPurlins = styleProperties.GetBoolPropertyValue("ShowPurlins");
            _showTBrace = styleProperties.GetBoolPropertyValue("ShowTBrace");
            // Top and bottom chord bracing both fall back to ShowWebBracing.
            _showTCBracing = styleProperties.GetBoolPropertyValue("ShowTCBracing", _showWebBracing);
            _showBCBracing = styleProperties.GetBoolPropertyValue("ShowBCBracing", _showWebBracing);
            _showWebBracingA = styleProperties.GetBoolPropertyValue("ShowWebBracingA", _showWebBracing);
            // The A variants fall back to the chord flags just computed, so these lines must stay
            // below them.
            _showTCBracingA = styleProperties.GetBoolPropertyValue("ShowTCBracingA", _showTCBracing);
            _showBCBracingA = styleProperties.GetBoolPropertyValue("ShowBCBracingA", _showBCBracing);
            _showChevronBracing = styleProperties.GetBoolPropertyValue("ShowChevronBracing");
            _showVariantChevronBracing = styleProperties.GetBoolPropertyValue("ShowVariantChevronBracing", _showChevronBracing);
            _showRafterBracing = styleProperties.GetBoolPropertyValue("ShowRafterBracing");
            _showVariantRafterBracing = styleProperties.GetBoolPropertyValue("ShowVariantRafterBracing", _showRafterBracing);
            _showJigPoints = styleProperties.GetBoolPropertyValue("ShowJigPoints");
            _showPlateTeeth = styleProperties.GetBoolPropertyValue("ShowPlateTeeth");
            _showAnnotations = styleProperties.GetBoolPropertyValue("ShowAnnotations");
            _showWallAnnotations = styleProperties.GetBoolPropertyValue("ShowWallAnnotations");
            _showTankAnnotation = styleProperties.GetBoolPropertyValue("ShowTankAnnotation");
            _showTankAnnotationExtra = styleProperties.GetBoolPropertyValue("ShowTankAnnotationExtra");
            _showTankAnnotationText = styleProperties.GetBoolPropertyValue("ShowTankAnnotationText");
            _showCentreOfGravity = styleProperties.GetBoolPropertyValue("ShowCentreOfGravity");
            _showSlingPositions = styleProperties.GetBoolPropertyValue("ShowSlingPositions");
            _cutSheathingToProfile = styleProperties.GetBoolPropertyValue("CutSheathingToProfile");
            _showLeaderLineAnnotations = styleProperties.GetBoolPropertyValue("ShowLeaderLineAnnotations");
            _showTrussData = styleProperties.GetBoolPropertyValue("ShowTrussData");
            _showTrussVersion = styleProperties.GetBoolPropertyValue("ShowTrussVersion");
            _showVersionCompliance = styleProperties.GetBoolPropertyValue("ShowVersionCompliance");
            _showAtticRoomAnnotation = styleProperties.GetBoolPropertyValue("ShowAtticRoomAnnotation");
            _showAtticRoomAnnotationText = styleProperties.GetBoolPropertyValue("ShowAtticRoomAnnotationText");
            _atticRoomAnnotationUsefulHeight = styleProperties.GetSizePropertyValue("AtticRoomAnnotationUsefulHeight") * MetresToInternalUnits;
            _trussDataLocation = styleProperties.GetEnumPropertyValue<DataLocation>("TrussDataLocation");
            _showMemberReductions = styleProperties.GetBoolPropertyValue("ShowMemberReductions");
            // One of the few flags read with true as the fallback.
            _showNotchesAsOverlays = styleProperties.GetBoolPropertyValue("ShowNotchesAsOverlays", true);
            _extendedPurlinFormat = styleProperties.GetStringPropertyValue("ExtendedPurlinFormat");
            _showHangers = styleProperties.GetBoolPropertyValue("ShowHangers");
            _alwaysShowAllHangers = styleProperties.GetBoolPropertyValue("AlwaysShowAllHangers");
            _showJackVariants = styleProperties.GetBoolPropertyValue("ShowJackVariants");
            _showShapeFileDimensions = styleProperties.GetBoolPropertyValue("ShowShapeFileDimensions");
            _showMaterialSummary = styleProperties.GetBoolPropertyValue("ShowMaterialSummary");
            _showPlateSummary = styleProperties.GetBoolPropertyValue("ShowPlateSummary");
            _showUSPPlateSummary = styleProperties.GetBoolPropertyValue("ShowUSPPlateSummary");
            _showScrewNumbers = styleProperties.GetBoolPropertyValue("ShowScrewNumbers");
            _showAccidents = styleProperties.GetBoolPropertyValue("ShowAccidents");
            _showScrewsOpaque = styleProperties.GetBoolPropertyValue("ShowScrewsOpaque");
            _showScabConnections = styleProperties.GetBoolPropertyValue("ShowScabConnections");
            _showScabConnectorFacePref = styleProperties.GetBoolPropertyValue("ShowScabConnectorFacePref");
            _showScabConnectionFixedDims = styleProperties.GetBoolPropertyValue("ShowScabConnectionFixedDims");
            _showMomentConnectionFixedDims = styleProperties.GetBoolPropertyValue("ShowMomentConnectionFixedDims");
            _showMomentConnections = styleProperties.GetBoolPropertyValue("ShowMomentConnections");
            _showNailConnections = styleProperties.GetBoolPropertyValue("ShowNailConnections");
            _nailConnectionTextSize = styleProperties.GetSizePropertyValue("NailConnectionTextSize") * MetresToPoints;
            _summaryTextGap = styleProperties.GetSizePropertyValue("SummaryTextGap") * MetresToPoints;
            _standardTextGap = styleProperties.GetSizePropertyValue("StandardTextGap") * MetresToPoints;
            _showPlateLabelOpaque = styleProperties.GetBoolPropertyValue("ShowPlateLabelOpaque");
            _showOffsetsOpaque = styleProperties.GetBoolPropertyValue("ShowOffsetsOpaque");
            _showLabelPlateAngle = styleProperties.GetBoolPropertyValue("ShowLabelPlateAngle");
            _showLabelPlateName = styleProperties.GetBoolPropertyValue("ShowLabelPlateName");
            _showLabelPlateSize = styleProperties.GetBoolPropertyValue("ShowLabelPlateSize");
            _showLabelJointNum = styleProperties.GetBoolPropertyValue("ShowLabelJointNum");
            _showJointLabelsAsLetter = styleProperties.GetBoolPropertyValue("ShowJointLabelsAsLetter");
            _showPlateLabelsSeparately = styleProperties.GetBoolPropertyValue("ShowPlateLabelsSeparately");
            _plateOrientationStyle = styleProperties.GetEnumPropertyValue<PlateOrientationStyle>("PlateOrientationStyle");
            // Read through the fully qualified enum type name; the value is still settable later
            // through the property.
            _plateLabelLayoutMode = styleProperties.GetEnumPropertyValue<FrameImageHelper.Enumerations.PlateLabelLayoutMode>("PlateLabelLayoutMode");
            _showInteriorJointLabels = styleProperties.GetBoolPropertyValue("ShowInteriorJointLabels");
            _interiorJointLabelFontSize = styleProperties.GetSizePropertyValue("InteriorJointLabelFontSize") * MetresToPoints;
            _interiorJointLabelFontWeight = styleProperties.GetDoublePropertyValue("InteriorJointLabelFontWeight");
            _showLabelLines = styleProperties.GetBoolPropertyValue("ShowLabelLines");
            // Falls back to true when the style leaves it unset.
            _preferSingleLineLabels = styleProperties.GetBoolPropertyValue("PreferSingleLineLabels", true);
            _showLeaderLines = styleProperties.GetBoolPropertyValue("ShowLeaderLines");
            _displayDrawingNotes = styleProperties.GetBoolPropertyValue("DisplayDrawingNotes");
            _includeNotesInScaling = styleProperties.GetBoolPropertyValue("IncludeNotesInScaling");
            // Falls back to true when the style leaves it unset.
            _allowNotesToOverlapDimensions = styleProperties.GetBoolPropertyValue("AllowNotesToOverlapDimensions", true);
            _topTickHeight = styleProperties.GetSizePropertyValue("TopTickHeight") * MetresToPoints;
            _botTickHeight = styleProperties.GetSizePropertyValue("BotTickHeight") * MetresToPoints;
            _defaultTickHeight = styleProperties.GetSizePropertyValue("DefaultTickHeight") * MetresToPoints;
            _defaultTextSize = styleProperties.GetSizePropertyValue("DefaultTextSize") * MetresToPoints;
            _offsetTickHeight = styleProperties.GetSizePropertyValue("OffsetTickHeight") * MetresToPoints;
            _offsetTextSize = styleProperties.GetSizePropertyValue("OffsetTextSize") * MetresToPoints;
            // Offset gaps use internal units, while the tick and text sizes just above use points.
            _offsetGap = styleProperties.GetSizePropertyValue("OffsetGap") * MetresToInternalUnits;
            _fixedOffsetGap = styleProperties.GetSizePropertyValue("FixedOffsetGap") * MetresToInternalUnits;
            _showToothCount = styleProperties.GetBoolPropertyValue("ShowToothCount");
            _toothCountTextSize = styleProperties.GetSizePropertyValue("ToothCountTextSize") * MetresToPoints;
            _toothCountFontWeight = styleProperties.GetDoublePropertyValue("ToothCountFontWeight");
            _showToothCountOpaque = styleProperties.GetBoolPropertyValue("ShowToothCountOpaque");
            _showPlateQCData = styleProperties.GetBoolPropertyValue("ShowPlateQCData");
            _showPlateQCToothData = styleProperties.GetBoolPropertyValue("ShowPlateQCToothData");
            _plateQCDataTextSize = styleProperties.GetSizePropertyValue("PlateQCDataTextSize") * MetresToPoints;
            _plateQCDataLineWidth = styleProperties.GetSizePropertyValue("PlateQCDataLineWidth") * MetresToPoints;
            _showPlateQCLegend = styleProperties.GetBoolPropertyValue("ShowPlateQCLegend");
            _plateQCLegendTextSize = styleProperties.GetSizePropertyValue("PlateQCLegendTextSize") * MetresToPoints;
            _showPlateQCLegendOpaque = styleProperties.GetBoolPropertyValue("ShowPlateQCLegendOpaque");
            // An explicit fallback of Summarize.
            _plateQCLegendStyle = styleProperties.GetEnumPropertyValue<PlateQCLegendStyle>("PlateQCLegendStyle", PlateQCLegendStyle.Summarize);
            _showPlateGrid = styleProperties.GetBoolPropertyValue("ShowPlateGrid");
            _plateGridSpacing = styleProperties.GetSizePropertyValue("PlateGridSpacing") * MetresToInternalUnits;
            _useTickTowardsTruss = styleProperties.GetBoolPropertyValue("UseTickTowardsTruss");
            _flipRHSMonoPart = styleProperties.GetBoolPropertyValue("FlipRHSMonoPart");
            _stackDimOnlyUsePerParPlates = styleProperties.GetBoolPropertyValue("StackDimOnlyUsePerParPlates");
            // Falls back to default(ShowMemberFilter).
            _showMemberText = styleProperties.GetEnumPropertyValue<ShowMemberFilter>("ShowMemberText", default(ShowMemberFilter));
            _memberTextOpaque = styleProperties.GetBoolPropertyValue("MemberTextOpaque");
            // The posi strut opacity falls back to the general member text opacity read one line
            // earlier.
            _posiStrutMemberTextOpaque = styleProperties.GetBoolPropertyValue("PosiStrutMemberTextOpaque", _memberTextOpaque);
            _memberTextOnOutside = styleProperties.GetBoolPropertyValue("MemberTextOnOutside");
            _useHorizontalRakes = styleProperties.GetBoolPropertyValue("UseHorizontalRakes");
            _useBCLabel = styleProperties.GetBoolPropertyValue("UseBCLabel");
            _largeBCLabel = styleProperties.GetBoolPropertyValue("LargeBCLabel");
            _disableMemberTextRotation = styleProperties.GetBoolPropertyValue("DisableMemberTextRotation");
            // Falls back to DisableMemberTextRotation, which must be read first.
            _disablePosiStrutMemberTextRotation = styleProperties.GetBoolPropertyValue("DisablePosiStrutMemberTextRotation", _disableMemberTextRotation);
            _showPosiStrutMemberText = styleProperties.GetBoolPropertyValue("ShowPosiStrutMemberText");
            _variantTextSize = styleProperties.GetSizePropertyValue("VariantTextSize") * MetresToPoints;
            _screwTextSize = styleProperties.GetSizePropertyValue("ScrewTextSize") * MetresToPoints;
            _suppressStackMemberText = styleProperties.GetBoolPropertyValue("SuppressStackMemberText");
            // Both minimum distances are model lengths in internal units.
            _minMMDistance = styleProperties.GetSizePropertyValue("MinMMDistance") * MetresToInternalUnits;
            _minCMDistance = styleProperties.GetSizePropertyValue("MinCMDistance") * MetresToInternalUnits;
            _jigDotSize = styleProperties.GetSizePropertyValue("JigDotSize") * MetresToPoints;
            // An explicit fallback of Diamond.
            _jigPointSymbol = styleProperties.GetEnumPropertyValue<JigPointSymbol>("JigPointSymbol", JigPointSymbol.Diamond);
            _circleCamberValues = styleProperties.GetBoolPropertyValue("CircleCamberValues");
            _showJigReferencePoint = styleProperties.GetBoolPropertyValue("ShowJigReferencePoint");
            _useAlternateJigHeightCalculation = styleProperties.GetBoolPropertyValue("UseAlternateJigHeightCalculation");
            _showJigPuckEjectors = styleProperties.GetBoolPropertyValue("ShowJigPuckEjectors");
            _showJigPuckEjectorLabels = styleProperties.GetBoolPropertyValue("ShowJigPuckEjectorLabels");
            _showJigPuckRails = styleProperties.GetBoolPropertyValue("ShowJigPuckRails");
            _showJigPuckRailLabels = styleProperties.GetBoolPropertyValue("ShowJigPuckRailLabels");
            // Reads the key ShowLabelAboveRail; a rename of the key in stored styles must change
            // this string, not the field name.
            _showJigRailLabelAboveRail = styleProperties.GetBoolPropertyValue("ShowLabelAboveRail");
            _showJigPucks = styleProperties.GetBoolPropertyValue("ShowJigPucks");
            _showJigPuckRailMarks = styleProperties.GetBoolPropertyValue("ShowJigPuckRailMarks");
            _showJigPuckTopLeftRevolutionsLabel = styleProperties.GetBoolPropertyValue("ShowJigPuckTopLeftRevolutionsLabel");
            _showJigPuckTopRightRevolutionsLabel = styleProperties.GetBoolPropertyValue("ShowJigPuckTopRightRevolutionsLabel");
            _showJigPuckBottomLeftRevolutionsLabel = styleProperties.GetBoolPropertyValue("ShowJigPuckBottomLeftRevolutionsLabel");
            _showJigPuckBottomRightRevolutionsLabel = styleProperties.GetBoolPropertyValue("ShowJigPuckBottomRightRevolutionsLabel");
            _showNegativeRevolutions = styleProperties.GetBoolPropertyValue("ShowNegativeRevolutions");
            _showRevolutionLabelsOnSingleLine = styleProperties.GetBoolPropertyValue("ShowRevolutionLabelsOnSingleLine");
            _useDefaultRevolutionLabelsLength = styleProperties.GetBoolPropertyValue("UseDefaultRevolutionLabelsLength");
            // Read as an integer with no scaling.
            _jigPuckRevolutionLabelsLength = styleProperties.GetIntegerPropertyValue("JigPuckRevolutionLabelsLength");
            _jigReferencePointSize = styleProperties.GetSizePropertyValue("JigReferencePointSize") * MetresToPoints;
            _useOnlyHorizontalDimension = styleProperties.GetBoolPropertyValue("UseOnlyHorizontalDimension");
            _showOnlyBCHorizontalDimension = styleProperties.GetBoolPropertyValue("ShowOnlyBCHorizontalDimension");
            _atticRoomAnnotationUsefulHeightText = styleProperties.GetStringPropertyValue("AtticRoomAnnotationUsefulHeightText");
            _scaleText = styleProperties.GetStringPropertyValue("ScaleText");
            _variantText = styleProperties.GetStringPropertyValue("VariantText");
            _scaleFont = styleProperties.GetStringPropertyValue("ScaleFont");
            _standardFont = styleProperties.GetStringPropertyValue("StandardFont");
            _annotationFontSize = styleProperties.GetSizePropertyValue("AnnotationFontSize") * MetresToPoints;
            _scaleFontWeight = styleProperties.GetDoublePropertyValue("ScaleFontWeight");
            _standardFontWeight = styleProperties.GetDoublePropertyValue("StandardFontWeight");
            _mainLineWidth = styleProperties.GetSizePropertyValue("MainLineWidth") * MetresToPoints;
            _timberLineWidth = styleProperties.GetSizePropertyValue("TimberLineWidth") * MetresToPoints;
            _plateLineWidth = styleProperties.GetSizePropertyValue("PlateLineWidth") * MetresToPoints;
            _bracingLineWidth = styleProperties.GetSizePropertyValue("BracingLineWidth") * MetresToPoints;
            _bearingLineWidth = styleProperties.GetSizePropertyValue("BearingLineWidth") * MetresToPoints;
            // This value can be replaced later by the Analog style override's LineThickness in
            // CompileSettings.
            _analogLineWidth = styleProperties.GetSizePropertyValue("AnalogLineWidth") * MetresToPoints;
            _dimensionLineWidth = styleProperties.GetSizePropertyValue("DimensionLineWidth") * MetresToPoints;
            _failureLineWidth = styleProperties.GetSizePropertyValue("FailureLineWidth") * MetresToPoints;
            _scaleTextSize = styleProperties.GetSizePropertyValue("ScaleTextSize") * MetresToPoints;
            _noteTextSize = styleProperties.GetSizePropertyValue("NoteTextSize") * MetresToPoints;
            _circleScrewValues = styleProperties.GetBoolPropertyValue("CircleScrewValues");
            _circleJointValues = styleProperties.GetBoolPropertyValue("CircleJointValues");
            _boxPlateLabel = styleProperties.GetBoolPropertyValue("BoxPlateLabel");
            _boxHangerLabels = styleProperties.GetBoolPropertyValue("BoxHangerLabels");
            _useUndersideApex = styleProperties.GetBoolPropertyValue("UseUndersideApex");
            _splitSliderJoint = styleProperties.GetBoolPropertyValue("SplitSliderJoint");
            _showSymmetricalAngles = styleProperties.GetBoolPropertyValue("ShowSymmetricalAngles");
            _displayPly = styleProperties.GetBoolPropertyValue("DisplayPly");
            _showNearSidePosiStruts = styleProperties.GetBoolPropertyValue("ShowNearSidePosiStruts");
            _showFarSidePosiStruts = styleProperties.GetBoolPropertyValue("ShowFarSidePosiStruts");
            _useDottedLineForFarPosiStruts = styleProperties.GetBoolPropertyValue("UseDottedLineForFarPosiStruts");
            _showEliminatorMemberBracing = styleProperties.GetBoolPropertyValue("ShowEliminatorMemberBracing");
            _showTStiffenerMemberBracing = styleProperties.GetBoolPropertyValue("ShowTStiffenerMemberBracing");
            _showIStiffenerMemberBracing = styleProperties.GetBoolPropertyValue("ShowIStiffenerMemberBracing");
            _hatchFillTStiffenerMemberBracing = styleProperties.GetBoolPropertyValue("HatchFillTStiffenerMemberBracing");
            _hatchFillIStiffenerMemberBracing = styleProperties.GetBoolPropertyValue("HatchFillIStiffenerMemberBracing");
            _woodRotationStyle = styleProperties.GetEnumPropertyValue<RotationStyle>("WoodRotationStyle");
            _posiRotationStyle = styleProperties.GetEnumPropertyValue<RotationStyle>("PosiRotationStyle");
            _rotateWoodTruss = styleProperties.GetBoolPropertyValue("RotateWoodTruss");
            _rotatePosiTruss = styleProperties.GetBoolPropertyValue("RotatePosiTruss");
            _showBearingJoints = styleProperties.GetBoolPropertyValue("ShowBearingJoints");
            _showAngleLines = styleProperties.GetBoolPropertyValue("ShowAngleLines");
            _bracingTextSize = styleProperties.GetSizePropertyValue("BracingTextSize") * MetresToPoints;
            _showBracingText = styleProperties.GetBoolPropertyValue("ShowBracingText");
            _showAngleLinesAccurately = styleProperties.GetBoolPropertyValue("ShowAngleLinesAccurately");
            _highPrecisionPitchOutput = styleProperties.GetBoolPropertyValue("HighPrecisionPitchOutput");
            _rotateBracingText = styleProperties.GetBoolPropertyValue("RotateBracingText");
            _fillBrace = styleProperties.GetBoolPropertyValue("FillBrace");
            _shortTitle = styleProperties.GetBoolPropertyValue("ShortTitle");
            _showExtendedPurlinInfo = styleProperties.GetBoolPropertyValue("ShowExtendedPurlinInfo");
            _showSummaryAtBottom = styleProperties.GetBoolPropertyValue("ShowSummaryAtBottom");
            _showTrussWeight = styleProperties.GetBoolPropertyValue("ShowTrussWeight");
            _titlePriority = styleProperties.GetIntegerPropertyValue("TitlePriority");
            _weightDesc = styleProperties.GetStringPropertyValue("WeightDesc");
            _moveHeelJointLabelToTC = styleProperties.GetBoolPropertyValue("MoveHeelJointLabelToTC");
            _useDesignPurlinSpacing = styleProperties.GetBoolPropertyValue("UseDesignPurlinSpacing");
            _showOddSizedMembers = styleProperties.GetBoolPropertyValue("ShowOddSizedMembers");
            _convertBCToCollar = styleProperties.GetBoolPropertyValue("ConvertBCToCollar");
            // Read first because the front and back flags below are ORed with it.
            _suppressScabLabel = styleProperties.GetBoolPropertyValue("SuppressScabLabel");
            // Once SuppressScabLabel is true, the front flag is true whatever
            // SuppressFrontScabLabel says.
            _suppressFrontScabLabel = _suppressScabLabel || styleProperties.GetBoolPropertyValue("SuppressFrontScabLabel");
            _suppressBackScabLabel = _suppressScabLabel || styleProperties.GetBoolPropertyValue("SuppressBackScabLabel");
            _showPlywoodLocation = styleProperties.GetBoolPropertyValue("ShowPlywoodLocation");
            _showPlywoodWidth = styleProperties.GetBoolPropertyValue("ShowPlywoodWidth");
            _showPlywoodDesc = styleProperties.GetBoolPropertyValue("ShowPlywoodDesc");
            _plywoodTextSize = styleProperties.GetSizePropertyValue("PlywoodTextSize") * MetresToPoints;
            // The plywood label flags pass explicit fallbacks: true for showing labels and false
            // for the three that follow.
            _showPlywoodLabels = styleProperties.GetBoolPropertyValue("ShowPlywoodLabels", true);
            _boxPlywoodLabels = styleProperties.GetBoolPropertyValue("BoxPlywoodLabels", false);
            _showPlywoodLabelsOpaque = styleProperties.GetBoolPropertyValue("ShowPlywoodLabelsOpaque", false);
            _hideDuplicatePlywoodLabels = styleProperties.GetBoolPropertyValue("HideDuplicatePlywoodLabels", false);
            // An explicit fallback of SheeredThicknessOnly.
            _plywoodOutputStyle = styleProperties.GetEnumPropertyValue<SheathingOutputStyle>("PlywoodOutputStyle", SheathingOutputStyle.SheeredThicknessOnly);
            _nearSheetLineStyle = styleProperties.GetEnumPropertyValue<PenType>("NearSheetLineStyle", default(PenType));
            _farSheetLineStyle = styleProperties.GetEnumPropertyValue<PenType>("FarSheetLineStyle", default(PenType));
            _showPlywoodOrientation = styleProperties.GetBoolPropertyValue("ShowPlywoodOrientation");
            _allowFlippedTruss = styleProperties.GetBoolPropertyValue("AllowFlippedTruss");
            _useOpaqueText = styleProperties.GetBoolPropertyValue("UseOpaqueText");
            _useDefaultBraceDesc = styleProperties.GetBoolPropertyValue("UseDefaultBraceDesc");
            _showCrossDimension = styleProperties.GetBoolPropertyValue("ShowCrossDimension");
            _showStackDimensions = styleProperties.GetBoolPropertyValue("ShowStackDimensions");
            _showTrimmedRoomWidth = styleProperties.GetBoolPropertyValue("ShowTrimmedRoomWidth");
            _showQCLabel = styleProperties.GetBoolPropertyValue("ShowQCLabel");
            _qCLabelFontSize = styleProperties.GetSizePropertyValue("QCLabelFontSize") * MetresToPoints;
            _showOffsetOrigins = styleProperties.GetBoolPropertyValue("ShowOffsetOrigins");
            _markSymmetricPlateOffsets = styleProperties.GetBoolPropertyValue("MarkSymmetricPlateOffsets");
            _blowupNodeSize = styleProperties.GetSizePropertyValue("BlowupNodeSize") * MetresToPoints;
            // Star is the fallback here, while OffsetJointRefSymbol below falls back to
            // default(PlateReferenceSymbol).
            _blowupNodeSymbol = styleProperties.GetEnumPropertyValue<PlateReferenceSymbol>("BlowupNodeSymbol", PlateReferenceSymbol.Star);
            _offsetJointRefSize = styleProperties.GetSizePropertyValue("OffsetJointRefSize") * MetresToPoints;
            _offsetJointRefSymbol = styleProperties.GetEnumPropertyValue<PlateReferenceSymbol>("OffsetJointRefSymbol", default(PlateReferenceSymbol));
            // Read first because the front and back scab flags below are ORed with it.
            _showScabs = styleProperties.GetBoolPropertyValue("ShowScabs");
            _showFrontScabs = _showScabs || styleProperties.GetBoolPropertyValue("ShowFrontScabs");
            _showBackScabs = _showScabs || styleProperties.GetBoolPropertyValue("ShowBackScabs");
            _showPartDescriptions = styleProperties.GetBoolPropertyValue("ShowPartDescriptions");
            _useLayoutBraceColours = styleProperties.GetBoolPropertyValue("UseLayoutBraceColours");
            _emptyPartDisplayStyle = styleProperties.GetEnumPropertyValue<PenType>("EmptyPartDisplayStyle");
            _topDimOffset = styleProperties.GetSizePropertyValue("TopDimOffset") * MetresToPoints;
            _bottomDimOffset = styleProperties.GetSizePropertyValue("BottomDimOffset") * MetresToPoints;
            _leftDimOffset = styleProperties.GetSizePropertyValue("LeftDimOffset") * MetresToPoints;
            _rightDimOffset = styleProperties.GetSizePropertyValue("RightDimOffset") * MetresToPoints;

            // RakedDimOffset is read once in metres and used for the top offset and as the bottom
            // fallback.
            double dimOffset = styleProperties.GetSizePropertyValue("RakedDimOffset");

            _topRakedDimOffset = dimOffset * MetresToPoints;
            // Uses BottomRakedDimOffset when set, otherwise the shared raked value, then converts
            // to points.
            _bottomRakedDimOffset = styleProperties.GetSizePropertyValue("BottomRakedDimOffset", dimOffset) * MetresToPoints;
            _topAnnotationDimOffset = styleProperties.GetSizePropertyValue("TopAnnotationDimOffset") * MetresToPoints;
            _botAnnotationDimOffset = styleProperties.GetSizePropertyValue("BotAnnotationDimOffset") * MetresToPoints;
            _topDimGap = styleProperties.GetSizePropertyValue("TopDimGap") * MetresToPoints;
            _bottomDimGap = styleProperties.GetSizePropertyValue("BottomDimGap") * MetresToPoints;
            _leftDimGap = styleProperties.GetSizePropertyValue("LeftDimGap") * MetresToPoints;
            _rightDimGap = styleProperties.GetSizePropertyValue("RightDimGap") * MetresToPoints;

            // RakedDimGap follows the same pattern as RakedDimOffset.
            double dimGap = styleProperties.GetSizePropertyValue("RakedDimGap");

            _topRakedDimGap = dimGap * MetresToPoints;
            _bottomRakedDimGap = styleProperties.GetSizePropertyValue("BottomRakedDimGap", dimGap) * MetresToPoints;
            // Clamped to at least 1 point: 0.0002 m gives about 0.57 and becomes 1, while 0.001 m
            // gives about 2.83 and is kept.
            _externalGap = Math.Max(styleProperties.GetSizePropertyValue("ExternalGap") * MetresToPoints, 1);
            _topAnnotationGap = styleProperties.GetSizePropertyValue("TopAnnotationGap") * MetresToPoints;
            _bottomAnnotationGap = styleProperties.GetSizePropertyValue("BottomAnnotationGap") * MetresToPoints;

            // CrossSectionGap is the shared metre fallback for both view gaps below.
            double sectionGap = styleProperties.GetSizePropertyValue("CrossSectionGap");

            // Uses HorizontalViewGap when set, otherwise CrossSectionGap, then converts to points.
            _horizontalViewGap = styleProperties.GetSizePropertyValue("HorizontalViewGap", sectionGap) * MetresToPoints;
            _verticalViewGap = styleProperties.GetSizePropertyValue("VerticalViewGap", sectionGap) * MetresToPoints;
            _showHorizontalView = styleProperties.GetBoolPropertyValue("ShowHorizontalView");
            _showVerticalView = styleProperties.GetBoolPropertyValue("ShowVerticalView");
            _showStudAboveOpening = styleProperties.GetBoolPropertyValue("ShowStudAboveOpening");
            _showStudBelowOpening = styleProperties.GetBoolPropertyValue("ShowStudBelowOpening");
            _showFullStudX = styleProperties.GetBoolPropertyValue("ShowFullStudX");
            _showAboveStudX = styleProperties.GetBoolPropertyValue("ShowAboveStudX");
            _showBelowStudX = styleProperties.GetBoolPropertyValue("ShowBelowStudX");
            _showHorizontalMemberX = styleProperties.GetBoolPropertyValue("ShowHorizontalMemberX");
            _showCentroidMark = styleProperties.GetBoolPropertyValue("ShowCentroidMark");
            _showNonStructuralPlates = styleProperties.GetBoolPropertyValue("ShowNonStructuralPlates");
            _drawHighestCSILine = styleProperties.GetBoolPropertyValue("DrawHighestCSILine");
            _geometricStyleTextOrientation = styleProperties.GetBoolPropertyValue("GeometricStyleTextOrientation");
            // Internal units, unlike the point sizes above.
            _suppressSizeIfShorter = styleProperties.GetSizePropertyValue("SuppressSizeIfShorter") * MetresToInternalUnits;

            _showJointMembers = styleProperties.GetBoolPropertyValue("ShowJointMembers");
            _showJointMemberText = styleProperties.GetBoolPropertyValue("ShowJointMemberText");
            _showJointPlates = styleProperties.GetBoolPropertyValue("ShowJointPlates");
            _showJointPlateTeeth = styleProperties.GetBoolPropertyValue("ShowJointPlateTeeth");
            _showJointPhysicalBearings = styleProperties.GetBoolPropertyValue("ShowJointPhysicalBearings");
            _showJointAnnotations = styleProperties.GetBoolPropertyValue("ShowJointAnnotations");
            _showLabelPlateGauge = styleProperties.GetBoolPropertyValue("ShowLabelPlateGauge");
            _showCDBStubInfo = styleProperties.GetBoolPropertyValue("ShowCDBStubInfo");
            _showCDBCantInfo = styleProperties.GetBoolPropertyValue("ShowCDBCantInfo");
        }

        /// <summary>
        /// Assigns every colour field from the scheme through GetColour, with a fixed default per
        /// entry. A null scheme gives all defaults.
        /// </summary>
        private void CompileColours(ColourScheme scheme, ColourParser parser)
        {
            Colour blue;

            // One Blue value serves the internal and external plate colours and both plate
            // highlight colours.
            blue = new Colour("Blue");

            _dimensionBoxColour = GetColour(ColourEntity.DimBoxColour, scheme, parser, Colour.Black);
            _dimensionLineColour = GetColour(ColourEntity.DimLineColour, scheme, parser, Colour.Black);
            _dimensionTextColour = GetColour(ColourEntity.DimTextColour, scheme, parser, Colour.Black);
            _dimensionTickColour = GetColour(ColourEntity.DimTickColour, scheme, parser, Colour.Black);
            _dimensionEndColour = GetColour(ColourEntity.DimEndColour, scheme, parser, Colour.Black);
            _originMarkColour = GetColour(ColourEntity.OriginMarkColour, scheme, parser, Colour.Black);
            _internalJigPointColour = GetColour(ColourEntity.InternalJigPointColour, scheme, parser, Colour.Black);
            _externalJigPointColour = GetColour(ColourEntity.ExternalJigPointColour, scheme, parser, Colour.Black);
            // Structural plate colours fall back to blue, while the non-structural ones fall back
            // to black.
            _internalPlateColour = GetColour(ColourEntity.InternalPlateColour, scheme, parser, blue);
            _nonStructuralInternalPlateColour = GetColour(ColourEntity.NonStructuralInternalPlateColour, scheme, parser, Colour.Black);
            _externalPlateColour = GetColour(ColourEntity.ExternalPlateColour, scheme, parser, blue);
            _nonStructuralExternalPlateColour = GetColour(ColourEntity.NonStructuralExternalPlateColour, scheme, parser, Colour.Black);
            _analogColour = GetColour(ColourEntity.AnalogColour, scheme, parser, new Colour("LightPink"));
            _analogAccidentColour = GetColour(ColourEntity.AnalogAccidentColour, scheme, parser, new Colour("DarkGreen"));
            // The member fill falls back to an RGB colour. Later lines use this field as their own
            // fallback, so it must stay above them.
            _memberColour = GetColour(ColourEntity.MemberColour, scheme, parser, new Colour(252, 239, 167));
            _memberOutlineColour = GetColour(ColourEntity.MemberOutlineColour, scheme, parser, Colour.Black);
            _turboWebOverlayFillColour = GetColour(ColourEntity.TurboWebOverlayFillColour, scheme, parser, new Colour(255, 204, 101));
            _turboWebOverlayOutlineColour = GetColour(ColourEntity.TurboWebOverlayOutlineColour, scheme, parser, Colour.Black);
            // Scab fill falls back to transparent, so only the outline shows when the scheme has
            // no entry.
            _scabColour = GetColour(ColourEntity.ScabColour, scheme, parser, Colour.Transparent);
            _scabOutlineColour = GetColour(ColourEntity.ScabOutlineColour, scheme, parser, Colour.Black);
            _scabNailColour = GetColour(ColourEntity.ScabNailColour, scheme, parser, Colour.Black);
            _scabBoltColour = GetColour(ColourEntity.ScabBoltColour, scheme, parser, Colour.Black);
            _scabNutColour = GetColour(ColourEntity.ScabNutColour, scheme, parser, Colour.Black);
            _scabWasherColour = GetColour(ColourEntity.ScabWasherColour, scheme, parser, Colour.Black);
            _scabScrewColour = GetColour(ColourEntity.ScabScrewColour, scheme, parser, Colour.Black);
            _scabToothPlateColour = GetColour(ColourEntity.ScabToothPlateColour, scheme, parser, Colour.Black);
            _scabConnectorCentroidColour = GetColour(ColourEntity.ScabConnectorCentroidColour, scheme, parser, Colour.Black);
            _posiWebColour = GetColour(ColourEntity.PosiWebColour, scheme, parser, new Colour(100, 100, 100));
            _nearPosiColour = GetColour(ColourEntity.NearPosiColour, scheme, parser, Colour.Black);
            _farPosiColour = GetColour(ColourEntity.FarPosiColour, scheme, parser, Colour.Black);
            _posiOutlineColour = GetColour(ColourEntity.PosiOutlineColour, scheme, parser, Colour.Black);
            _internalBearingColour = GetColour(ColourEntity.InternalBearingColour, scheme, parser, new Colour("LightGreen"));
            _externalBearingColour = GetColour(ColourEntity.ExternalBearingColour, scheme, parser, new Colour("DarkGreen"));
            _annotationColour = GetColour(ColourEntity.AnnotationColour, scheme, parser, Colour.Black);
            _plywoodColour = GetColour(ColourEntity.PlywoodColour, scheme, parser, Colour.Black);
            _hiddenMemberColour = GetColour(ColourEntity.HiddenMemberColour, scheme, parser, new Colour(180, 180, 180));
            _memberReductionColour = GetColour(ColourEntity.MemberReductionColour, scheme, parser, Colour.Black);
            _memberReductionOutlineColour = GetColour(ColourEntity.MemberReductionOutlineColour, scheme, parser, Colour.Black);
            _jackVariantsColour = GetColour(ColourEntity.JackVariantsColour, scheme, parser, Colour.Black);
            _webBracingColour = GetColour(ColourEntity.WebBracingColour, scheme, parser, Colour.Black);
            _chevronBracingColour = GetColour(ColourEntity.ChevronBracingColour, scheme, parser, Colour.Black);
            _rafterBracingColour = GetColour(ColourEntity.RafterBracingColour, scheme, parser, Colour.Black);
            _topChordBracingColour = GetColour(ColourEntity.TopChordBracingColour, scheme, parser, Colour.Black);
            _bottomChordBracingColour = GetColour(ColourEntity.BottomChordBracingColour, scheme, parser, Colour.Black);
            _purlinBracingColour = GetColour(ColourEntity.PurlinBracingColour, scheme, parser, Colour.Black);
            _tBraceColour = GetColour(ColourEntity.TBraceColour, scheme, parser, Colour.Black);
            _accidentColour = GetColour(ColourEntity.AccidentColour, scheme, parser, Colour.Black);
            _nailClusterColour = GetColour(ColourEntity.NailClusterColour, scheme, parser, Colour.Black);
            _nailClusterOutlineColour = GetColour(ColourEntity.NailClusterOutlineColour, scheme, parser, Colour.Black);
            _loadDiagramTextColour = GetColour(ColourEntity.LoadDiagramTextColour, scheme, parser, Colour.Black);
            _fullStudColour = GetColour(ColourEntity.FullStudColour, scheme, parser, Colour.White);
            _aboveStudColour = GetColour(ColourEntity.AboveStudColour, scheme, parser, Colour.White);
            _belowStudColour = GetColour(ColourEntity.BelowStudColour, scheme, parser, Colour.White);
            _baseLoadColour = GetColour(ColourEntity.BaseLoadColour, scheme, parser, Colour.Black);
            _baseLoadOutlineColour = GetColour(ColourEntity.BaseLoadOutlineColour, scheme, parser, Colour.Black);
            _highestCSIShearLineColour = GetColour(ColourEntity.HighestCSIShearLineColour, scheme, parser, Colour.Black);
            _plateReferencePointLineColour = GetColour(ColourEntity.PlateReferencePointLineColour, scheme, parser, Colour.Black);
            _plateReferencePointFillColour = GetColour(ColourEntity.PlateReferencePointFillColour, scheme, parser, new Colour(150, 150, 150));
            _jointReferencePointLineColour = GetColour(ColourEntity.JointReferencePointLineColour, scheme, parser, Colour.Black);
            _jointReferencePointFillColour = GetColour(ColourEntity.JointReferencePointFillColour, scheme, parser, Colour.Black);
            // The eliminator and stiffener bracing fills fall back to the member colour assigned
            // above, not to a fixed colour.
            _eliminatorMemberBracingColour = GetColour(ColourEntity.EliminatorMemberBracingColour, scheme, parser, _memberColour);
            _eliminatorMemberBracingOutlineColour = GetColour(ColourEntity.EliminatorMemberBracingOutlineColour, scheme, parser, Colour.Black);
            _tStiffenerMemberBracingColour = GetColour(ColourEntity.TStiffenerMemberBracingColour, scheme, parser, _memberColour);
            _tStiffenerMemberBracingOutlineColour = GetColour(ColourEntity.TStiffenerMemberBracingOutlineColour, scheme, parser, Colour.Black);
            _iStiffenerMemberBracingColour = GetColour(ColourEntity.IStiffenerMemberBracingColour, scheme, parser, _memberColour);
            _iStiffenerMemberBracingOutlineColour = GetColour(ColourEntity.IStiffenerMemberBracingOutlineColour, scheme, parser, Colour.Black);
            _internalPlateHighlightColour = GetColour(ColourEntity.InternalPlateHighlightColour, scheme, parser, blue);
            _externalPlateHighlightColour = GetColour(ColourEntity.ExternalPlateHighlightColour, scheme, parser, blue);

            // Both default member fills fall back to white.
            _defaultVerticalMemberFill = GetColour(ColourEntity.DefaultVerticalMemberFill, scheme, parser, Colour.White);
            _defaultHorizontalMemberFill = GetColour(ColourEntity.DefaultHorizontalMemberFill, scheme, parser, Colour.White);
        }

        /// <summary>
        /// Applies the override string on top of the style's properties and collects the
        /// RemoveDimension names for ResolveDimensions. It returns the original property set when
        /// no override took effect, and throws on an unparseable string or an unknown property key.
        /// </summary>
        private CascadingPropertySet OverrideStyleProperties(
            FrameSettings database,
            DiagramStyle originalStyle,
            string overrideSettings,
            out ICollection<string> dimensionsToSuppress)
        {
            List<KeyValuePair<string, string>> overrides;
            HashSet<string> excludeDimensions;

            // Names are stored upper-cased, and the HashSet removes repeats of the same name.
            excludeDimensions = new HashSet<string>();

            // Only a successful parse reaches the override logic; a failed parse falls through to
            // the exception at the end.
            if (PropertyHelper.TryParsePropertiesString(overrideSettings, out overrides) == true)
            {
                CascadingPropertySet pendingOverrides;
                PropertyDefinition definition = default(PropertyDefinition);
                bool anyOverridesSet;

                // Overrides are written to the property set of a new DiagramStyle whose
                // ParentStyle is the original, so SetPropertyValue below never writes to the
                // original style's own properties.
                pendingOverrides = new DiagramStyle(database) { ParentStyle = originalStyle }.StyleProperties;

                // Tracks whether any value was actually set, so an unused child set can be
                // dropped.
                anyOverridesSet = false;

                foreach (KeyValuePair<string, string> pair in overrides)
                {
                    // RemoveDimension is not a style property; it can appear more than once, each
                    // time naming one dimension to suppress.
                    if (pair.Key == "RemoveDimension")
                    {
                        // Previously used by the old UI to remove a named dimension..
                        // 31-JUL-2014: some forms of interlocking use this to disable part-description dimensions.
                        excludeDimensions.Add(pair.Value.ToUpperInvariant());
                    }
                    else if (pendingOverrides.TryFindPropertyDefinition(pair.Key, ref definition) == true)
                    {
                        // Entity-valued properties accept either a Guid or a display name, and
                        // store the resolved entity's id.
                        if (definition is EntityPropertyDefinition)
                        {
                            EntityPropertyDefinition entity = definition as EntityPropertyDefinition;
                            Guid guidValue;

                            // A well-formed Guid is accepted only when an entity of the property's
                            // EntityType has that id. Otherwise the pair is skipped with no error.
                            if (Guid.TryParse(pair.Value, out guidValue) == true)
                            {
                                SettingEntity entityValue;

                                if (database.TryGetEntity(entity.EntityType, guidValue, out entityValue) == true)
                                {
                                    // Stores the parsed Guid's own ToString form rather than the
                                    // raw input text.
                                    pendingOverrides.SetPropertyValue(pair.Key, guidValue.ToString());
                                    anyOverridesSet = true;
                                }
                            }
                            else
                            {
                                // A non-Guid value is matched case-insensitively against display
                                // names; the first match wins, and no match leaves the property
                                // unchanged.
                                foreach (SettingEntity other in database.GetAllEntities(entity.EntityType))
                                {
                                    if (string.Compare(other.DisplayName, pair.Value, true) == 0)
                                    {
                                        pendingOverrides.SetPropertyValue(pair.Key, other.Id.ToString());
                                        anyOverridesSet = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Plain properties take the raw string; any type conversion happens
                            // when the value is read later.
                            pendingOverrides.SetPropertyValue(pair.Key, pair.Value);
                            anyOverridesSet = true;
                        }
                    }
                    else
                    {
                        // An unknown key stops the whole compile, whereas an unresolvable entity
                        // value above is skipped silently.
                        throw new Exception(
                            string.Format(
                                FrameImageResourceHelper.GetResourceString("DiagramOptions_InvalidDiagramStyleProperty"),
                                pair.Key));
                    }
                }

                // The suppression names are handed back even when no property override was
                // applied.
                dimensionsToSuppress = excludeDimensions;

                // Nothing was applied, for example when only RemoveDimension entries were given or
                // every entity reference failed. The original property set is returned and the
                // child set is dropped.
                if (anyOverridesSet == false)
                {
                    return originalStyle.StyleProperties;
                }

                return pendingOverrides;
            }

            // Reached only when the string cannot be parsed. The constructor has no handler, so
            // the exception reaches its caller.
            throw new Exception(
                FrameImageResourceHelper.GetResourceString("DiagramOptions_InvalidOverrideSettings"));
        }

        /// <summary>
        /// Uses the scheme's colour only when the scheme is not null, holds an entry for the id,
        /// and that entry parses. In any other case it returns defaultValue: with a null scheme,
        /// DimLineColour is black.
        /// </summary>
        private static Colour GetColour(ColourEntity id, ColourScheme scheme, ColourParser parser, Colour defaultValue)
        {
            string value;
            Colour result = default(Colour);

            if (scheme != null && scheme.TryGetEntityColour(id, out value) == true
                && parser.TryParseColour(value, out result) == true)
            {
                return result;
            }

            return defaultValue;
        }
    }

    #endregion
}
