using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid cell holding a yes/no value and its display text. False sorts before true.
    /// </summary>
    public sealed class BooleanCell : IComparable<BooleanCell>, IComparable
    {
        private readonly bool _value;
        private readonly string _text;

        public bool Value => _value;

        public string Text => _text;

        public BooleanCell(bool value, string text)
        {
            _value = value;
            _text = text ?? string.Empty;
        }

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is BooleanCell other && _value == other._value;

        public override int GetHashCode() => _value.GetHashCode();

        public int CompareTo(BooleanCell other) => other is null ? 1 : _value.CompareTo(other._value);

        public int CompareTo(object obj) => CompareTo(obj as BooleanCell);
    }
}
