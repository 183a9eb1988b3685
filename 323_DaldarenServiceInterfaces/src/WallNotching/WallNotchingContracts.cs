using Daldaren.Geometry;
using Daldaren.Member;

namespace Daldaren.ServiceInterfaces.WallNotching
{
    /// <summary>
    /// A member that notches or is let into the members of a wall it stands in (a wood wall's
    /// members, a ledger or a rigid frame member): its kind, and its line, outline in the wall's
    /// elevation and outline in the wall's plan. Part 204's notching generator reads them, part
    /// 186 the elevation line's angle.
    /// </summary>
    public interface IWallNotchingMember : IEntity
    {
        MemberType Type { get; }

        LineSeg WallElevationLine(ICommonWall wall);

        PolygonN WallElevationPolygon(ICommonWall wall);

        PolygonN WallPlanPolygon(ICommonWall wall);
    }
}
