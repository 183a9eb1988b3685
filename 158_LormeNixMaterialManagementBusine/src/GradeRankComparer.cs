/*
 * Orders grade strings by the numeric rankings that GradeRankingsManagerBC supplies when the
 * comparer is created, and falls back to culture-aware text order when neither grade has a
 * ranking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    internal class GradeRankComparer : IComparer<string>, IComparer
    {
        public int Compare(string x, string y)
        {

            int rankX = GetRank(x);
            int rankY = GetRank(y);

            // A null or unranked grade gets int.MaxValue, so two such grades are ordered by their
            // text instead of tying.
            if (rankX == int.MaxValue && rankY == int.MaxValue)
            {
                return StringComparer.CurrentCulture.Compare(x, y);
            }

            // For example, ranks 2 and 5 give -3, which places the first grade earlier.
            return rankX - rankY;
        }

        public int Compare(object x, object y) => Compare(x as string, y as string);

        private int GetRank(string grade)
        {
            short rank;
            if (grade == null || !_rankings.TryGetValue(grade, out rank))
                return int.MaxValue;

            return rank;
        }

        private IDictionary<string, short> _rankings = GradeRankingsManagerBC.GetGradeRankings();
    }
}
