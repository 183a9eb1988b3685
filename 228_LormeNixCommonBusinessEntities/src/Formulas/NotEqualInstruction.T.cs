/*
 * Inequality test between two operands of one comparable result type. Compute evaluates both
 * operands, compares them with CompareTo and returns a BooleanResult carrying both operands'
 * errors. FormulaString prints (a <> b), and a clone deep-copies both operand trees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class NotEqualInstruction<T> : Instruction<BooleanResult>
	where T : Result, IComparable<T>
	{
		#region Fields

		private Instruction<T> _v1;
		private Instruction<T> _v2;

		#endregion

		#region Constructors

		/// <summary>
		/// Operator text, matching the separator FormulaString prints between the operands.
		/// </summary>
		public static string EditorText { get { return " <> "; } }

		public NotEqualInstruction(Instruction<T> argument1, Instruction<T> argument2)
		{
			_v1 = argument1;
			_v2 = argument2;
		}

		private NotEqualInstruction(NotEqualInstruction<T> source)
			: base(source)
		{
			_v1 = (Instruction<T>)source._v1.Clone();
			_v2 = (Instruction<T>)source._v2.Clone();
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new NotEqualInstruction<T>(this);
		}

		public override BooleanResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			var result1 = _v1.Compute(calculators);
			var result2 = _v2.Compute(calculators);

			var resultErrors = result1.Errors.Concat(result2.Errors);

			// Any nonzero CompareTo result gives true, so only operands that compare exactly equal
			// give false; 4 against 4 is false.
			return new BooleanResult((result1.CompareTo(result2) != 0), resultErrors);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _v1, _v2 };
		}

		public override string FormulaString
		{
			get { return "(" + _v1.FormulaString + " <> " + _v2.FormulaString + ")"; }
		}

		#endregion
	}
}
