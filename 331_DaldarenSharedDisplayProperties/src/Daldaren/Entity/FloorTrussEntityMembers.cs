using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A floor truss's settings as the truss reports (part 186) and the structure integration (part
    /// 185) read them: the floor truss contract (IFloorTruss, part 323) holds them untyped, since part
    /// 323 can't name this part's FloorTrussProperties.
    /// </summary>
    public static class FloorTrussEntityMembers
    {
        extension(IFloorTruss truss)
        {
            /// <summary>The truss's settings (depth, width, chords and webs, plies, spacing).</summary>
            public FloorTrussProperties Properties
            {
                get { return truss.EntityProperties as FloorTrussProperties; }
            }
        }
    }
}
