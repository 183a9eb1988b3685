/*
 * Substring formula node taking text, a one-based start position and a length. Compute evaluates
 * all three operands and merges their errors. When the start falls outside the text or the length
 * is below 1, it returns an empty string instead of throwing. A length running past the end is cut
 * back to the end of the text. A clone deep-copies all three operands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    [Serializable]
    [PersistentlySerializable]
    public class MidInstruction : Instruction<StringResult>
    {
        #region Fields

        private Instruction<StringResult> _text;
        private Instruction<NumberResult> _startIndex;
        private Instruction<NumberResult> _length;

        #endregion

        #region Constructor

        public MidInstruction(Instruction<StringResult> text, Instruction<NumberResult> startIndex, Instruction<NumberResult> length)
        {
            // All three operands are required, because Compute and the copy constructor use each
            // one without further checks.
            if (text == null)
                throw new ArgumentNullException("text");
            if (startIndex == null)
                throw new ArgumentNullException("startIndex");
            if (length == null)
                throw new ArgumentNullException("length");

            _text = text;
            _startIndex = startIndex;
            _length = length;
        }

        private MidInstruction(MidInstruction source)
            : base(source)
        {
            _text = (Instruction<StringResult>)source._text.Clone();
            _startIndex = (Instruction<NumberResult>)source._startIndex.Clone();
            _length = (Instruction<NumberResult>)source._length.Clone();
        }

        #endregion

        #region Properties

        public static string EditorText { get { return "Mid(, , )"; } }

        #endregion

        #region Instruction Members

        public override string FormulaString
        {
            get
            {
                return string.Format("Mid({0}, {1}, {2})", _text.FormulaString, _startIndex.FormulaString
                    , _length.FormulaString);
            }
        }

        public override object Clone()
        {
            return new MidInstruction(this);
        }

        public override StringResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            var resultValue1 = _text.Compute(calculators);
            var resultValue2 = _startIndex.Compute(calculators);
            var resultValue3 = _length.Compute(calculators);

            var resultErrors = resultValue1.Errors.Concat(resultValue2.Errors).Concat(resultValue3.Errors);

            var value = resultValue1.Value;

            // Turns the formula's one-based start into the zero-based index Substring expects, so
            // a start of 1 becomes 0.
            var startIndex = DecimalConverter.ToInt(resultValue2.Value) - 1;
            var length = DecimalConverter.ToInt(resultValue3.Value);
            // Out-of-range input gives an empty string but keeps the errors. For "abc", a start of
            // 0 or 4, or a length of 0, returns ""; empty text always ends here, since no index is
            // below 0 and above -1.
            if (startIndex < 0 || startIndex > (value.Length - 1) || length < 1)
                return new StringResult(string.Empty, resultErrors);

            // Clamps the length so Substring cannot run past the end: "abcdef" with start 2 and
            // length 10 gives index 1, length 5, result "bcdef".
            length = Math.Min(length, (value.Length - startIndex));

            return new StringResult(value.Substring(startIndex, length), resultErrors);
        }

        public override Instruction[] GetArguments()
        {
            return new Instruction[] { _text, _startIndex, _length };
        }

        #endregion
    }
}
