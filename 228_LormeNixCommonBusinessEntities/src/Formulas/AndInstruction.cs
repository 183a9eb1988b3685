/*
 * Represents a logical AND node in a formula expression tree. It holds two boolean
 * sub-instructions, evaluates both against the same calculators, and combines their values and
 * errors into one BooleanResult. Copying goes through the private copy constructor, which clones
 * each child, so a copy shares no nodes with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    public sealed class AndInstruction : Instruction<BooleanResult>
    {
        Instruction<BooleanResult> _v1;
        Instruction<BooleanResult> _v2;

        public static string EditorText
        {
            get { return " && "; }
        }

        public AndInstruction(Instruction<BooleanResult> argument1, Instruction<BooleanResult> argument2)
        {
            _v1 = argument1;
            _v2 = argument2;
        }
        AndInstruction(AndInstruction source)
            : base(source)
        {
            _v1 = (Instruction<BooleanResult>)source._v1.Clone();
            _v2 = (Instruction<BooleanResult>)source._v2.Clone();
        }

        public override object Clone()
        {
            return new AndInstruction(this);
        }

        public override BooleanResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            // Both operands are computed before && is applied, so errors from the right side are
            // collected even when the left value is false.
            BooleanResult bool1 = _v1.Compute(calculators);
            BooleanResult bool2 = _v2.Compute(calculators);
            IEnumerable<FormulaError> errors = bool1.Errors.Concat(bool2.Errors);
            return new BooleanResult(bool1.Value && bool2.Value, errors);
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _v1, _v2 };
        }

        public override string FormulaString
        {
            get
            {
                return "(" + _v1.FormulaString + " && " + _v2.FormulaString + ")";
            }
        }
    }
}
