/*
 * Holds optional numeric and enum settings of a truss type, each nullable so it can be left unset.
 * Setters accept null and check only a present value, throwing ArgumentOutOfRangeException and
 * keeping the old value when the check fails. The boolean properties and TailBearingLocations are
 * stored without checks. The constructor can fill starting values by writing the fields directly,
 * so those values do not pass through the setter checks.
 */
namespace LormeNix.EntityTypes
{
    internal class TrussTypeExtraData : ITrussTypeExtraData
    {
        private float? _designSpacing;
        /// <summary>
        /// Either null or an array of exactly four floats; the array reference is stored, so later
        /// writes into the caller's array are not checked.
        /// </summary>
        private float[] _dynamicJackSpanRange;
        private float? _span;
        private int? _entitySetNumber;
        private EntitySetType? _entitySetType;
        private bool? _slopeNotEqualToRoofSlope;
        private float? _supportedGablePercentage;
        private GableType? _gableType;
        private bool? _girderProperty;
        private bool? _containsRoom;
        private bool? _containsVerticalWebs;
        private TailBearingLocations? _tailBearingLocations;
        private bool? _containsStrappedGableStuds;

        public float? DesignSpacing
        {
            get => this._designSpacing;
            set
            {
                // Only negatives below about -1e-5 throw, so 0 and -0.000001 are accepted while
                // -0.5 throws.
                if (value.HasValue && (double)value.Value < -9.9999997473787516E-06)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Design Spacing must be greater than or equal to zero.");
                this._designSpacing = value;
            }
        }

        public float[] DynamicJackSpanRange
        {
            get => this._dynamicJackSpanRange;
            set
            {
                // For this one-dimensional array, GetLength(0) is its length, so a three- or
                // five-element array throws and null is accepted.
                if (value != null && value.GetLength(0) != 4)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.GetLength(0), "The Dynamic Jack Span Range expects exactly 4 values.");
                this._dynamicJackSpanRange = value;
            }
        }

        public float? Span
        {
            get => this._span;
            set
            {
                // The span must exceed about 1e-5, so 0 and 0.00001 throw and 0.0001 is stored.
                if (value.HasValue && (double)value.Value <= 9.9999997473787516E-06)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Span must be greater than zero.");
                this._span = value;
            }
        }

        public int? EntitySetNumber
        {
            get => this._entitySetNumber;
            set
            {
                // Zero is allowed; -1 throws.
                if (value.HasValue && value.Value < 0)
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Entity Set Number must be greater than or equal to zero.");
                this._entitySetNumber = value;
            }
        }

        public EntitySetType? EntitySetType
        {
            get => this._entitySetType;
            set
            {
                // Enum.IsDefined runs only when a value is present, so null always passes and an
                // undefined number such as (EntitySetType)99 throws.
                if (value.HasValue && !System.Enum.IsDefined(typeof(EntitySetType), value.Value))
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Entity Set Type is not valid.");
                this._entitySetType = value;
            }
        }

        public bool? SlopeNotEqualToRoofSlope
        {
            get => this._slopeNotEqualToRoofSlope;
            set => this._slopeNotEqualToRoofSlope = value;
        }

        public float? SupportedGablePercentage
        {
            get => this._supportedGablePercentage;
            set
            {
                // The range runs from just above -1e-5 to 100 plus about 0.0000076, so 0 and 100
                // pass while 100.5 or -1 throw.
                if (value.HasValue && ((double)value.Value <= -9.9999997473787516E-06 || (double)value.Value > 100.00000762939453))
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Supported Gable Percentage must be between 0 and 100 (inclusive).");
                this._supportedGablePercentage = value;
            }
        }

        public GableType? GableType
        {
            get => this._gableType;
            set
            {
                // As with EntitySetType, only a present value must be a named GableType member.
                if (value.HasValue && !System.Enum.IsDefined(typeof(GableType), value.Value))
                    throw new System.ArgumentOutOfRangeException(nameof(value), value.Value, "Gable Type is not valid.");
                this._gableType = value;
            }
        }

        public bool? GirderProperty
        {
            get => this._girderProperty;
            set => this._girderProperty = value;
        }

        public bool? ContainsRoom
        {
            get => this._containsRoom;
            set => this._containsRoom = value;
        }

        public bool? ContainsVerticalWebs
        {
            get => this._containsVerticalWebs;
            set => this._containsVerticalWebs = value;
        }

        public bool? ContainsStrappedGableStuds
        {
            get => this._containsStrappedGableStuds;
            set => this._containsStrappedGableStuds = value;
        }

        public TailBearingLocations? TailBearingLocations
        {
            get => this._tailBearingLocations;
            set => this._tailBearingLocations = value;
        }

        public TrussTypeExtraData(bool initializeNullableFields)
        {
            // With false, returns early and every field stays null.
            if (!initializeNullableFields)
                return;
            // These are field writes, not property writes, so the setter checks are not applied to
            // these starting values.
            this._designSpacing = new float?(0.0f);
            this._span = new float?(0.0f);
            this._entitySetNumber = new int?(0);
            // The enum defaults use the None member of each enum type.
            this._entitySetType = new EntitySetType?(LormeNix.EntityTypes.EntitySetType.None);
            this._slopeNotEqualToRoofSlope = new bool?(false);
            this._supportedGablePercentage = new float?(0.0f);
            this._gableType = new GableType?(LormeNix.EntityTypes.GableType.None);
            this._girderProperty = new bool?(false);
            this._containsRoom = new bool?(false);
            this._containsVerticalWebs = new bool?(false);
            this._containsStrappedGableStuds = new bool?(false);
            this._tailBearingLocations = new TailBearingLocations?(LormeNix.EntityTypes.TailBearingLocations.None);
        }
    }
}
