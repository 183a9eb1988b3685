using System.Collections.Generic;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The key of a load fragment: the loads of one type and origin that are analysed together. A
    /// patterned fragment is further keyed by its direction and span (span 1 is the first), an
    /// office-safe or moving load fragment by its direction and position index. A plain fragment
    /// holds loads of either sign and reports the gravity sign, NEGATIVE.
    /// </summary>
    public sealed class LoadFragmentIdentifier
    {
        private readonly int spanIndex;
        private readonly int loadIndex;

        private LoadFragmentIdentifier(LoadType loadType, LoadOriginType origin, LoadDirectionSign direction, int spanIndex, int loadIndex)
        {
            LoadType = loadType;
            Origin = origin;
            Direction = direction;
            this.spanIndex = spanIndex;
            this.loadIndex = loadIndex;
        }

        public static LoadFragmentIdentifier NewLoadFragment(LoadType loadType, LoadOriginType origin)
        {
            return new LoadFragmentIdentifier(loadType, origin, LoadDirectionSign.NEGATIVE, -1, -1);
        }

        public static LoadFragmentIdentifier NewPatternedLoadFragment(LoadType loadType, LoadOriginType origin, LoadDirectionSign direction, int spanIndex)
        {
            return new LoadFragmentIdentifier(loadType, origin, direction, spanIndex, -1);
        }

        public static LoadFragmentIdentifier NewOfficeSafeLiveLoadFragment(LoadType loadType, LoadOriginType origin, LoadDirectionSign direction, int loadIndex)
        {
            return new LoadFragmentIdentifier(loadType, origin, direction, -1, loadIndex);
        }

        public LoadType LoadType { get; private set; }

        public LoadOriginType Origin { get; private set; }

        public LoadDirectionSign Direction { get; private set; }

        /// <summary>True when other keys the same fragment.</summary>
        public bool SameContents(LoadFragmentIdentifier other)
        {
            return other != null && LoadType == other.LoadType && Origin == other.Origin && Direction == other.Direction
                && spanIndex == other.spanIndex && loadIndex == other.loadIndex;
        }

        internal int ContentsHashCode()
        {
            return (((int)LoadType * 31 + (int)Origin) * 31 + (int)Direction) * 31 + spanIndex * 1009 + loadIndex;
        }
    }

    /// <summary>
    /// Tells fragment keys apart by their contents, so equal keys made separately find one entry.
    /// </summary>
    public sealed class LoadFragmentIdentifierComparer : IEqualityComparer<LoadFragmentIdentifier>
    {
        public bool Equals(LoadFragmentIdentifier x, LoadFragmentIdentifier y)
        {
            return ReferenceEquals(x, y) || (x != null && x.SameContents(y));
        }

        public int GetHashCode(LoadFragmentIdentifier obj)
        {
            return obj.ContentsHashCode();
        }
    }
}
