/*
 * Leaf of a formula tree that returns a fixed, already built result. It ignores the calculators
 * and takes no arguments.
 */
#region

using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// ValueInstruction returns a result created from values.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class ValueInstruction<T> : Instruction<T>
        where T : Result
    {
        private T _value;

        #region Constructors

        public ValueInstruction(T value)
        {
            _value = value;
        }

        private ValueInstruction(ValueInstruction<T> source)
            : base(source)
        {
            // Shares the source's result instance rather than copying it.
            _value = source._value;
        }

        #endregion Constructors

        #region Methods

        public override object Clone()
        {
            return new ValueInstruction<T>(this);
        }

        public override T Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            // Returns the same instance on every call, errors included.
            return _value;
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[0];
        }

        #endregion Methods

        #region Properties

        public override string FormulaString
        {
            // Uses the result's own FormulaString, so a number prints plainly and text gets
            // quotes.
            get { return _value.FormulaString; }
        }

        #endregion Properties
    }
}
