using System;
using System.Linq;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// Which spans of a member a patterned load case loads, first span first.
    /// </summary>
    [Serializable]
    public sealed class LoadSpanPattern
    {
        private readonly bool[] loadedSpans;

        public LoadSpanPattern(params bool[] loadedSpans)
        {
            this.loadedSpans = (bool[])loadedSpans.Clone();
        }

        public override bool Equals(object obj)
        {
            LoadSpanPattern other = obj as LoadSpanPattern;
            return other != null && loadedSpans.SequenceEqual(other.loadedSpans);
        }

        public override int GetHashCode()
        {
            return loadedSpans.Aggregate(loadedSpans.Length, (hash, loaded) => hash * 2 + (loaded ? 1 : 0));
        }
    }
}
