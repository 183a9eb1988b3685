using System;
using System.Windows.Forms;
using Daldaren.Geometry;

// The values typed at the cursor while a line, arc or angle is input (written from part 190's
// callers; no part declares it).
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// What the cursor's heads-up display shows (lengths, angles), and the values the user types
    /// into it.
    /// </summary>
    public class HeadsUpDisplayInfo
    {
        /// <summary>
        /// The kind of dimension shown.
        /// </summary>
        public enum Type
        {
            None,
            Linear,
            Angular,
            TruncationAngle
        }

        /// <summary>
        /// The values shown and typed (flags).
        /// </summary>
        [Flags]
        public enum ValueType
        {
            None = 0,
            Length = 0x01,
            Distance = 0x02,
            Angle = 0x04,
            Radius = 0x08,
            // A box's width and height (part 020's drawing view cursor dimensions a rectangle by them).
            Width = 0x10,
            Height = 0x20
        }

        private readonly System.Collections.Generic.Dictionary<ValueType, string> typedValues = new System.Collections.Generic.Dictionary<ValueType, string>();

        public HeadsUpDisplayInfo(bool isOn, ValueType editValueType)
        {
            IsOn = isOn;
            CurrentEditValueType = editValueType;
            DisplayedValueTypes = editValueType;
        }

        /// <summary>
        /// A copy of another display: its settings and the values typed into it.
        /// </summary>
        public HeadsUpDisplayInfo(HeadsUpDisplayInfo source)
        {
            IsOn = source.IsOn;
            HeadsUpDisplayType = source.HeadsUpDisplayType;
            DisplayedValueTypes = source.DisplayedValueTypes;
            CurrentEditValueType = source.CurrentEditValueType;
            ClockwiseAngle = source.ClockwiseAngle;
            DrawDimensionDetails = source.DrawDimensionDetails;
            ShowAngleAsASlope = source.ShowAngleAsASlope;
            HeadsUpDisplayLines = source.HeadsUpDisplayLines == null ? null : (LineSeg[])source.HeadsUpDisplayLines.Clone();
            foreach (System.Collections.Generic.KeyValuePair<ValueType, string> pair in source.typedValues)
                typedValues[pair.Key] = pair.Value;
        }

        public bool IsOn { get; set; }

        /// <summary>
        /// The distance typed (as a length or a distance), or an empty string.
        /// </summary>
        public string DistanceText
        {
            get
            {
                string text;
                if (typedValues.TryGetValue(ValueType.Distance, out text) || typedValues.TryGetValue(ValueType.Length, out text))
                    return text;
                return string.Empty;
            }
        }

        /// <summary>
        /// The angle typed, or an empty string.
        /// </summary>
        public string AngleText
        {
            get
            {
                string text;
                return typedValues.TryGetValue(ValueType.Angle, out text) ? text : string.Empty;
            }
        }

        public Type HeadsUpDisplayType { get; set; }

        public ValueType DisplayedValueTypes { get; set; }

        /// <summary>
        /// The value the typed characters go to.
        /// </summary>
        public ValueType CurrentEditValueType { get; set; }

        public bool ClockwiseAngle { get; set; }

        public bool DrawDimensionDetails { get; set; }

        public bool ShowAngleAsASlope { get; set; }

        /// <summary>
        /// The lines the dimensions are drawn along (for an angle, its two arms).
        /// </summary>
        public LineSeg[] HeadsUpDisplayLines { get; set; }

        /// <summary>
        /// Whether the user typed a value.
        /// </summary>
        public bool IsEdited => typedValues.Count > 0;

        /// <summary>
        /// Takes a typed key: digits, a point, a minus sign or a space go to the value being edited,
        /// backspace takes the last character off, and tab moves to the next value shown. Returns
        /// whether the key was taken.
        /// </summary>
        public bool ProcessInputChar(UserKeyInput input)
        {
            if (CurrentEditValueType == ValueType.None)
                return false;
            string text;
            typedValues.TryGetValue(CurrentEditValueType, out text);
            text = text ?? string.Empty;
            Keys key = input.KeyCode;
            if (key == Keys.Back)
            {
                if (text.Length == 0)
                    return false;
                text = text.Substring(0, text.Length - 1);
            }
            else if (key == Keys.Tab)
            {
                return NextValueType();
            }
            else
            {
                char c = input.KeyChar;
                if (c == '\0')
                {
                    if (key >= Keys.D0 && key <= Keys.D9)
                        c = (char)('0' + (key - Keys.D0));
                    else if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                        c = (char)('0' + (key - Keys.NumPad0));
                    else if (key == Keys.OemPeriod || key == Keys.Decimal)
                        c = '.';
                    else if (key == Keys.OemMinus || key == Keys.Subtract)
                        c = '-';
                    else if (key == Keys.Space)
                        c = ' ';
                }
                if (!(char.IsDigit(c) || c == '.' || c == '-' || c == ' ' || c == '\'' || c == '"' || c == '/'))
                    return false;
                text += c;
            }
            if (text.Length == 0)
                typedValues.Remove(CurrentEditValueType);
            else
                typedValues[CurrentEditValueType] = text;
            return true;
        }

        private bool NextValueType()
        {
            foreach (ValueType candidate in new[] { ValueType.Length, ValueType.Distance, ValueType.Angle, ValueType.Radius })
            {
                if (candidate > CurrentEditValueType && (DisplayedValueTypes & candidate) != 0)
                {
                    CurrentEditValueType = candidate;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The typed value of a kind, read in the display units (isNumber false when nothing or no
        /// number was typed).
        /// </summary>
        public float GetValue(ValueType valueType, out bool isNumber)
        {
            string text;
            isNumber = false;
            if (!typedValues.TryGetValue(valueType, out text))
                return 0;
            bool isAngle = (valueType & ValueType.Angle) != 0;
            float value = UnitsFactory.DefaultInstance.DisplayStringToInternal(text.Trim(), isAngle ? Units.Type.Angle : Units.Type.Distance, out isNumber);
            return isNumber ? value : 0;
        }

        /// <summary>
        /// Clears the typed values.
        /// </summary>
        public void ClearAllValues()
        {
            typedValues.Clear();
        }
    }
}
