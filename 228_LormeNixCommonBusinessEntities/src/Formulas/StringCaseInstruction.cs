using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// This formula instruction converts a string into all upperr or lower case.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class StringCaseInstruction : Instruction<StringResult>
    {
        private readonly Instruction<StringResult> _argument;
        private readonly bool _toUpper;

        /// <summary>
        /// Gets the string that is to represent Upper in the edit box.
        /// </summary>
        public static string EditorTextUpper
        {
            // Yields "Upper()", the blank template shown in the editor.
            get { return GetFormulaString(string.Empty, true); }
        }

        /// <summary>
        /// Gets the string that is to represent Lower in the edit box.
        /// </summary>
        public static string EditorTextLower
        {
            get { return GetFormulaString(string.Empty, false); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringCaseInstruction"/> class.
        /// </summary>
        /// <param name="argument">The string.</param>
        /// <param name="toUpper">True if all caps.</param>
        public StringCaseInstruction(Instruction<StringResult> argument, bool toUpper)
        {
            if (argument == null)
                throw new ArgumentNullException("argument");

            _argument = argument;
            _toUpper = toUpper;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringCaseInstruction"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        private StringCaseInstruction(StringCaseInstruction source)
            : base(source)
        {
            // Simply clone each child argument (since they are immutable).
            _argument = (Instruction<StringResult>)source._argument.Clone();

            _toUpper = source._toUpper;
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new StringCaseInstruction(this);
        }

        /// <inheritdoc/>
        public override StringResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            StringResult argument = _argument.Compute(calculators);

            // A null argument value becomes an empty string, so the result is never null.
            string result = argument.Value ?? string.Empty;
            // ToUpper and ToLower use the current culture, so the output can vary by locale.
            result = _toUpper ? result.ToUpper() : result.ToLower();

            // Errors from the argument pass through; the case change adds none of its own.
            IEnumerable<FormulaError> errors = argument.Errors;

            return new StringResult(result, errors);
        }

        /// <inheritdoc/>
        public override Instruction[] GetArguments()
        {
            return new[] { _argument };
        }

        /// <inheritdoc/>
        public override string FormulaString
        {
            get { return GetFormulaString(_argument.FormulaString, _toUpper); }
        }

        private static string GetFormulaString(string argument, bool toUpper)
        {
           return (toUpper ? "Upper" : "Lower") + "(" + argument + ")";
        }
    }
}
