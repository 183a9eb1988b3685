/*
 * Formula node that yields the largest of two or more number operands. The constructor checks and
 * copies the operand list. Compute evaluates every operand and collects all their errors before
 * picking the largest value, and FormulaString prints the operands comma-separated inside
 * Max(...). A clone deep-copies each operand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;
using System.Text;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class MaxInstruction : Instruction<NumberResult>
	{
		#region Fields

		private List<Instruction<NumberResult>> _arguments;

		#endregion

		#region Constructors

		public static string EditorText { get { return "Max(, )"; } }

		public MaxInstruction(IEnumerable<Instruction<NumberResult>> arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException("arguments");

			// Requiring two operands means Compute's Max never sees an empty sequence, which would
			// throw InvalidOperationException.
			if (arguments.Count() < 2)
				throw new ArgumentException("At least two number arguments are required.", "arguments");

			if (arguments.Contains(null))
				throw new ArgumentException("May not contain a null reference.", "arguments");

			// The list is a private copy, so later changes to the caller's collection do not alter
			// this node.
			_arguments = new List<Instruction<NumberResult>>(arguments);
		}

		private MaxInstruction(MaxInstruction source)
			: base(source)
		{
			_arguments = new List<Instruction<NumberResult>>();
			foreach (var instruction in source._arguments)
				_arguments.Add((Instruction<NumberResult>)instruction.Clone());
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new MaxInstruction(this);
		}

		public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			// ToList makes every operand compute once, even ones that cannot be the maximum, so
			// the errors of all of them are reported.
			var argumentResults = _arguments.Select(argument => argument.Compute(calculators)).ToList();
			var errors = argumentResults.SelectMany(result => result.Errors).ToList();

			// Example: operand values 3, 7 and 5 give 7, together with the errors of all three
			// operands.
			return new NumberResult(argumentResults.Max(argumentResult => argumentResult.Value), errors);
		}

		public override Instruction[] GetArguments()
		{
			Instruction[] instructions = _arguments.ToArray();
			return instructions;
		}

		public override string FormulaString
		{
			get
			{
				var builder = new StringBuilder();
				builder.Append("Max(");

				// NOTE: A Linq Select with versioned join could easily do this.
				//       However, the formula builder relies on these strings to compute its sequence instructions.
				for (var i = 0; i < _arguments.Count; i++)
				{
					if (i > 0)
						builder.Append(", ");

					builder.Append(_arguments[i].FormulaString);
				}

				builder.Append(")");

				return builder.ToString();
			}
		}

		#endregion
	}
}
