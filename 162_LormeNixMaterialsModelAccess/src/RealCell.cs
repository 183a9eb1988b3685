using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid cell holding a real value and its display text (the value in its external unit).
    /// Cells sort and compare by value, so columns order numerically whatever the unit text.
    /// </summary>
    public sealed class RealCell : IComparable<RealCell>, IComparable
    {
        private readonly float _value;
        private readonly string _text;

        public float Value => _value;

        public string Text => _text;

        public RealCell(float value, string text)
        {
            _value = value;
            _text = text ?? string.Empty;
        }

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is RealCell other && _value.Equals(other._value);

        public override int GetHashCode() => _value.GetHashCode();

        /// <summary>
        /// A null cell sorts before every cell.
        /// </summary>
        public int CompareTo(RealCell other) => other is null ? 1 : _value.CompareTo(other._value);

        public int CompareTo(object obj) => CompareTo(obj as RealCell);
    }
}
