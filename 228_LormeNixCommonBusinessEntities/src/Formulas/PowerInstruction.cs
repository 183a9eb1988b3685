/*
 * Raises one numeric subformula to the power of another. Both operands are computed with the same
 * calculators and their errors are carried into the result. An out-of-range power is reported as a
 * formula error with value 0 instead of an exception.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.Resources;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// PowerInstruction represents an exponent operation between two instructions.
    /// </summary>
    [PersistentlySerializable]
    [Serializable]
    public class PowerInstruction : Instruction<NumberResult>
    {
        private Instruction<NumberResult> _v1;
        private Instruction<NumberResult> _v2;

        public static String EditorText
        {
            get { return " ^ "; }
        }

        #region Constructors

        /// <summary>
        /// Arguments are stored without null checks; Compute, Clone and FormulaString all
        /// dereference them.
        /// </summary>
        public PowerInstruction(Instruction<NumberResult> argument1, Instruction<NumberResult> argument2)
        {
            _v1 = argument1;
            _v2 = argument2;
        }

        private PowerInstruction(PowerInstruction source)
            : base(source)
        {
            // Clones each operand subtree, so the copy shares no instructions with the source.
            _v1 = (Instruction<NumberResult>) source._v1.Clone();
            _v2 = (Instruction<NumberResult>) source._v2.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new PowerInstruction(this);
        }
        
        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            NumberResult first = _v1.Compute(calculators);
            NumberResult second = _v2.Compute(calculators);
            // Operand errors come first, left before right; the base Result constructor turns this
            // sequence into an array.
            IEnumerable<FormulaError> formulaErrors = first.Errors.Concat(second.Errors);
            decimal result = default(decimal);
            try
            {
                // The power is taken in double and cast back to decimal. The cast throws
                // OverflowException when the double is beyond decimal range or not a number. For
                // example, 10 ^ 30 gives 1e30, above decimal's maximum of about 7.9e28, and (-8) ^
                // 0.5 gives NaN; both end with result 0 and an overflow error.
                result = (decimal)System.Math.Pow((double)first.Value, (double)second.Value);
            }
            catch (OverflowException)
            {
                string errorMessage = Resource.FormulaInstructionError_NumericalOverflow;
                formulaErrors = formulaErrors.Append(new FormulaError(this, errorMessage));
            }
            return new NumberResult(result, formulaErrors);
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _v1, _v2 };
        }

        #endregion Methods

        #region Properties

        public override String FormulaString
        {
            get
            {
                // Always parenthesized, so 2 ^ (1 + 1) renders as "(2 ^ (1 + 1))".
                return "(" + _v1.FormulaString + " ^ " + _v2.FormulaString + ")";
            }
        }

        #endregion Properties
    }
}
