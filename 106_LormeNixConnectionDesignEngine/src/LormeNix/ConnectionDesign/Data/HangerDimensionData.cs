/*
 * Holds one hanger's geometry: overall width, height and depth, the two flange widths, the top
 * flange depth, an origin offset, each flange's type and a position mode. The values are either
 * left at their field defaults, copied member by member from a HangerDimension object, or taken
 * directly from constructor arguments. After construction every value can be changed through its
 * property. No step checks or converts any value, so callers must supply sizes that are already
 * consistent with one another.
 */
namespace LormeNix.ConnectionDesign.Data
{
    using XmlDatabase = ConnectionDesign.XmlDatabase;
    using Objects = ConnectionDesign.Objects;

    /// <summary>
    /// Class containing hanger dimensions
    /// </summary>
    public class HangerDimensionData
    {
        #region Private Fields

        /// <summary>
        /// Every size starts at zero, and these defaults are what an empty instance or one built
        /// from a null HangerDimension reports.
        /// </summary>
        private float _overallWidth = 0;
        private float _overallHeight = 0;
        private float _overallDepth = 0;
        private float _leftFlangeWidth = 0;
        private float _rightFlangeWidth = 0;
        private float _topFlangeDepth = 0;
        private float _originOffset = 0;
        /// <summary>
        /// The Objects:: qualifier resolves through the namespace alias declared above, so these
        /// enums come from ConnectionDesign.Objects. Both flanges default to SingleAngle.
        /// </summary>
        private Objects::FlangeType _leftFlangeType = Objects::FlangeType.SingleAngle;
        private Objects::FlangeType _rightFlangeType = Objects::FlangeType.SingleAngle;
        /// <summary>
        /// The default position mode is BeamTopAligned, so an instance with no source data still
        /// carries a valid mode rather than the enum's zero value.
        /// </summary>
        private Objects::PositionMode _positionMode = Objects::PositionMode.BeamTopAligned;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor an empty hanger dimension data
        /// </summary>
        public HangerDimensionData()
        {
        }

        /// <summary>
        /// Constructor from hanger dimension xml object
        /// </summary>
        public HangerDimensionData(HangerDimension hangerDimension)
            : this()
        {
            // A null argument does not throw; the object keeps the defaults set by the field
            // initialisers, exactly as the parameterless constructor would.
            if (hangerDimension != null)
            {
                // Each member is copied one to one with no unit conversion or range check; for
                // example, an OverallWidth of 3.5 on the source gives an OverallWidth of 3.5 here.
                _overallWidth = hangerDimension.OverallWidth;
                _overallHeight = hangerDimension.OverallHeight;
                _overallDepth = hangerDimension.OverallDepth;
                _leftFlangeWidth = hangerDimension.LeftFlangeWidth;
                _rightFlangeWidth = hangerDimension.RightFlangeWidth;
                _topFlangeDepth = hangerDimension.TopFlangeDepth;
                _originOffset = hangerDimension.OriginOffset;
                _leftFlangeType = hangerDimension.LeftFlangeType;
                _rightFlangeType = hangerDimension.RightFlangeType;
                _positionMode = hangerDimension.PositionMode;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HangerDimensionData(float overallWidth, float overallHeight, float overallDepth,
                                   float leftFlangeWidth, float rightFlangeWidth, float topFlangeDepth,
                                   float originOffset, Objects::FlangeType leftFlangeType,
                                   Objects::FlangeType rightFlangeType, Objects::PositionMode positionMode)
            : this()
        {
            // Arguments are stored as given, so zero or negative sizes are accepted without
            // complaint.
            _overallWidth = overallWidth;
            _overallHeight = overallHeight;
            _overallDepth = overallDepth;
            _leftFlangeWidth = leftFlangeWidth;
            _rightFlangeWidth = rightFlangeWidth;
            _topFlangeDepth = topFlangeDepth;
            _originOffset = originOffset;
            _leftFlangeType = leftFlangeType;
            _rightFlangeType = rightFlangeType;
            _positionMode = positionMode;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Hanger overall width
        /// </summary>
        public float OverallWidth
        {
            // This getter and setter, like all the others in the class, only read or write the
            // backing field, with no validation and no change notification.
            get
            {
                return this._overallWidth;
            }
            set
            {
                _overallWidth = value;
            }
        }

        /// <summary>
        /// Hanger overall height
        /// </summary>
        public float OverallHeight
        {
            get
            {
                return this._overallHeight;
            }
            set
            {
                _overallHeight = value;
            }
        }

        /// <summary>
        /// Hanger overall depth
        /// </summary>
        public float OverallDepth
        {
            get
            {
                return this._overallDepth;
            }
            set
            {
                _overallDepth = value;
            }
        }

        /// <summary>
        /// Hanger left flange width
        /// </summary>
        public float LeftFlangeWidth
        {
            get
            {
                return this._leftFlangeWidth;
            }
            set
            {
                _leftFlangeWidth = value;
            }
        }

        /// <summary>
        /// Hanger right flange width
        /// </summary>
        public float RightFlangeWidth
        {
            get
            {
                return this._rightFlangeWidth;
            }
            set
            {
                _rightFlangeWidth = value;
            }
        }

        /// <summary>
        /// Top flange depth
        /// </summary>
        public float TopFlangeDepth
        {
            get
            {
                return this._topFlangeDepth;
            }
            set
            {
                _topFlangeDepth = value;
            }
        }

        /// <summary>
        /// Hanger origin offset
        /// </summary>
        public float OriginOffset
        {
            get
            {
                return this._originOffset;
            }
            set
            {
                _originOffset = value;
            }
        }

        /// <summary>
        /// Hanger left flange type
        /// </summary>
        public Objects::FlangeType LeftFlangeType
        {
            // Each flange has its own type, so the left and right sides can be set to different
            // values independently.
            get
            {
                return this._leftFlangeType;
            }
            set
            {
                _leftFlangeType = value;
            }
        }

        /// <summary>
        /// Hanger right flange type
        /// </summary>
        public Objects::FlangeType RightFlangeType
        {
            get
            {
                return this._rightFlangeType;
            }
            set
            {
                _rightFlangeType = value;
            }
        }

        /// <summary>
        /// Hanger position type
        /// </summary>
        public Objects::PositionMode PositionMode
        {
            // Only the constructors and this setter change the mode; nothing in the class
            // recomputes any dimension when the mode changes.
            get
            {
                return this._positionMode;
            }
            set
            {
                _positionMode = value;
            }
        }

        #endregion
    }
}
