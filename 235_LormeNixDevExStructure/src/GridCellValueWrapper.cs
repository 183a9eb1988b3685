using System;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// A cell value that shows as text, sorts by its own comparison, and is saved and restored
    /// through a string of its own.
    /// </summary>
    [Serializable]
    public abstract class GridCellValueWrapper : IComparable, IComparable<GridCellValueWrapper>
    {
        public abstract int CompareTo(object obj);

        public abstract int CompareTo(GridCellValueWrapper other);

        /// <summary>
        /// A new value read from the text the cell shows.
        /// </summary>
        public abstract GridCellValueWrapper CreateCopyFromDisplayString(string displayString);

        /// <summary>
        /// The text the value is saved as, which RecreateObjectFromRestoreString reads back.
        /// </summary>
        public abstract string CreateStringForObjectRestoration();

        public abstract GridCellValueWrapper RecreateObjectFromRestoreString(string restoreString);

        /// <summary>
        /// The alignment of the cell's text.
        /// </summary>
        public virtual LormeNixDevExHorzAlignment TextAlignment
        {
            get { return LormeNixDevExHorzAlignment.Default; }
        }

        /// <summary>
        /// Orders two values; a missing value sorts first.
        /// </summary>
        private static int Compare(GridCellValueWrapper first, GridCellValueWrapper second)
        {
            if (ReferenceEquals(first, second))
            {
                return 0;
            }
            if (ReferenceEquals(first, null))
            {
                return -1;
            }
            if (ReferenceEquals(second, null))
            {
                return 1;
            }
            return first.CompareTo(second);
        }

        public static bool operator <(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) < 0;

        public static bool operator <=(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) <= 0;

        public static bool operator >(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) > 0;

        public static bool operator >=(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) >= 0;

        public static bool operator ==(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) == 0;

        public static bool operator !=(GridCellValueWrapper first, GridCellValueWrapper second) => Compare(first, second) != 0;

        public override bool Equals(object obj)
        {
            return obj is GridCellValueWrapper other && Compare(this, other) == 0;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
