/*
 * Logical OR of two boolean operands. Compute evaluates both operands before combining them, and
 * the BooleanResult carries the errors of both. FormulaString prints (a || b), and a clone
 * deep-copies both operands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class OrInstruction : Instruction<BooleanResult>
	{
		#region Fields

		private Instruction<BooleanResult> _v1;
		private Instruction<BooleanResult> _v2;

		#endregion

		#region Constructors

		public static string EditorText { get { return " || "; } }

		public OrInstruction(Instruction<BooleanResult> argument1, Instruction<BooleanResult> argument2)
		{
			_v1 = argument1;
			_v2 = argument2;
		}

		private OrInstruction(OrInstruction source)
			: base(source)
		{
			_v1 = (Instruction<BooleanResult>)source._v1.Clone();
			_v2 = (Instruction<BooleanResult>)source._v2.Clone();
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new OrInstruction(this);
		}

		public override BooleanResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			// Both operands are computed even when the first is true, so the second operand's
			// errors still reach the result.
			var result1 = _v1.Compute(calculators);
			var result2 = _v2.Compute(calculators);

			var resultErrors = result1.Errors.Concat(result2.Errors);

			// The || here only combines values already computed: true with false gives true, and
			// false with false gives false.
			return new BooleanResult((result1.Value || result2.Value), resultErrors);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _v1, _v2 };
		}

		public override string FormulaString
		{
			get { return "(" + _v1.FormulaString + " || " + _v2.FormulaString + ")"; }
		}

		#endregion
	}
}
