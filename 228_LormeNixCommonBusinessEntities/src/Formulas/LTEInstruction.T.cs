/*
 * Less-than-or-equal test between two operands of one comparable result type. Compute evaluates
 * both operands, compares the first to the second with CompareTo and returns a BooleanResult
 * carrying both operands' errors. FormulaString prints (a <= b), and a clone deep-copies both
 * operands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class LTEInstruction<T> : Instruction<BooleanResult>
		where T : Result, IComparable<T>
	{
		#region Fields

		private Instruction<T> _v1;
		private Instruction<T> _v2;

		#endregion

		#region Constructors

		public static string EditorText { get { return " <= "; } }

		public LTEInstruction(Instruction<T> argument1, Instruction<T> argument2)
		{
			_v1 = argument1;
			_v2 = argument2;
		}

		private LTEInstruction(LTEInstruction<T> source)
			: base(source)
		{
			_v1 = (Instruction<T>)source._v1.Clone();
			_v2 = (Instruction<T>)source._v2.Clone();
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new LTEInstruction<T>(this);
		}

		public override BooleanResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			var result1 = _v1.Compute(calculators);
			var result2 = _v2.Compute(calculators);

			var resultErrors = result1.Errors.Concat(result2.Errors);

			// True for any CompareTo result of 0 or below, so equal operands such as 4 against 4
			// give true, while 5 against 4 gives false.
			return new BooleanResult((result1.CompareTo(result2) <= 0), resultErrors);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _v1, _v2 };
		}

		public override string FormulaString
		{
			get { return "(" + _v1.FormulaString + " <= " + _v2.FormulaString + ")"; }
		}

		#endregion
	}
}
