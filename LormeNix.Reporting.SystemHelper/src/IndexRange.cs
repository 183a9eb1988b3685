namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// A range of list indices, both ends included, narrowed step by step in a binary search
    /// until one index is left.
    /// </summary>
    public class IndexRange
    {
        public IndexRange(int start, int end)
        {
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        /// <summary>The index halfway between the ends, rounded down.</summary>
        public int Midpoint { get { return Start + (End - Start) / 2; } }

        /// <summary>Whether the range is down to one index (or none).</summary>
        public bool Resolved { get { return Start >= End; } }

        public void ConstrainStart(int start)
        {
            Start = start;
        }

        public void ConstrainEnd(int end)
        {
            End = end;
        }

        /// <summary>Narrows the range to the one index given.</summary>
        public void Resolve(int index)
        {
            Start = index;
            End = index;
        }
    }
}
