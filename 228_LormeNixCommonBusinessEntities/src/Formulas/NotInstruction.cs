/*
 * Logical negation node: it computes its one boolean operand, flips the value and passes the
 * operand's errors through. FormulaString wraps the operand as !(...), and a clone deep-copies the
 * operand.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class NotInstruction : Instruction<BooleanResult>
	{
		#region Fields

		private Instruction<BooleanResult> _v;

		#endregion

		#region Constructors

		public static string EditorText { get { return "!()"; } }

		public NotInstruction(Instruction<BooleanResult> argument)
		{
			_v = argument;
		}

		private NotInstruction(NotInstruction source)
			: base(source)
		{
			_v = (Instruction<BooleanResult>)source._v.Clone();
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new NotInstruction(this);
		}

		public override BooleanResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			var result = _v.Compute(calculators);

			// Errors are kept, so a failed operand still marks the negated result; for example,
			// false with error E gives true with E.
			return new BooleanResult(!result.Value, result.Errors);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _v };
		}

		public override string FormulaString
		{
			get { return "!(" + _v.FormulaString + ")"; }
		}

		#endregion
	}
}
