#region

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Common.Resources;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// RoundInstruction represents a rounding operation.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class RoundInstruction : Instruction<NumberResult>
    {
        private Instruction<NumberResult> _number;
        private Instruction<NumberResult> _digitCount;

        public static String EditorText
        {
            get { return "Round(, )"; }
        }

        #region Constructors

        public RoundInstruction(Instruction<NumberResult> number, Instruction<NumberResult> digitCount)
        {
            // Both arguments are required, unlike the other binary instructions, because Compute
            // dereferences them without checking.
            if (number == null)
            {
                throw new ArgumentNullException("number");
            }
            if (digitCount == null)
            {
                throw new ArgumentNullException("digitCount");
            }
            _number = number;
            _digitCount = digitCount;
        }

        private RoundInstruction(RoundInstruction source)
            : base(source)
        {
            // Deep copy of both the number and the digit-count subtrees.
            _number = (Instruction<NumberResult>)source._number.Clone();
            _digitCount = (Instruction<NumberResult>)source._digitCount.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new RoundInstruction(this);
        }

        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            NumberResult number = _number.Compute(calculators);
            NumberResult digitCount = _digitCount.Compute(calculators);
            IEnumerable<FormulaError> formulaErrors = number.Errors.Concat(digitCount.Errors);
            decimal result = number.Value;
            // The digit count may be fractional or out of range, so it is converted and clamped to
            // -28..28 before use.
            int digits = GetDigitCountAsInt(digitCount.Value);
            decimal result1 = default(decimal);
            try
            {
                if (digits >= 0)
                {
                    // Math.Round on decimal accepts 0..28 digits. Midpoints go away from zero,
                    // e.g. 2.345 with 2 digits gives 2.35, and -2.5 with 0 digits gives -3.
                    result1 = (decimal)System.Math.Round(result, digits, MidpointRounding.AwayFromZero); //Digit count is 0 or positive, rounding toward right of decimal point
                }
                else
                {
                    //Increase the magnitude of our number to allow rounding to the digit count needed, then "unshift"
                    decimal unshift = (decimal)System.Math.Pow(10d, -digits);
                    result1 = (decimal)System.Math.Round(result / unshift, MidpointRounding.AwayFromZero) * unshift;
                }
            }
            catch (OverflowException)
            {
                // On overflow the value becomes 0 rather than the unrounded number, and the error
                // is recorded.
                string errorMessage = Resource.FormulaInstructionError_NumericalOverflow;
                formulaErrors =
                    formulaErrors.Append(new FormulaError(this, errorMessage));
            }
            return new NumberResult(result1, formulaErrors);
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _number, _digitCount };
        }

        /// <summary>
        /// Returns a value of decimal that is confined to a int type, if containing fraction round int away from zero.
        /// </summary>
        /// <param name="digitCount">the return value will be truncated to be stored as an int value</param>
        /// <returns>the value as decimal truncated to be stored as int</returns>
        private int GetDigitCountAsInt(decimal digitCount)
        {
            // Clamped to -28..28, the precision limit of decimal, so larger requests never reach
            // Math.Round.
            return System.Math.Max(System.Math.Min(DecimalConverter.ToInt(digitCount), 28), -28);  //Max range of Digit Count Allowed
        }

        #endregion Methods

        #region Properties

        public override String FormulaString
        {
            get
            {
                return String.Format("Round({0}, {1})", _number.FormulaString, _digitCount.FormulaString);
            }
        }

        #endregion Properties
    }
}
