/*
 * Typed layer of the formula tree that fixes each node's result type. It reports that type through
 * ResultType and ResultDataType and routes the untyped CalculateResult to the typed Compute. It
 * also lets any typed node be wrapped for string conversion.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public abstract class Instruction<T> : Instruction
		where T : Result
	{
		#region Initialization

		protected Instruction()
		{
		}

		protected Instruction(Instruction<T> source)
			: base(source)
		{
			// XamlString is declared on the untyped base but copied here, so every clone keeps it;
			// IsSame needs that for a clone to match its source.
			XamlString = source.XamlString;
		}

		#endregion

		#region Instruction Members

		public override Type ResultType
		{
			get { return typeof(T); }
		}

		public override DataType ResultDataType
		{
			get { return DataTypeUtilities.ToDataType<T>(); }
		}

		/// <summary>
		/// Computes the value of this instruction.
		/// </summary>
		/// <param name="calculators">An <see cref="IEnumerable{T}"/> containing a
		/// <see cref="IDynamicPropertyCalculator"/> for each install object or scope.</param>
		/// <returns></returns>
		public abstract T Compute(IEnumerable<IDynamicPropertyCalculator> calculators);

		/// <summary>
		/// Sealed, so every node computes only through Compute, and untyped callers receive the
		/// very object Compute returns.
		/// </summary>
		public sealed override Result CalculateResult(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			return Compute(calculators);
		}

        public override Instruction<StringResult> ToStringInstruction()
        {
            return new ToStringInstruction<T>(this);
        }

        #endregion
    }
}
