using Daldaren.Geometry;

namespace Daldaren.Entity
{
    /// <summary>
    /// What the structure integration (part 185) and the reports (part 186) read of any wall: its
    /// length and height, its left end in elevation, which face its plan outline starts on and
    /// whether it stands on a sill plate (the common wall holds each under the same name).
    /// </summary>
    public partial interface IWall
    {
        /// <summary>The wall's length along its reference segment.</summary>
        float WallLength { get; }

        /// <summary>The wall's height from its bottom to its top.</summary>
        float VerticalLength { get; }

        /// <summary>The wall's end on the left of its elevation as seen.</summary>
        WallInputEnd LeftEnd { get; }

        /// <summary>Whether the wall stands on a sill plate (one of its members is one).</summary>
        bool HasSillPlate { get; }

        /// <summary>Whether the first point of the wall's plan outline lies on its front (primary) face.</summary>
        bool IsFirstPlanPolygonPointOnFront { get; }

        /// <summary>The bottom of the wall's left end in its elevation as seen (x along the elevation, y the height).</summary>
        FPoint GetElevationLeftEndPoint();
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A common wall as the structure integration (part 185) and the reports (part 186) read it:
    /// whether its top (or bottom) is raked, and its thickness.
    /// </summary>
    public partial interface ICommonWallStructural
    {
        /// <summary>Whether the wall's top (true) or bottom (false) is not level along it.</summary>
        bool IsRaked(bool top);

        /// <summary>The wall's thickness.</summary>
        float WallThickness { get; }
    }

    /// <summary>The wall's elevation identifiers (its members' labels in elevation), made again.</summary>
    public partial interface ICommonWall
    {
        void GenerateElevationViewIdentifiers(bool force = true);
    }
}
