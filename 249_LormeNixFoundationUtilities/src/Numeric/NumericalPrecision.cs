/*
 * Describes a number of decimal places plus a midpoint rounding mode, and rounds Single, Double
 * and Decimal values to it. The constructor caps the place count at 28, and Double and Single
 * rounding cap it further at 15, matching the limits Math.Round accepts for those types. Both
 * fields are readonly, and two instances are equal when both settings match.
 */
using LormeNix.Foundation.Utilities.Serialization;
using System;

namespace LormeNix.Foundation.Utilities.Numeric
{
    [Serializable]
    [PersistentlySerializable]
    [MigratedFrom("LormeNix.Infrastructure.Utilities", "LormeNix.Infrastructure.Utilities.NumericalPrecision", "8.3.0")]
    public sealed class NumericalPrecision : IEquatable<NumericalPrecision>, ICloneable
    {
        /// <summary>
        /// The constructor clamps Int32.MaxValue to 28, so this instance holds 28 places with
        /// AwayFromZero rounding.
        /// </summary>
        private static readonly NumericalPrecision maxPrecision = new NumericalPrecision(Int32.MaxValue);
        private const Int32 _maxDecimalCountForDouble = 15;
        private const Int32 _maxDecimalCountForDecimal = 28;

        private readonly Int32 numberOfDecimals;
        private readonly MidpointRounding midpointRoundingMode;

        public static NumericalPrecision MaxPrecision
        {
            get { return maxPrecision; }
        }

        #region Constructors

        public NumericalPrecision(Int32 numberOfDecimals)
            : this(numberOfDecimals, MidpointRounding.AwayFromZero)
        {
        }

        /// <summary>
        /// Negative counts throw, and larger counts are clamped, so 40 is stored as 28.
        /// </summary>
        public NumericalPrecision(Int32 numberOfDecimals, MidpointRounding midpointRoundingMode)
        {
            if (numberOfDecimals < 0)
            {
                throw new ArgumentOutOfRangeException("numberOfDecimals", numberOfDecimals, "Number of decimals must be non-negative.");
            }

            //  NOTE: The decimal type has a upper limit of 28 decimal places with the decimal point after the first
            //        digit.  So, enforce a upper limit of 28 on the number of precision digits to be smart about
            //        passing values down to underlying mathematical operations.
            this.numberOfDecimals = Math.Min(numberOfDecimals, _maxDecimalCountForDecimal);
            this.midpointRoundingMode = midpointRoundingMode;
        }

        #endregion

        #region Object Member Overrides

        public override Boolean Equals(Object obj)
        {
            return (this as IEquatable<NumericalPrecision>).Equals(obj as NumericalPrecision);
        }

        public override Int32 GetHashCode()
        {
            // For example, 2 places with AwayFromZero hashes to 2, and 2 places with ToEven hashes
            // to -2.
            Int32 hash = NumberOfDecimals;
            if (MidpointRoundingMode == MidpointRounding.ToEven)
            {
                //  guarantee achieving a unique hash value when different rounding modes are
                //  used, even if the number of decimal places are the same
                hash = hash * -1;
            }
            return hash;
        }

        public override String ToString()
        {
            if (NumberOfDecimals == 0)
            {
                return "0";
            }
            if (NumberOfDecimals < 10)
            {
                // For 3 places, "0." is padded to five characters, giving "0.000"; from 10 places
                // on, the text switches to a form such as "12 Decimal Places".
                return "0.".PadRight(2 + NumberOfDecimals, '0');
            }
            return String.Format("{0} Decimal Places", NumberOfDecimals);
        }

        #endregion

        #region IEquatable Implementation Members

        Boolean IEquatable<NumericalPrecision>.Equals(NumericalPrecision other)
        {
            // Reference comparison, because the class defines no == operator.
            if (this == other)
            {
                return true;
            }
            if (other == null)
            {
                return false;
            }
            if (!NumberOfDecimals.Equals(other.NumberOfDecimals))
            {
                return false;
            }
            if (!MidpointRoundingMode.Equals(other.MidpointRoundingMode))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region ICloneable Implementation Members

        Object ICloneable.Clone()
        {
            // The fields are readonly, so the same instance serves as its own clone.
            return this;
        }

        #endregion

        #region Properties

        public Int32 NumberOfDecimals
        {
            get { return numberOfDecimals; }
        }

        public MidpointRounding MidpointRoundingMode
        {
            get { return midpointRoundingMode; }
        }

        #endregion

        #region Methods

        public Single Round(Single number)
        {
            // The float is widened to double, rounded, and narrowed back, so 2.5f at 0 places with
            // AwayFromZero gives 3.
            return (Single)Round((Double)number);
        }

        public Double Round(Double number)
        {
            // At 0 places, 2.5 rounds to 2 under ToEven and to 3 under AwayFromZero.
            return Math.Round(number, Math.Min(NumberOfDecimals, _maxDecimalCountForDouble), MidpointRoundingMode);
        }

        public Decimal Round(Decimal number)
        {
            // The stored count never exceeds 28, so it reaches Math.Round unchanged here.
            return Math.Round(number, Math.Min(NumberOfDecimals, _maxDecimalCountForDecimal), MidpointRoundingMode);
        }

        #endregion
    }
}
