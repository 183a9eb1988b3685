/*
 * Holds the settings for a roof truss vertical end detail. These are the detail type, an offset
 * distance with the point it is measured from, and a second offset pair that applies when a ledger
 * is connected. They also include top and bottom chord adjustments, plus box gutter, parapet and
 * web options, each paired with a flag recording that the user set it. Instances come from
 * defaults, copies, model data, truss type settings or deserialization. SameProperties decides
 * whether two instances count as equivalent, and UsesOffsetDist gates which offset and option
 * fields take part in that check.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using LormeNix.ModeledTruss.Details;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    #region Truss Classes
    #region VerticalEndDetailProperties
    /// <summary>
    /// Provides the properties to configure a Vertical End Detail
    /// </summary>
    [Serializable]
    public class VerticalEndDetailProperties : EndDetailPropertiesBase
    {
        #region Constructors
        /// <summary>
        /// Defaults to an offset end vertical at zero distance from the bevel start, with no user
        /// overrides and no ledger. The box gutter, parapet and web values come from the field
        /// initializers.
        /// </summary>
        public VerticalEndDetailProperties()
        {
            endDetailType = VerticalEndDetailTypes.OffsetEndVertical;
            offsetDistance = 0.0f;
            offsetFrom = OffsetFromDetailTypes.BevelStart;
            // The ledger distance starts at float.MinValue rather than 0, unlike offsetDistance.
            _offsetFromLedgerDistance = float.MinValue;
            _offsetFromLedgerMeasuredFrom = OffsetFromDetailTypes.BevelStart;
            this.userSetOffsetDistance = false;
            endVerticalBCAdjustment = 0.0f;
            endVerticalTCAdjustment = 0.0f;

            _hasLedgerConnected = false;
        }

        /// <summary>
        /// Every field is copied, including the user-set flags and ledger state, so the copy
        /// compares equal under SameProperties.
        /// </summary>
        public VerticalEndDetailProperties(VerticalEndDetailProperties src) : base(src)
        {
            endDetailType = src.endDetailType;
            offsetDistance = src.offsetDistance;
            offsetFrom = src.OffsetFrom;
            _offsetFromLedgerDistance = src.OffsetFromLedgerDistance;
            _offsetFromLedgerMeasuredFrom = src._offsetFromLedgerMeasuredFrom;
            this.userSetOffsetDistance = src.userSetOffsetDistance;
            this.endVerticalBCAdjustment = src.EndVerticalBCAdjustment;
            this.endVerticalTCAdjustment = src.EndVerticalTCAdjustment;

            _parapetHeight = src.ParapetHeight;
            _userSetParapetHeight = src._userSetParapetHeight;
            _boxGutterDepth = src.BoxGutterDepth;
            _userSetBoxGutterDepth = src._userSetBoxGutterDepth;
            _boxGutterWidth = src.BoxGutterWidth;
            _userSetBoxGutterWidth = src._userSetBoxGutterWidth;
            _runDiagonalWebThrough = src._runDiagonalWebThrough;
            _userSetRunDiagonalWebThrough = src._userSetRunDiagonalWebThrough;
            _placeBoxGutterFillerWeb = src._placeBoxGutterFillerWeb;
            _userSetPlaceBoxGutterFillerWeb = src._userSetPlaceBoxGutterFillerWeb;
            _hasLedgerConnected = src._hasLedgerConnected;
        }

        /// <summary>
        /// Builds the settings from model data, converting each distance with DistanceFromSuite.
        /// </summary>
        public VerticalEndDetailProperties(IRoofVerticalEndData detailData) : base(detailData)
        {
			this._boxGutterWidth = 0.25f;
			this._boxGutterDepth = 0.15f;
			this._parapetHeight = 0.5f;
			this._runDiagonalWebThrough = true;

            // Enum values are cast directly, so the model's enums must share underlying values
            // with the local ones.
            endDetailType = (VerticalEndDetailTypes)detailData.EndDetailType;
            offsetDistance = UnitsFactory.Instance.DistanceFromSuite(detailData.EndOffsetDistance);
            offsetFrom = (OffsetFromDetailTypes)detailData.OffsetMeasuredFrom;
            // The ledger offset pair is seeded from the same model distance and reference as the
            // plain offset, so both pairs start out identical.
            _offsetFromLedgerDistance = UnitsFactory.Instance.DistanceFromSuite(detailData.EndOffsetDistance);
            _offsetFromLedgerMeasuredFrom = (OffsetFromDetailTypes)detailData.OffsetMeasuredFrom;
            this.userSetOffsetDistance = false;
            this.endVerticalBCAdjustment = UnitsFactory.Instance.DistanceFromSuite(detailData.EndVerticalBCAdjustment);
            this.endVerticalTCAdjustment = UnitsFactory.Instance.DistanceFromSuite(detailData.EndVerticalTCAdjustment);
            _boxGutterDepth = UnitsFactory.Instance.DistanceFromSuite(detailData.BoxGutterDepth);
            _boxGutterWidth = UnitsFactory.Instance.DistanceFromSuite(detailData.BoxGutterWidth);
            _parapetHeight = UnitsFactory.Instance.DistanceFromSuite(detailData.ParapetHeight);
            _userSetBoxGutterWidth = false;
            _userSetBoxGutterDepth = false;
            _userSetParapetHeight = false;
            // User-set flags are all cleared. Diagonal web run-through and filler web placement
            // are fixed at true and false whatever the model data says.
            _runDiagonalWebThrough = true;
            _userSetRunDiagonalWebThrough = false;
            _placeBoxGutterFillerWeb = false;
            _userSetPlaceBoxGutterFillerWeb = false;

            _hasLedgerConnected = false;
        }

        /// <summary>
        /// Only the type, both offset pairs and the chord adjustments come from the settings. Box
        /// gutter, parapet and web fields keep their initializer values, and all user-set flags
        /// stay false.
        /// </summary>
        public VerticalEndDetailProperties(TrussTypeVerticalEndDetailSettings settings)
            : base(settings)
        {
            endDetailType = settings.EndDetailType;
            offsetDistance = settings.OffsetDistance;
            offsetFrom = settings.OffsetFrom;
            _offsetFromLedgerDistance = settings.OffsetFromLedgerDistance;
            _offsetFromLedgerMeasuredFrom = settings.OffsetFromLedgerMeasuredFrom;

            _hasLedgerConnected = false;
            this.userSetOffsetDistance = false;
            this.endVerticalBCAdjustment = settings.EndVerticalBCAdjustment;
            this.endVerticalTCAdjustment = settings.EndVerticalTCAdjustment;
        }
        #endregion Constructors

        #region Properties

        private VerticalEndDetailTypes endDetailType;
        public VerticalEndDetailTypes EndDetailType
        {
            get { return endDetailType; }
            set
            {
                endDetailType = value;
            }
        }

        public override bool IsCustomDetail
        {
            get { return EndDetailType == VerticalEndDetailTypes.Custom; }
        }

        private float offsetDistance;
        public float OffsetDistance
        {
            get { return offsetDistance; }
            set
            {
                offsetDistance = value;
            }
        }

        private OffsetFromDetailTypes offsetFrom;
        public OffsetFromDetailTypes OffsetFrom
        {
            get { return offsetFrom; }
            set
            {
                offsetFrom = value;
            }
        }

        /// <summary>
        /// Offset used in place of offsetDistance when a ledger is connected; see SameProperties.
        /// </summary>
        private float _offsetFromLedgerDistance;
        public float OffsetFromLedgerDistance
        {
            get { return _offsetFromLedgerDistance; }
            set
            {
                _offsetFromLedgerDistance = value;
            }
        }

        private OffsetFromDetailTypes _offsetFromLedgerMeasuredFrom;
        public OffsetFromDetailTypes OffsetFromLedgerMeasuredFrom
        {
            get { return _offsetFromLedgerMeasuredFrom; }
            set
            {
                _offsetFromLedgerMeasuredFrom = value;
            }
        }

        /// <summary>
        /// Selects which offset pair SameProperties compares. Every constructor except the copy
        /// constructor starts it at false.
        /// </summary>
        private bool _hasLedgerConnected;
        public bool HasLedgerConnected
        {
            get { return _hasLedgerConnected; }
            set
            {
                _hasLedgerConnected = value;
            }
        }
        
        private float endVerticalBCAdjustment;
        public float EndVerticalBCAdjustment
        {
            get { return endVerticalBCAdjustment; }
            set
            {
                endVerticalBCAdjustment = value;
            }
        }

        private float endVerticalTCAdjustment;
        public float EndVerticalTCAdjustment
        {
            get { return endVerticalTCAdjustment; }
            set
            {
                endVerticalTCAdjustment = value;
            }
        }

        public override bool IsLegDown
        {
            get { return EndDetailType == VerticalEndDetailTypes.LegDown; }
        }

        public override bool AllowsAutoLegDown
        {
            get { return true; }
        }

        /// <summary>
        /// Always succeeds and replaces whatever end detail type was set before.
        /// </summary>
        public override bool SetLegDown()
        {
            EndDetailType = VerticalEndDetailTypes.LegDown;
            return true;
        }

        /// <summary>
        /// Takes part in SameProperties: instances whose flags differ never compare equal.
        /// </summary>
        private bool userSetOffsetDistance;
        public bool UserSetOffsetDistance
        {
            get { return userSetOffsetDistance; }
            set { userSetOffsetDistance = value; }
        }

        public override LormeNix.ModeledTruss.CustomDetailCondition DetailConditionType
        {
            get { return LormeNix.ModeledTruss.CustomDetailCondition.Vertical; }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so constructors that do not assign
        /// these fields keep 0.25, 0.15, 0.5, true and false.
        /// </summary>
        private float _boxGutterWidth = 0.25f;
        public float BoxGutterWidth
        {
            get { return _boxGutterWidth; }
            set { _boxGutterWidth = value; }
        }
        private bool _userSetBoxGutterWidth = false;
        public bool UserSetBoxGutterWidth
        {
            get { return _userSetBoxGutterWidth; }
            set { _userSetBoxGutterWidth = value; }
        }

        private float _boxGutterDepth = 0.15f;
        public float BoxGutterDepth
        {
            get { return _boxGutterDepth; }
            set { _boxGutterDepth = value; }
        }
        private bool _userSetBoxGutterDepth = false;
        public bool UserSetBoxGutterDepth
        {
            get { return _userSetBoxGutterDepth; }
            set { _userSetBoxGutterDepth = value; }
        }

        private float _parapetHeight = 0.5f;
        public float ParapetHeight
        {
            get { return _parapetHeight; }
            set { _parapetHeight = value; }
        }
        private bool _userSetParapetHeight = false;
        public bool UserSetParapetHeight
        {
            get { return _userSetParapetHeight; }
            set { _userSetParapetHeight = value; }
        }

        private bool _runDiagonalWebThrough = true;
        public bool RunDiagonalWebThrough
        {
            get { return _runDiagonalWebThrough; }
            set { _runDiagonalWebThrough = value; }
        }
        private bool _userSetRunDiagonalWebThrough = false;
        public bool UserSetRunDiagonalWebThrough
        {
            get { return _userSetRunDiagonalWebThrough; }
            set { _userSetRunDiagonalWebThrough = value; }
        }

        private bool _placeBoxGutterFillerWeb = false;
        public bool PlaceBoxGutterFillerWeb
        {
            get { return _placeBoxGutterFillerWeb; }
            set { _placeBoxGutterFillerWeb = value; }
        }
        private bool _userSetPlaceBoxGutterFillerWeb = false;
        public bool UserSetPlaceBoxGutterFillerWeb
        {
            get { return _userSetPlaceBoxGutterFillerWeb; }
            set { _userSetPlaceBoxGutterFillerWeb = value; }
        }
        #endregion Properties

        #region Base Overrides

        public override IRoofTrussDetailProperty Copy()
        {
            return new VerticalEndDetailProperties(this);
        }

        #endregion Base Overrides

        #region Serialization

        // Deserializing constructor
        private VerticalEndDetailProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // If the stream has no offsetFrom entry, the reference becomes BevelEnd, not the
            // BevelStart used by the default constructor.
            if (!info.Contains("offsetFrom"))
            {
                offsetFrom = OffsetFromDetailTypes.BevelEnd;
            }
            // If no ledger distance was stored, the ledger pair copies the plain offset pair. This
            // step must come after the offsetFrom fallback, so that with both entries absent the
            // ledger reference also becomes BevelEnd.
            if (!info.Contains("_offsetFromLedgerDistance"))
            {
                _offsetFromLedgerMeasuredFrom = offsetFrom;
                _offsetFromLedgerDistance = offsetDistance;					
            }
            // A restored end detail type that the current configuration marks as not browsable is
            // reset to None.
            if (!EnumDataExtractor.IsBrowsableByConfigAttribute(this.EndDetailType))
            {
                this.EndDetailType = VerticalEndDetailTypes.None;
            }
        }

        // serializing method inherited from ISerializable
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion

        #region Equals

        #region SameProperties

        /// <summary>
        /// Decides equivalence step by step and returns false at the first mismatch. The order is:
        /// type, base properties and detail type first; then the relevant offset pair; then the top
        /// chord adjustment; then the user-set offset flag; then, for offset-based types, the
        /// bottom chord adjustment and any option this instance marks as user-set.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailProperties other)
        {
            // A null argument or one of another properties type fails this cast and compares
            // unequal.
            VerticalEndDetailProperties oOther = other as VerticalEndDetailProperties;

            if (oOther == null)
            {
                return false;
            }

            if(!base.SameProperties(oOther))
            {
                return false;
            }

            if (this.endDetailType != oOther.EndDetailType)
            {
                return false;
            }

            // Offsets matter only for OffsetEndVertical and None; other types skip straight to the
            // adjustment checks.
            if (this.UsesOffsetDist)
            {
                // If neither side has a ledger, the plain reference and distance are compared, the
                // distance within the distance tolerance.
                if (this._hasLedgerConnected == oOther._hasLedgerConnected &&
                    this._hasLedgerConnected == false)
                {
                    if(this.offsetFrom != oOther.OffsetFrom ||
                        !Units.EqualWithinTolerance(this.offsetDistance, oOther.OffsetDistance, Units.Type.Distance))
                    {
                        return false;
                    }
                }
                else if(_hasLedgerConnected)
                {
                    // When this instance has a ledger, the ledger pair is compared and the other
                    // side's ledger flag is not checked.
                    if (this._offsetFromLedgerMeasuredFrom != oOther._offsetFromLedgerMeasuredFrom
						|| !Units.EqualWithinTolerance(this._offsetFromLedgerDistance, oOther._offsetFromLedgerDistance, Units.Type.Distance))
                    {
                        return false;
                    }
                }
                else
                {
                    // Reached only when this instance has no ledger but the other does. For
                    // example, false against true fails both earlier branches and ends here.
                    return false;
                }
            }
            // The top chord adjustment is compared for every detail type, not just offset-based
            // ones.
            if (!Units.EqualWithinTolerance(this.endVerticalTCAdjustment, oOther.EndVerticalTCAdjustment, Units.Type.Distance))
            {
                return false;
            }
            if (this.userSetOffsetDistance == oOther.UserSetOffsetDistance)
            {
                if (this.UsesOffsetDist)
                {
                    // The bottom chord adjustment is compared only for offset-based types.
                    if (!Units.EqualWithinTolerance(this.endVerticalBCAdjustment, oOther.EndVerticalBCAdjustment, Units.Type.Distance))
                    {
                        return false;
                    }
                    // Each option below is compared only when this instance's own user-set flag is
                    // true, and then by exact float or bool equality. For example, with
                    // UserSetBoxGutterWidth false, widths of 0.25 and 0.3 still match.
                    if (this.UserSetBoxGutterWidth
                        && this._boxGutterWidth != oOther._boxGutterWidth)
                    {
                        return false;
                    }
                    if (this.UserSetBoxGutterDepth
                        && this._boxGutterDepth != oOther._boxGutterDepth)
                    {
                        return false;
                    }
                    if (this.UserSetParapetHeight
                        && this._parapetHeight != oOther._parapetHeight)
                    {
                        return false;
                    }
                    if (this.UserSetRunDiagonalWebThrough
                        && this._runDiagonalWebThrough != oOther._runDiagonalWebThrough)
                    {
                        return false;
                    }
                    if (this.UserSetPlaceBoxGutterFillerWeb
                        && this._placeBoxGutterFillerWeb != oOther._placeBoxGutterFillerWeb)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Differing UserSetOffsetDistance flags always make the instances unequal.
                return false;
            }
            return true;
        }
        #endregion SameProperties

        #endregion Equals

        #region Properties

        /// <summary>
        /// True for OffsetEndVertical and None. SameProperties uses it to decide whether offsets,
        /// the bottom chord adjustment and the user-set options are compared.
        /// </summary>
        public bool UsesOffsetDist
        {
            get { return endDetailType == VerticalEndDetailTypes.OffsetEndVertical || 
                         endDetailType == VerticalEndDetailTypes.None; }
        }

        #endregion Properties
    }
    #endregion VerticalEndDetailProperties
    #endregion Truss classes
}
