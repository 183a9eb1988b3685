using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Copies with one end changed, as part 204's openings and shear panels set the start or the
    /// end of their outer members (an import of one side leaves the other as it was).
    /// </summary>
    public partial class StartEndPly
    {
        /// <summary>A copy with the start ply replaced (one ply at each end when there is no source).</summary>
        public static StartEndPly New_StartPly(StartEndPly source, int startPly)
        {
            return new StartEndPly(startPly, source == null ? 1 : source.EndPly);
        }

        /// <summary>A copy with the end ply replaced.</summary>
        public static StartEndPly New_EndPly(StartEndPly source, int endPly)
        {
            return new StartEndPly(source == null ? 1 : source.StartPly, endPly);
        }
    }

    public partial class StartEndMaterial
    {
        private static readonly List<StartEndMaterial> Interned = new List<StartEndMaterial>();

        /// <summary>A copy with the start material replaced (the same material at both ends when there is no source).</summary>
        public static StartEndMaterial New_StartMaterial(StartEndMaterial source, NonDesignMaterialSelection startmost)
        {
            return new StartEndMaterial(startmost, source == null ? startmost : source.Endmost);
        }

        /// <summary>A copy with the end material replaced.</summary>
        public static StartEndMaterial New_EndMaterial(StartEndMaterial source, NonDesignMaterialSelection endmost)
        {
            return new StartEndMaterial(source == null ? endmost : source.Startmost, endmost);
        }

        /// <summary>The shared instance of the materials equal to these: the first of them interned.</summary>
        public static StartEndMaterial Intern(StartEndMaterial source)
        {
            if (source == null)
                return null;
            lock (Interned)
            {
                foreach (StartEndMaterial shared in Interned)
                {
                    if (shared.Equals(source))
                        return shared;
                }
                Interned.Add(source);
                return source;
            }
        }
    }
}
