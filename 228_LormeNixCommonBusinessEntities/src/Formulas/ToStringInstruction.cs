/*
 * Turns the result of any instruction into text. The argument is computed and its ToStringResult
 * is used, so a number prints in its ToString form and a string passes through unchanged, with
 * errors carried in both cases.
 */
#region

using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// ToStringInstruction represents a type conversion of the argument to a string result.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class ToStringInstruction<T> : Instruction<StringResult>
        where T : Result
    {
        private Instruction<T> _v;

        public static String EditorText
        {
            get { return "ToString()"; }
        }

        #region Constructors

        public ToStringInstruction(Instruction<T> argument)
        {
            // Stored without a null check; Compute, Clone and FormulaString dereference it.
            _v = argument;
        }

        private ToStringInstruction(ToStringInstruction<T> source)
            : base(source)
        {
            _v = (Instruction<T>)source._v.Clone();
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new ToStringInstruction<T>(this);
        }
        
        public override StringResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            // When the argument yields a StringResult, ToStringResult returns that same instance.
            return _v.Compute(calculators).ToStringResult();
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _v };
        }

        #endregion Methods

        #region Properties

        public override String FormulaString
        {
            get
            {
                // Around a sum this gives, for example, "ToString((1 + 2))".
                return "ToString(" + _v.FormulaString + ")";
            }
        }

        #endregion Properties
    }
}
