/*
 * Conditional formula node that chooses between two branches of the same type by a boolean
 * expression. Compute evaluates the condition first, then computes only the branch it selects, so
 * the other branch's value and errors are never produced. Errors from the condition are put ahead
 * of the chosen branch's errors. A clone deep-copies the condition and both branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class IfInstruction<T> : Instruction<T>
		where T : Result
	{
		#region Fields

		private Instruction<BooleanResult> _expression;
		private Instruction<T> _valueTrue;
		private Instruction<T> _valueFalse;

		#endregion

		#region Constructors

		public static string EditorText { get { return "If(, , )"; } }

		public IfInstruction(Instruction<BooleanResult> expression, Instruction<T> valueTrue, Instruction<T> valueFalse)
		{
			_expression = expression;
			_valueTrue = valueTrue;
			_valueFalse = valueFalse;
		}

		private IfInstruction(IfInstruction<T> source)
			: base(source)
		{
			_expression = (Instruction<BooleanResult>)source._expression.Clone();
			_valueTrue = (Instruction<T>)source._valueTrue.Clone();
			_valueFalse = (Instruction<T>)source._valueFalse.Clone();
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new IfInstruction<T>(this);
		}

		public override T Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			var result = _expression.Compute(calculators);

			// Only one branch runs, so a branch that would fail does no harm while the condition
			// does not select it.
			var resultInstruction =
				(result.Value) ?
					_valueTrue.Compute(calculators) :
					_valueFalse.Compute(calculators);

			// If the expression to determine if the value of the instruction was invalid,
			// append the error to the resulting instructions errors, if the resulting 
			// instruction had an error.
			if (result.HasError)
			{
				// For example, condition errors [E1] and branch errors [E2] give [E1, E2]. When
				// the condition has no error, the branch result is returned as computed.
				var resultErrors = result.Errors.Concat(resultInstruction.Errors);
				resultInstruction = (T)resultInstruction.SetErrors(resultErrors);
			}

			return resultInstruction;
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[] { _expression, _valueTrue, _valueFalse };
		}

		public override string FormulaString
		{
			get { return "If(" + _expression.FormulaString + ", " + _valueTrue.FormulaString + ", " + _valueFalse.FormulaString + ")"; }
		}

		#endregion
	}
}
