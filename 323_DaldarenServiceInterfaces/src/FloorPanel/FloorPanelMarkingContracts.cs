using Daldaren.Geometry;

// What part 058's floor panel export (the Virtek PNL) reads of the walls and posts standing on a
// floor panel, to mark them on it.
namespace Daldaren.Entity
{
    public partial interface IAddinPost : Daldaren.ServiceInterfaces.IEntityLabel
    {
        /// <summary>The corners of the post's outline in plan (part 058 clips its marking to the panel by them).</summary>
        FPoint[] PostPoly { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface ICommonWallStructural
    {
        /// <summary>
        /// Whether the wall's primary side (IWall.PrimarySide) is its left face (LeftSegment), else
        /// its right face (part 058 marks the primary side of the walls standing on a floor panel).
        /// </summary>
        bool PrimarySideIsLeftSide { get; }
    }
}
