/*
 * Subtracts the second number sub-instruction's value from the first within a formula tree, shown
 * as (a - b). Compute evaluates both children and merges their errors. It reports decimal overflow
 * as an extra formula error rather than throwing, and Clone deep-copies both children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class DifferenceInstruction : Instruction<NumberResult>
	{
		public static string EditorText
		{
			get { return " - "; }
		}

		public DifferenceInstruction(Instruction<NumberResult> argument1, Instruction<NumberResult> argument2)
		{
			_v1 = argument1;
			_v2 = argument2;
		}
		DifferenceInstruction(DifferenceInstruction source)
			: base(source)
		{
			_v1 = (Instruction<NumberResult>)source._v1.Clone();
			_v2 = (Instruction<NumberResult>)source._v2.Clone();
		}

		public override object Clone()
		{
			return new DifferenceInstruction(this);
		}

		public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			NumberResult number1 = _v1.Compute(calculators);
			NumberResult number2 = _v2.Compute(calculators);
			IEnumerable<FormulaError> errors = number1.Errors.Concat(number2.Errors);
			// This is left at 0 if the subtraction overflows, so the caller still receives a
			// NumberResult carrying the overflow error.
			decimal value = 0M;
			try
			{
				// Decimal subtraction throws OverflowException when the result exceeds the decimal
				// range, for example decimal.MinValue - 1.
				value = number1.Value - number2.Value;
			}
			catch (OverflowException)
			{
				string message = Resource.FormulaInstructionError_NumericalOverflow;
				errors = EnumerableUtilities.Append(errors, new FormulaError(this, message));
			}
			return new NumberResult(value, errors);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _v1, _v2 };
		}

		public override string FormulaString
		{
			get
			{
				return "(" + _v1.FormulaString + " - " + _v2.FormulaString + ")";
			}
		}

		/// <summary>
		/// The operand fields sit at the end of the class: _v1 is the minuend and _v2 the
		/// subtrahend.
		/// </summary>
		Instruction<NumberResult> _v1;
		Instruction<NumberResult> _v2;
	}
}
