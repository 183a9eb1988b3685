/*
 * Computes the arithmetic mean of two or more number sub-instructions in a formula tree. The
 * constructor checks the argument sequence and copies it into a private list, and Clone
 * deep-copies each argument. Compute evaluates every argument and averages their values, and
 * FormulaString prints the call as Average(a, b, ...).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    public class AverageInstruction : Instruction<NumberResult>
    {
        List<Instruction<NumberResult>> _arguments;

        public static string EditorText
        {
            get { return "Average(, )"; }
        }

        public AverageInstruction(IEnumerable<Instruction<NumberResult>> arguments)
        {
            if (arguments == null) throw new ArgumentNullException("arguments");
            // Count(), Contains() and the list constructor can each walk the incoming sequence, so
            // a lazily built sequence may be enumerated more than once.
            if (arguments.Count() < 2)
                throw new ArgumentException("At least two number arguments are required.", "arguments");
            if (arguments.Contains(null))
                throw new ArgumentException("May not contain a null reference.", "arguments");
            _arguments = new List<Instruction<NumberResult>>(arguments);
        }

        AverageInstruction(AverageInstruction source)
            : base(source)
        {
            _arguments = new List<Instruction<NumberResult>>();
            foreach (Instruction<NumberResult> argument in source._arguments)
            {
                _arguments.Add((Instruction<NumberResult>)argument.Clone());
            }
        }

        public override object Clone()
        {
            return new AverageInstruction(this);
        }

        public override NumberResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            List<NumberResult> argumentResults = _arguments.Select(argument => argument.Compute(calculators)).ToList();
            // Errors from all arguments are gathered before averaging, so they are kept whether or
            // not the average overflows.
            List<FormulaError> errors = argumentResults.SelectMany(argumentResult => argumentResult.Errors).ToList();

            // This stays 0 if the average overflows. For argument values 2, 4 and 9, the sum is 15
            // and the result is 5.
            decimal average = 0M;
            try
            {
                // Decimal summation inside Average throws OverflowException when the running total
                // leaves the decimal range, and the catch turns that into a formula error instead
                // of an exception.
                average = argumentResults.Average(argumentResult => argumentResult.Value);
            }
            catch (OverflowException)
            {
                string message = Resource.FormulaInstructionError_NumericalOverflow;
                errors.Add(new FormulaError(this, message));
            }

            return new NumberResult(average, errors);
        }

        public override Instruction[] GetArguments()
        {
            Instruction[] result = _arguments.ToArray();
            return result;
        }

        public override string FormulaString
        {
            get
            {
                StringBuilder result = new StringBuilder();
                result.Append("Average(");
                for (int i = 0; i < _arguments.Count; i++)
                {
                    if (i > 0)
                        result.Append(", ");
                    result.Append(_arguments[i].FormulaString);
                }
                result.Append(")");
                return result.ToString();
            }
        }
    }
}
