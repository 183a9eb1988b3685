/*
 * Divides one numeric subformula by another. After both operands are computed, a zero divisor or
 * an out-of-range quotient is recorded as a formula error with result 0. Compute therefore returns
 * a result instead of throwing.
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
    /// QuotientInstruction represents a mathematical quotient of two instructions.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class QuotientInstruction : Instruction<NumberResult>
    {
        private Instruction<NumberResult> _v1;
        private Instruction<NumberResult> _v2;

        public static String EditorText
        {
            get { return " / "; }
        }

        #region Constructors

        /// <summary>
        /// Stored without null checks; Compute, Clone and FormulaString dereference both.
        /// </summary>
        public QuotientInstruction(Instruction<NumberResult> dividend, Instruction<NumberResult> divisor)
        {
            _v1 = dividend;
            _v2 = divisor;
        }

        private QuotientInstruction(QuotientInstruction source)
            : base(source)
        {
            // Clones both subtrees, so the copy is independent of the source.
            _v1 = (Instruction<NumberResult>)source._v1.Clone();
            _v2 = (Instruction<NumberResult>)source._v2.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new QuotientInstruction(this);
        }

        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            NumberResult first = _v1.Compute(calculators);
            NumberResult second = _v2.Compute(calculators);
            IEnumerable<FormulaError> formulaErrors = first.Errors.Concat(second.Errors);
            decimal result = default(decimal);
            // Checked before dividing, so decimal's DivideByZeroException is never reached. The
            // check uses the divisor's value even when it carries errors. For example, a divisor
            // of 10 ^ 30 fails as an overflow with value 0, so the quotient adds a
            // division-by-zero error after the overflow error.
            if (second.Value == 0m)
            {
                formulaErrors = formulaErrors.Append(new FormulaError(this, Resource.FormulaInstructionError_DivisionByZero));
            }
            else
            {
                try
                {
                    // Can still overflow with a small divisor: 1e28 / 0.01 is 1e30, past decimal's
                    // maximum.
                    result = first.Value / second.Value;
                }
                catch (OverflowException)
                {
                    string errorMessage = Resource.FormulaInstructionError_NumericalOverflow;
                    formulaErrors = formulaErrors.Append(new FormulaError(this, errorMessage));
                }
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
                // Fully parenthesized, for example "(6 / (1 + 2))".
                return "(" + _v1.FormulaString + " / " + _v2.FormulaString + ")";
            }
        }

        #endregion Properties
    }
}
