using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// This instruction rounds a number up or down to a multiple of a precision.  It returns a number.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class RoundWithPrecisionInstruction : Instruction<NumberResult>
    {
        #region Fields

        private Instruction<NumberResult> _number;
        private Instruction<NumberResult> _precision;
        private bool _isRoundUp;

        #endregion Fields

        /// <summary>
        /// Gets the string that is to represent RoundUp in the edit box.
        /// </summary>
        public static string EditorTextRoundUp
        {
            get { return "RoundUp(, )"; }
        }

        /// <summary>
        /// Gets the string that is to represent RoundDown in the edit box.
        /// </summary>
        public static string EditorTextRoundDown
        {
            get { return "RoundDown(, )"; }
        }

        #region Class Construction and Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundWithPrecisionInstruction"/> class.
        /// </summary>
        /// <param name="number">The number to be rounded.</param>
        /// <param name="precision">The whole number whose multiple the result is rounded to.</param>
        /// <param name="isRoundUp">True if rounding up.</param>
        public RoundWithPrecisionInstruction(Instruction<NumberResult> number, Instruction<NumberResult> precision, bool isRoundUp)
        {
            if (number == null)
                throw new ArgumentNullException("number");
            if (precision == null)
                throw new ArgumentNullException("precision");

            _number = number;
            _precision = precision;
            _isRoundUp = isRoundUp;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoundWithPrecisionInstruction"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        private RoundWithPrecisionInstruction(RoundWithPrecisionInstruction source)
            : base(source)
        {
            // Simply clone each child argument (since they are immutable).
            _number = (Instruction<NumberResult>)source._number.Clone();
            // Deep copy of the argument trees so that the clone shares no child instructions with
            // the source.
            _precision = (Instruction<NumberResult>)source._precision.Clone();

            _isRoundUp = source._isRoundUp;
        }

        #endregion

        /// <inheritdoc/>
        public override object Clone()
        {
            return new RoundWithPrecisionInstruction(this);
        }

        /// <inheritdoc/>
        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            // Both operands are always computed, even if the first one has errors, so all errors
            // are collected.
            NumberResult numberResult = _number.Compute(calculators);
            NumberResult precisionResult = _precision.Compute(calculators);
            IEnumerable<FormulaError> errors = numberResult.Errors.Concat(precisionResult.Errors);

            decimal numberValue = 0.0m;
            // Default of 1 keeps the division below free of divide-by-zero if the precision step
            // were ever skipped.
            int precisionValue = 1;
            if (!errors.Any())
            {
                numberValue = numberResult.Value;
                // ToInt is applied before the whole-number check, so the comparison catches values
                // such as 2.5 whose converted form differs from the original.
                precisionValue = precisionResult.Value.ToInt();

                // The precision must be a positive whole number; a value such as 2.5 is not allowed.
                if (precisionValue <= 0 || Math.Abs(precisionResult.Value - precisionValue) > 0.0M)
                {
                    errors = errors.Append(new FormulaError(this, string.Format(Resource.FormulaInstructionError_RoundingPrecision, precisionResult.Value, _isRoundUp ? Resource.FormulaInstruction_RoundUpDisplayName : Resource.FormulaInstruction_RoundDownDisplayName)));
                }
            }

            decimal resultValue = 0.0m;
            if (!errors.Any())
            {
                try
                {
                    // Example: 17 rounded up to precision 5 gives ceiling(3.4)*5 = 20, and rounded
                    // down gives 15; -17 rounded down gives -20.
                    decimal referenceValue = numberValue / precisionValue;
                    resultValue = (_isRoundUp ? Math.Ceiling(referenceValue) : Math.Floor(referenceValue)) * precisionValue;
                }
                catch (OverflowException)
                {
                    // Decimal overflow is reported as a formula error with a result of 0 instead
                    // of being thrown.
                    string error = Resource.FormulaInstructionError_NumericalOverflow;
                    errors = errors.Append(new FormulaError(this, error));
                }
            }

            // Whenever errors exist the value is 0, not a partial result.
            return new NumberResult(resultValue, errors);
        }

        /// <inheritdoc/>
        public override Instruction[] GetArguments()
        {
            return new[] { _number, _precision };
        }

        /// <inheritdoc/>
        public override string FormulaString
        {
            get
            {
                // Must stay in step with the function names the parser accepts, since
                // FormulaString is written back into formulas.
                var builder = new StringBuilder(_isRoundUp ? "RoundUp" : "RoundDown");
                builder.Append("({0}, {1})");

                return string.Format(builder.ToString(), _number.FormulaString, _precision.FormulaString);
            }
        }
    }
}
