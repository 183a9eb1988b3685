/*
 * Multiplies two numeric subformulas. Both operands are computed with the same calculators and
 * their errors are passed on. A product outside decimal range becomes result 0 plus an overflow
 * error rather than an exception.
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
    /// ProductInstruction represents a mathematical product between two instructions.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class ProductInstruction : Instruction<NumberResult>
    {
        private Instruction<NumberResult> _v1;
        private Instruction<NumberResult> _v2;

        #region Constructors

        /// <summary>
        /// No null checks here; Compute, Clone and FormulaString dereference both arguments.
        /// </summary>
        public ProductInstruction(Instruction<NumberResult> argument1, Instruction<NumberResult> argument2)
        {
            _v1 = argument1;
            _v2 = argument2;
        }

        private ProductInstruction(ProductInstruction source)
            : base(source)
        {
            // Deep copy: each operand subtree is cloned, not shared.
            _v1 = (Instruction<NumberResult>)source._v1.Clone();
            _v2 = (Instruction<NumberResult>)source._v2.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new ProductInstruction(this);
        }
        
        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            NumberResult first = _v1.Compute(calculators);
            NumberResult second = _v2.Compute(calculators);
            // The left operand's errors precede the right's. Computation goes on even when an
            // operand already failed, so a failed operand still contributes its value, which is 0
            // after an overflow.
            IEnumerable<FormulaError> formulaErrors = first.Errors.Concat(second.Errors);
            decimal result = default(decimal);
            try
            {
                // Decimal multiplication throws OverflowException past about 7.9e28, for example
                // 1e20 * 1e20; the result then stays 0.
                result = first.Value * second.Value;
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
            get { return " * "; }
        }

        public override String FormulaString
        {
            get
            {
                // Fully parenthesized, so a sum times three renders as "((1 + 2) * 3)".
                return "(" + _v1.FormulaString + " * " + _v2.FormulaString + ")";
            }
        }

        #endregion Properties
    }
}
