using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A grid cell holding a lumber grade. Grades sort by their ranking (the host loads the
    /// rankings from the database into <see cref="Rankings"/>); a ranked grade sorts before an
    /// unranked one, and grades without a ranking, or with the same one, sort by text.
    /// </summary>
    public sealed class GradeCell : IComparable<GradeCell>, IComparable
    {
        private static IDictionary<string, short> _rankings = new Dictionary<string, short>();

        private readonly string _grade;

        /// <summary>
        /// The rank of each grade by name; a lower rank sorts first. Null clears the rankings.
        /// </summary>
        public static IDictionary<string, short> Rankings
        {
            get { return _rankings; }
            set { _rankings = value ?? new Dictionary<string, short>(); }
        }

        public string Text => _grade;

        public GradeCell(string grade)
        {
            _grade = grade ?? string.Empty;
        }

        public override string ToString() => _grade;

        public override bool Equals(object obj) => obj is GradeCell other && _grade == other._grade;

        public override int GetHashCode() => _grade.GetHashCode();

        public int CompareTo(GradeCell other)
        {
            if (other is null)
                return 1;
            bool ranked = _rankings.TryGetValue(_grade, out short rank);
            bool otherRanked = _rankings.TryGetValue(other._grade, out short otherRank);
            if (ranked != otherRanked)
                return ranked ? -1 : 1;
            if (ranked && rank != otherRank)
                return rank.CompareTo(otherRank);
            return string.Compare(_grade, other._grade, StringComparison.CurrentCulture);
        }

        public int CompareTo(object obj) => CompareTo(obj as GradeCell);
    }
}
