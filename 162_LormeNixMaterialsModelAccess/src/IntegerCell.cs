using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid cell holding a whole number and its display text. Cells sort and compare by value.
    /// </summary>
    public sealed class IntegerCell : IComparable<IntegerCell>, IComparable
    {
        private readonly int _value;
        private readonly string _text;

        public int Value => _value;

        public string Text => _text;

        public IntegerCell(int value, string text)
        {
            _value = value;
            _text = text ?? string.Empty;
        }

        /// <summary>
        /// The text is the value as the data handle's integer converter shows it for the type.
        /// </summary>
        public IntegerCell(int value, MaterialPropertyType propertyType)
            : this(value, DataHandle.IntegerConverter(value, propertyType))
        {
        }

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is IntegerCell other && _value == other._value;

        public override int GetHashCode() => _value;

        public int CompareTo(IntegerCell other) => other is null ? 1 : _value.CompareTo(other._value);

        public int CompareTo(object obj) => CompareTo(obj as IntegerCell);
    }
}
