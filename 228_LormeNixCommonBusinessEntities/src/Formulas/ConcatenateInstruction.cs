/*
 * Joins the text of two string sub-instructions in a formula tree, shown in formulas as (a + b).
 * Compute evaluates both children, concatenates their values in order and merges their errors.
 * Clone deep-copies both children through the private copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    public class ConcatenateInstruction : Instruction<StringResult>
    {
        Instruction<StringResult> _v1;
        Instruction<StringResult> _v2;

        public static string EditorText
        {
            get { return " + "; }
        }

        public ConcatenateInstruction(Instruction<StringResult> argument1, Instruction<StringResult> argument2)
        {
            _v1 = argument1;
            _v2 = argument2;
        }
        ConcatenateInstruction(ConcatenateInstruction source)
            : base(source)
        {
            _v1 = (Instruction<StringResult>)source._v1.Clone();
            _v2 = (Instruction<StringResult>)source._v2.Clone();
        }

        public override object Clone()
        {
            return new ConcatenateInstruction(this);
        }

        public override StringResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            StringResult string1 = _v1.Compute(calculators);
            StringResult string2 = _v2.Compute(calculators);
            // String + treats a null operand as empty, so a null value from one side yields just
            // the other side's text; for example, "ab" + null gives "ab".
            string value = string1.Value + string2.Value;
            IEnumerable<FormulaError> errors = string1.Errors.Concat(string2.Errors);
            return new StringResult(value, errors);
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _v1, _v2 };
        }

        public override string FormulaString
        {
            get
            {
                // Parentheses around each pair keep nesting unambiguous when the text is shown,
                // for example ((a + b) + c).
                return "(" + _v1.FormulaString + " + " + _v2.FormulaString + ")";
            }
        }
    }
}
