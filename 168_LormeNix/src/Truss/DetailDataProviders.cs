using System;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    /// <summary>
    /// Detail Data object which is associated with <see cref="TrussDetailType.RoofTopChordEnd"/> Details.
    /// </summary>
    [Serializable]
    public class ExchangeRoofTopChordEndData : IRoofTopChordEndData
    {
        /// <summary>
        /// Constructor of the <see cref="ExchangeRoofTopChordEndData"/> class.
        /// </summary>
        public ExchangeRoofTopChordEndData(IRoofTopChordEndData from)
        {
            // Each value is copied from the source once, so later changes to the source do not
            // reach this snapshot.
            _bottomChordEndDetailType       = from.BottomChordEndDetailType;
            _bottomChordLedgerPocketOffset  = from.BottomChordLedgerPocketOffset;
            _endVerticalOffset              = from.EndVerticalOffset;
            _topChordEndDetailType          = from.TopChordEndDetailType;
            _topChordLedgerPocketOffset     = from.TopChordLedgerPocketOffset;

            // The leg-down values are copied whether or not IsLegDown is set, so they keep the
            // source values even when no leg-down applies.
            _additionalLegDownEndVerticalPlies = from.AdditionalLegDownEndVerticalPlies;
            _additionalVerticalStyle        = from.AdditionalVerticalStyle;
            _isLegDown                      = from.IsLegDown;
            _legDownAdditionalVerticalOffset= from.LegDownAdditionalVerticalOffset;
            _legDownEndVerticalPlies        = from.LegDownEndVerticalPlies;
            _legDownVerticalOffset          = from.LegDownVerticalOffset;
            _overlapDistance                = from.OverlapDistance;
            _legDownBCAdjustment            = from.LegDownBCAdjustment;
        }

        /// <summary>
        /// The BottomChordEndDetailType defines the detail as it applies the the BottomChord
        /// </summary>
        public RoofBottomChordEndDetailTypes BottomChordEndDetailType { get { return _bottomChordEndDetailType; } }

        /// <summary>
        /// Ledger pocket offset on the BottomChord.
        /// </summary>
        public float BottomChordLedgerPocketOffset { get { return _bottomChordLedgerPocketOffset; } }

        /// <summary>
        /// End distance that overlapped the verticals of the detail piece.
        /// </summary>
        public float EndVerticalOffset { get { return _endVerticalOffset; } }

        /// <summary>
        /// The TopChordEndDetailType defines the detail as it applies to the TopChord
        /// </summary>
        public RoofTopChordEndDetailTypes TopChordEndDetailType { get { return _topChordEndDetailType; } }

        /// <summary>
        /// Retreive the TopChordLedgerPocketOffset value.
        /// </summary>
        public float TopChordLedgerPocketOffset { get { return _topChordLedgerPocketOffset; } }

        /// <summary>
        /// The number of additional unique vertical detail plies which should be included.
        /// </summary>
        public int AdditionalLegDownEndVerticalPlies { get { return _additionalLegDownEndVerticalPlies; } }

        /// <summary>
        /// Type of vertical web to add.
        /// </summary>
        public AdditionalVerticalStyleType AdditionalVerticalStyle
        {
            get { return _additionalVerticalStyle; }
        }

        /// <summary>
        /// Flag if the EndDetail includes a LegDown.
        /// </summary>
        public bool IsLegDown { get { return _isLegDown; } }

        /// <summary>
        /// Extension of the Additional Vertical Plies above the LegDownVerticalOffset in inches. 
        /// </summary>
        public float LegDownAdditionalVerticalOffset { get { return _legDownAdditionalVerticalOffset; } }

        /// <summary>
        /// The number of plies on the EndVertical when a LegDown is included.
        /// </summary>
        public int LegDownEndVerticalPlies { get { return _legDownEndVerticalPlies; } }

        /// <summary>
        /// Vertical offset of the LegDown.
        /// </summary>
        public float LegDownVerticalOffset { get { return _legDownVerticalOffset; } }

        /// <summary>
        /// A positive value will increase the amount of hold off distance, negative reduces hold off.
        /// Defines the distance that the detail overlaps the chord to which it is being attached.
        /// </summary>
        public float OverlapDistance { get { return _overlapDistance; } }

        /// <summary>
        /// Distance the BottomChord should be adjusted when a Legdown is added to the TopChord..
        /// </summary>
        public float LegDownBCAdjustment { get { return _legDownBCAdjustment; } }

        float _overlapDistance;
        float _legDownVerticalOffset;
        int _legDownEndVerticalPlies;
        float _legDownAdditionalVerticalOffset;
        bool _isLegDown;
        AdditionalVerticalStyleType _additionalVerticalStyle;
        int _additionalLegDownEndVerticalPlies;
        float _legDownBCAdjustment;
        float _topChordLedgerPocketOffset;
        RoofTopChordEndDetailTypes _topChordEndDetailType;
        float _endVerticalOffset;
        float _bottomChordLedgerPocketOffset;
        RoofBottomChordEndDetailTypes _bottomChordEndDetailType;
    }

    /// <summary>
    /// Detail Data object which is associated with <see cref="TrussDetailType.RoofVerticalEnd"/> Details.
    /// </summary>
    [Serializable]
    public class ExchangeRoofVerticalEndData : ExchangeRoofEndDetailData, IRoofVerticalEndData
    {
        /// <summary>
        /// Constructor of the <see cref="ExchangeRoofVerticalEndData"/> class.
        /// </summary>
        public ExchangeRoofVerticalEndData(IRoofVerticalEndData from)
            : base(from)
        {
            // The fields shared by roof end details are copied by the base constructor before
            // these fields are set.
            _endDetailType                  = from.EndDetailType;
            _endOffsetDistance              = from.EndOffsetDistance;
            _offsetMeasuredFrom             = from.OffsetMeasuredFrom;
            _trimBottomChordToEndVertical   = from.TrimBottomChordToEndVertical;
            _endVerticalBCAdjustment        = from.EndVerticalBCAdjustment;
            _endVerticalTCAdjustment        = from.EndVerticalTCAdjustment;
        }

        /// <summary>
        /// Style that the detail will be generated to take.  Is mutually exclusive with GutterWidth and HipCap.
        /// </summary>
        public RoofVerticalEndDetailTypes EndDetailType { get { return _endDetailType; } }

        /// <summary>
        /// Distance from the Bevel of the opposite TopChord or the BottomChord that the vertical is placed.
        /// </summary>
        public float EndOffsetDistance { get { return _endOffsetDistance; } }

        /// <summary>
        /// Specifies where the EndOffsetDistance is measured from.
        /// </summary>
        public OffsetFromBevel OffsetMeasuredFrom { get { return _offsetMeasuredFrom; } }

        /// <summary>
        /// Flag which indicates that the BottomChord is trimmed to the end vertical.
        /// </summary>
        public bool TrimBottomChordToEndVertical { get { return _trimBottomChordToEndVertical; } }

        /// <summary>
        /// Adjusting the BottomChord Vertical.
        /// </summary>
        public float EndVerticalBCAdjustment { get { return _endVerticalBCAdjustment; } }

        /// <summary>
        /// Adjusting the TopChord Vertical.
        /// </summary>
        public float EndVerticalTCAdjustment { get { return _endVerticalTCAdjustment; } }

        /// <summary>
        /// Width of the box gutter.
        /// </summary>
        public float BoxGutterWidth { get { return _boxGutterWidth; } }
        /// <summary>
        /// Box gutter, parapet and diagonal web fields are never set by the constructor and are
        /// excluded from serialization, so they always read as their default values.
        /// </summary>
        [NonSerialized]
        float _boxGutterWidth;

        /// <summary>
        /// Depth of the box gutter.
        /// </summary>
        public float BoxGutterDepth { get { return _boxGutterDepth; } }
        [NonSerialized]
        float _boxGutterDepth;

        /// <summary>
        /// The height of the parapet master that will intersect the vertical.
        /// </summary>
        public float ParapetHeight { get { return _parapetHeight; } }
        [NonSerialized]
        float _parapetHeight;

        /// <summary>
        /// Flag that is used to indicate a GlobalWebPiece should be created for the SP DWebDiagonal.
        /// </summary>
        public bool RunDiagonalWebThrough { get { return _runDiagonalWebThrough; } }
        [NonSerialized]
        bool _runDiagonalWebThrough;

        /// <summary>
        /// Flag to indicate if the flus filler will be applied.
        /// </summary>
        public bool PlaceBoxGutterFillerWeb { get { return _placeBoxGutterFillerWeb; } }
        [NonSerialized]
        bool _placeBoxGutterFillerWeb;

        #region IRoofVerticalEndData

        /// <summary>
        /// Horizontal distance from some origin to the Highest point of this Ledger,
        /// depending on <see cref="OffsetFromLedgerMeasuredFrom"/>
        /// </summary>
        public float OffsetFromLedgerDistance
        {
            // Constant zero: the ledger offset is not copied from the source.
            get { return 0f; }
        }

        /// <summary>
        /// Specifies where the OffsetFromLedgerDistance is measured from.  
        /// If None then OffsetFromLedgerDistance will be ignored.
        /// </summary>
        public OffsetFromBevel OffsetFromLedgerMeasuredFrom
        {
            // Always returns the default enum value, which is not copied from the source.
            get { return default(OffsetFromBevel); }
        }

        /// <summary>
        /// Used when selecting a Face or Top Mount Ledger which should only connect to those chords which are supported by the vertical.
        /// </summary>
        public bool HasLedgerConnected
        {
            // Always false; ledger connection is not carried by this copy.
            get { return false; }
        }
        #endregion

        bool _trimBottomChordToEndVertical;
        OffsetFromBevel _offsetMeasuredFrom;
        float _endOffsetDistance;
        RoofVerticalEndDetailTypes _endDetailType;
        float _endVerticalTCAdjustment;
        float _endVerticalBCAdjustment;
    }

    /// <summary>
    /// Detail Data object which is associated with <see cref="TrussDetailType.RoofFlushEnd"/> Details.
    /// </summary>
    [Serializable]
    public class ExchangeRoofFlushEndData : ExchangeRoofEndDetailData, IRoofFlushEndData
    {
        /// <summary>
        /// Constructor of the <see cref="ExchangeRoofFlushEndData"/> class.
        /// </summary>
        public ExchangeRoofFlushEndData(IRoofFlushEndData from)
            : base(from)
        {
            // Only the end offset is copied here; the rest comes from the base class.
            _endOffsetDistance = from.EndOffsetDistance;
        }

        /// <summary>
        /// Determines the end placement dimension.
        /// </summary>
        public float EndOffsetDistance { get { return _endOffsetDistance; } }

        float _endOffsetDistance;
    }

    /// <summary>
    /// Detail Data object which is associated with <see cref="TrussDetailType.RoofVerticalStep"/> Details.
    /// </summary>
    [Serializable]
    public class ExchangeRoofVerticalStepData : IRoofVerticalStepData
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        public ExchangeRoofVerticalStepData(IRoofVerticalStepData from)
        {
            // Seven values are copied, one for each property this class exposes.
            _bottomChordAdjustmentDistance  = from.BottomChordAdjustmentDistance;
            _verticalOffsetDistance         = from.VerticalOffsetDistance;
            _style                          = from.Style;
            _slopeMethod                    = from.SlopeMethod;
            _pitch                          = from.Pitch;
            _run                            = from.Run;
            _includeFiller                  = from.IncludeFiller;
        }

        /// <summary>
        /// Distance to the right (for a left TrussBack) of the BearingEnd location at which the bearing would intersect the BottomChord..
        /// </summary>
        public float BottomChordAdjustmentDistance { get { return _bottomChordAdjustmentDistance; } }

        /// <summary>
        /// The distance to the right (for a left TrussBack) of the BearingEdge at which the BearingVertical or Hanger intersects the TopChord. 
        /// </summary>
        public float VerticalOffsetDistance { get { return _verticalOffsetDistance; } }

        /// <summary>
        /// Style of vertical intermediate steps to generate under the torsional support.
        /// </summary>
        public VerticalStepStyle Style { get { return _style; } }

        /// <summary>
        /// Method of calculating slope of the on the top of the steps.
        /// </summary>
        public VerticalStepSlopeMethod SlopeMethod { get { return _slopeMethod; } }

        /// <summary>
        /// Slope of the step.
        /// </summary>
        public float Pitch { get { return _pitch; } }

        /// <summary>
        /// Run of the step.
        /// </summary>
        public float Run { get { return _run; } }

        /// <summary>
        /// Flag indicating if a vertical filler is required for the detail.
        /// </summary>
        public bool IncludeFiller { get { return _includeFiller; } }

        float _verticalOffsetDistance;
        float _bottomChordAdjustmentDistance;
        VerticalStepStyle _style;
        VerticalStepSlopeMethod _slopeMethod;
        float _pitch;
        float _run;
        bool _includeFiller;

    }



    /// <summary>
    /// Container for any materialized <see cref="ITrussDetailData"/>.
    /// <br/>
    /// Primarily used for the serialized version of materialized data provided by DetailDataProvider.
    /// </summary>
    [Serializable]
    public class ExchangeDetailDataProvider : ITrussDetailDataProvider, System.Runtime.Serialization.ISerializable
    {

        /// <summary>
        /// Remember the passed in data provider so that we don't have to go looking for it again anywhere else.
        /// </summary>
        public ExchangeDetailDataProvider(ITrussDetail from, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd =AnalyticalDesignMethodEndChoice.Unity)
        {
            _detailType = from.DetailType;

            // The detail type is stored before the copy so that properties keyed on it, such as
            // FloorBottomChordIntermediateData, can filter the stored data.
            _detailData = CopyData(from.DetailDataProvider, analyticalDesignMethodEnd);
        }


        /// <summary>
        /// Probes the provider's typed slots in a fixed order and copies only the first non-null
        /// one, so if a source fills more than one slot the earlier check wins. Moving a check
        /// changes which kind of data survives.
        /// </summary>
        private ITrussDetailData CopyData(ITrussDetailDataProvider from, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd= AnalyticalDesignMethodEndChoice.Unity)
        {
            // Custom data is tested first, so a source that offers custom data alongside any typed
            // data is stored as custom data only.
            if (from.CustomizableDetailData != null)
                return new ExchangeCustomTrussDetailData(from.CustomizableDetailData);
            if (from.FloorBottomChordIntermediateData != null)
                return new ExchangeFloorBottomChordIntermediateData(from.FloorBottomChordIntermediateData);
            if (from.FloorLoadSupportData != null)
                return new ExchangeFloorLoadSupportData(from.FloorLoadSupportData);
            if (from.FloorChaseData != null)
                return new ExchangeFloorChaseData(from.FloorChaseData);
            if (from.FloorEndData != null)
                return new ExchangeFloorEndData(from.FloorEndData);
            if (from.FloorKeyData != null)
                return new ExchangeFloorKeyData(from.FloorKeyData);
            if (from.FloorStrongbackData != null)
                return new ExchangeFloorStrongbackData(from.FloorStrongbackData);
            // Floor top chord end data is the only kind that also takes the analytical design
            // method end choice; every other copy ignores it.
            if (from.FloorTopChordEndData != null)
                return new ExchangeFloorTopChordEndData(from.FloorTopChordEndData, analyticalDesignMethodEnd);
            if (from.FloorTopChordIntermediateData != null)
                return new ExchangeFloorTopChordIntermediateData(from.FloorTopChordIntermediateData);
            if (from.FloorTopChordStepDetailData != null)
                return new ExchangeFloorTopChordStepDetailData(from.FloorTopChordStepDetailData);
            if (from.RoofBottomChordBearingSupportData != null)
                return new ExchangeRoofBottomChordBearingSupportData(from.RoofBottomChordBearingSupportData);
            if (from.RoofBottomChordEndData != null)
                return new ExchangeRoofBottomChordEndData(from.RoofBottomChordEndData);
            if (from.RoofHeelEndData != null)
                return new ExchangeRoofHeelEndData(from.RoofHeelEndData);
            if (from.RoofKeyData != null)
                return new ExchangeRoofKeyData(from.RoofKeyData);
            if (from.RoofOverhangEndData != null)
                return new ExchangeRoofOverhangEndData(from.RoofOverhangEndData);
            if (from.RoofPosiStrutBottomChordBearingData != null)
                return new ExchangeRoofPosiStrutBottomChordBearingData(from.RoofPosiStrutBottomChordBearingData);
            if (from.RoofPosiStrutBottomChordBearingIntermediateData != null)
                return new ExchangeRoofPosiStrutBottomChordBearingIntermediateData(from.RoofPosiStrutBottomChordBearingIntermediateData);
            if (from.RoofPosiStrutCantileverDetailData != null)
                return new ExchangeRoofPosiStrutCantileverDetailData(from.RoofPosiStrutCantileverDetailData);
            if (from.RoofPosiStrutFlushDetailData != null)
                return new ExchangeRoofPosiStrutFlushDetailData(from.RoofPosiStrutFlushDetailData);
            if (from.RoofPosiStrutTopChordBearingData != null)
                return new ExchangeRoofPosiStrutTopChordBearingData(from.RoofPosiStrutTopChordBearingData);
            if (from.RoofPosiStrutTopChordBearingIntermediateData != null)
                return new ExchangeRoofPosiStrutTopChordBearingIntermediateData(from.RoofPosiStrutTopChordBearingIntermediateData);
            if (from.RoofRafterHeelEndData != null)
                return new ExchangeRoofRafterHeelEndData(from.RoofRafterHeelEndData);
            if (from.RoofRafterEndData != null)
                return new ExchangeRoofRafterEndData(from.RoofRafterEndData);
            if (from.RoofBeamPocketData != null)
                return new ExchangeBeamPocketData(from.RoofBeamPocketData);
            if (from.RoofInteriorPeakData != null)
                return new ExchangeInteriorPeakData(from.RoofInteriorPeakData);
            if (from.RoofTopChordEndData != null)
                return new ExchangeRoofTopChordEndData(from.RoofTopChordEndData);
            if (from.RoofVerticalEndData != null)
                return new ExchangeRoofVerticalEndData(from.RoofVerticalEndData);
            if (from.RoofFlushEndData != null)
                return new ExchangeRoofFlushEndData(from.RoofFlushEndData);
            if (from.RoofVerticalStepData != null)
                return new ExchangeRoofVerticalStepData(from.RoofVerticalStepData);

            // Returns null when no typed slot is filled, so the exchange container then answers
            // null from every typed property except those that never read the stored data.
            return null;
        }


        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        public ExchangeDetailDataProvider(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Fields are restored by the helper and not by CopyData, so the stored detail data is
            // not rebuilt from a provider when deserializing.
            SerializationHelper.SetFields(this, info, context);
        }


        /// <summary>
        /// Implementation of ISerializable as IMementoProvider.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Writes the fields through the same helper used by the deserializing constructor, so
            // the two must stay matched.
            SerializationHelper.GetFieldData(this, info, context);
        }

        public ICustomTrussDetailData CustomizableDetailData { get { return _detailData as ICustomTrussDetailData; } }
        
        public IFloorBottomChordIntermediateData FloorBottomChordIntermediateData
        {
            get 
            {
                // We know that CamDiagonal returns a default value for the IsBottomLeft flag when in this scenario.
                if (_detailType == TrussDetailType.FloorBottomChordIntermediate)
                    return null;

                return _detailData as IFloorBottomChordIntermediateData; 
            }
        }

        public IFloorLoadSupportData FloorLoadSupportData { get { return _detailData as IFloorLoadSupportData; } }
        public IFloorChaseData FloorChaseData { get { return _detailData as IFloorChaseData; } }
        public IFloorEndData FloorEndData { get { return _detailData as IFloorEndData; } }
        public IFloorKeyData FloorKeyData { get { return _detailData as IFloorKeyData; } }
        public IFloorStrongbackData FloorStrongbackData { get { return _detailData as IFloorStrongbackData; } }
        public IFloorTopChordEndData FloorTopChordEndData { get { return _detailData as IFloorTopChordEndData; } }
        public IFloorTopChordIntermediateData FloorTopChordIntermediateData { get { return _detailData as IFloorTopChordIntermediateData; } }
        public IFloorTopChordStepDetailData FloorTopChordStepDetailData { get { return _detailData as IFloorTopChordStepDetailData; } }

        public IRoofBottomChordBearingSupportData RoofBottomChordBearingSupportData { get { return _detailData as IRoofBottomChordBearingSupportData; } }
        public IRoofBottomChordEndData RoofBottomChordEndData { get { return _detailData as IRoofBottomChordEndData; } }
        public IRoofHeelEndData RoofHeelEndData { get { return _detailData as IRoofHeelEndData; } }
        public IRoofKeyData RoofKeyData { get { return _detailData as IRoofKeyData; } }
        public IRoofOverhangEndData RoofOverhangEndData { get { return _detailData as IRoofOverhangEndData; } }

        public IRoofRafterEndData RoofRafterEndData { get { return _detailData as IRoofRafterEndData; } }

        /// <summary>
        /// Reads the same stored object through the same interface as RoofOverhangEndData, so both
        /// properties always return the same instance or both return null.
        /// </summary>
        public IRoofOverhangEndData RoofNorthlightOverhangEndData { get { return _detailData as IRoofOverhangEndData; } }
        public IRoofPosiStrutBottomChordBearingData RoofPosiStrutBottomChordBearingData { get { return _detailData as IRoofPosiStrutBottomChordBearingData; } }
        public IRoofPosiStrutBottomChordBearingIntermediateData RoofPosiStrutBottomChordBearingIntermediateData { get { return _detailData as IRoofPosiStrutBottomChordBearingIntermediateData; } }
        public IRoofPosiStrutCantileverDetailData RoofPosiStrutCantileverDetailData { get { return _detailData as IRoofPosiStrutCantileverDetailData; } }
        public IRoofPosiStrutFlushDetailData RoofPosiStrutFlushDetailData { get { return _detailData as IRoofPosiStrutFlushDetailData; } }
        public IRoofPosiStrutTopChordBearingData RoofPosiStrutTopChordBearingData { get { return _detailData as IRoofPosiStrutTopChordBearingData; } }
        public IRoofPosiStrutTopChordBearingIntermediateData RoofPosiStrutTopChordBearingIntermediateData { get { return _detailData as IRoofPosiStrutTopChordBearingIntermediateData; } }
        public IRoofRafterHeelEndData RoofRafterHeelEndData { get { return _detailData as IRoofRafterHeelEndData; } }
        public IRoofTopChordEndData RoofTopChordEndData { get { return _detailData as IRoofTopChordEndData; } }
        public IRoofVerticalEndData RoofVerticalEndData { get { return _detailData as IRoofVerticalEndData; } }
        public IRoofFlushEndData RoofFlushEndData { get { return _detailData as IRoofFlushEndData; } }
        public IRoofVerticalStepData RoofVerticalStepData { get { return _detailData as IRoofVerticalStepData; } }
        /// <summary>
        /// Always null: tie down data is never copied into this container.
        /// </summary>
        public ITieDownData TieDownData { get { return null; } }

        public IRoofBeamPocketData RoofBeamPocketData { get { return _detailData as IRoofBeamPocketData; } }

        /// <summary>
        /// Always null: floor block bearing end data is never copied into this container.
        /// </summary>
        public IFloorBlockBearingEndDetailData FloorBlockBearingEndDetailData { get { return null; } }
        public IRoofInteriorPeakData RoofInteriorPeakData { get { return _detailData as IRoofInteriorPeakData; } }

        TrussDetailType _detailType;
        ITrussDetailData _detailData;

    }


    [Serializable]
    public class ExchangeBeamPocketData : IRoofBeamPocketData
    {
        public ExchangeBeamPocketData(IRoofBeamPocketData from)
        {
            // All six pocket values are copied from the source.
            beamPocketType = from.BeamPocketType;
            verticalStyle = from.VerticalStyle;
            bearingGapDistance = from.BearingGapDistance;
            widthWithoutBearing = from.WidthWithoutBearing;
            overlapDistance = from.OverlapDistance;
            beamPocketMaximumWidth = from.BeamPocketMaximumWidth;
        }
        /// <summary>
        /// Gap distance from the CL of the Beam(also CL of the chord) of a Custom BeamPocket to the BeamEnd of the detail.
        /// </summary>
        public float BearingGapDistance { get { return bearingGapDistance; } }

        /// <summary>
        /// Gets the distance from the beam to be added to the bearing end vertical
        /// </summary>
        public float WidthWithoutBearing { get { return widthWithoutBearing; } }

        /// <summary>
        /// Style of the additional vertical.
        /// </summary>
        public AdditionalVerticalStyleType VerticalStyle { get { return verticalStyle; } }

        /// <summary>
        /// Subtype of Beam Pocket to generate.
        /// </summary>
        public RoofBeamPocketTypes BeamPocketType { get { return beamPocketType; } }

        /// <summary>
        /// Overlap Distance for the BeamPiece created by this detail.
        /// </summary>
        public float OverlapDistance { get { return overlapDistance; } }

        /// <summary>
        /// Maximum Width of the Pocket.
        /// </summary>
        public float BeamPocketMaximumWidth { get { return beamPocketMaximumWidth; } }

        /// <summary>
        /// Holds a 12-inch default expressed in the geometry inch tolerance unit. The constructor
        /// always overwrites it with the source's maximum width, so the default only shows if that
        /// assignment is removed.
        /// </summary>
        float beamPocketMaximumWidth = 12.0f * Geometry.Utilities.Tolerance.Inch;
        float overlapDistance;
        float bearingGapDistance;
        float widthWithoutBearing;
        AdditionalVerticalStyleType verticalStyle;
        RoofBeamPocketTypes beamPocketType;
    }


    [Serializable]
    public class ExchangeInteriorPeakData : IRoofInteriorPeakData
    {
        public ExchangeInteriorPeakData(IRoofInteriorPeakData from)
        {
            // Both values are copied from the source.
            isBottomChord = from.IsBottomChord;
            peakStyle = from.PeakStyle;
        }

        /// <summary>
        /// IsBottomChord.
        /// </summary>
        public bool IsBottomChord { get { return isBottomChord; } }

        /// <summary>
        /// Front end or Back end Bearing Style.  Each of these will exchange with opposite or one another.
        /// </summary>
        public InteriorPeakStyle PeakStyle { get { return peakStyle; } }

        bool isBottomChord;
        InteriorPeakStyle peakStyle;
    }
}
