/*
 * Adds two numeric subformulas. Both operands are computed with the same calculators and their
 * errors are carried over. A sum outside decimal range yields 0 and an overflow error instead of
 * an exception.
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
    /// SumInstruction represents a mathematical sum of two instructions.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class SumInstruction : Instruction<NumberResult>
    {
        private Instruction<NumberResult> _v1;
        private Instruction<NumberResult> _v2;

        #region Constructors

        /// <summary>
        /// No null checks here; Compute, Clone and FormulaString dereference both arguments.
        /// </summary>
        public SumInstruction(Instruction<NumberResult> argument1, Instruction<NumberResult> argument2)
        {
            _v1 = argument1;
            _v2 = argument2;
        }

        private SumInstruction(SumInstruction source)
            : base(source)
        {
            // Deep copy of both operand subtrees.
            _v1 = (Instruction<NumberResult>)source._v1.Clone();
            _v2 = (Instruction<NumberResult>)source._v2.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new SumInstruction(this);
        }

        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            NumberResult first = _v1.Compute(calculators);
            NumberResult second = _v2.Compute(calculators);
            // Operand errors are kept in order, left first. Computation goes on even if an operand
            // already failed.
            IEnumerable<FormulaError> formulaErrors = first.Errors.Concat(second.Errors);
            decimal result = default(decimal);
            try
            {
                // Decimal addition throws OverflowException beyond about ±7.9e28, for example
                // decimal.MaxValue + 1; the result then stays at its default of 0.
                result = first.Value + second.Value;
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

        public static String EditorText
        {
            // Uses the same spaced operator that FormulaString places between the operands.
            get { return " + "; }
        }

        public override String FormulaString
        {
            get
            {
                // Fully parenthesized, so 1 + 2 + 3 built left to right renders as "((1 + 2) +
                // 3)".
                return "(" + _v1.FormulaString + " + " + _v2.FormulaString + ")";
            }
        }

        #endregion Properties
    }
}
