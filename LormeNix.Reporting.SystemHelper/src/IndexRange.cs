using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// A range of indices that a binary search narrows: each constraint moves Start up or End down
    /// within the range, until Start and End meet (Resolved).
    /// </summary>
    public class IndexRange
    {
        public IndexRange(int start, int end)
        {
            Start = start;
            End = Math.Max(start, end);
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public bool Resolved => Start == End;

        public int Midpoint => Start + (End - Start) / 2;

        public int Size => End - Start + 1;

        public bool InRange(int index) => index >= Start && index <= End;

        public bool AnyInRange(IEnumerable<int> indices) => indices.Any(InRange);

        /// <summary>The range becomes the one index.</summary>
        public void Resolve(int index)
        {
            Start = End = index;
        }

        /// <summary>Moves Start up to the index, no further than End.</summary>
        public void ConstrainStart(int index)
        {
            Start = Math.Min(Math.Max(Start, index), End);
        }

        /// <summary>Moves End down to the index, no further than Start.</summary>
        public void ConstrainEnd(int index)
        {
            End = Math.Max(Math.Min(End, index), Start);
        }

        public static void ConstrainStarts(int index, params IndexRange[] ranges)
        {
            foreach (IndexRange range in ranges) range.ConstrainStart(index);
        }

        public static void ConstrainEnds(int index, params IndexRange[] ranges)
        {
            foreach (IndexRange range in ranges) range.ConstrainEnd(index);
        }
    }
}
