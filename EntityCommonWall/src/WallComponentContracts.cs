using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// An opening of a wall as the wall lists it (part 204's wall gives its openings by it): its
    /// extents along the wall and up it, the header it may share with other openings (the one that
    /// holds it lists those that depend on it), and its shift into another wall, which the wall's
    /// break and merge distributors read.
    /// </summary>
    public interface IOpeningInformation
    {
        bool ContainSharedHeader { get; }

        EntityCollection DependentOpenings { get; }

        void GetOpeningExtents(out float start, out float end, out float top, out float bottom);

        void TranslatePositionIntoNewWall(float distance, bool reversed);
    }

    /// <summary>
    /// A shear panel in a wall (part 204's wood one; parts 185 and 186 find them in a wall's
    /// entities): the settings it was built from.
    /// </summary>
    public interface IShearPanelComponent : IEntity, IEntityLabel
    {
        ShearPanelProperties Properties { get; }

        /// <summary>The header's length along the wall.</summary>
        float HeaderWidth { get; }
    }

    /// <summary>
    /// A portal in a wall (part 204's wood one; part 186's reports and 204's beam pockets find them
    /// among a wall's entities and read their children): the settings it was built from.
    /// </summary>
    public interface IPortalComponent : IEntityParent, IEntity, IEntityLabel
    {
        PortalProperties Properties { get; }

        /// <summary>The portal's members: its side members (left first), then its beam pockets.</summary>
        EntityCollection InternalEntities { get; }

        /// <summary>The wall the portal stands in.</summary>
        IWall ParentWall { get; }

        /// <summary>The segment of the opening the portal spans, along the wall.</summary>
        LineSeg OpeningSegment { get; }

        /// <summary>The header's length along the wall.</summary>
        float HeaderWidth { get; }
    }

    /// <summary>
    /// A framing member of a wall as the wall's components and the reports see it (parts 021, 185,
    /// 186, 204 and 283): its kind and settings, where it lies in the wall's elevation and how
    /// long it is.
    /// </summary>
    public partial interface IWallMember
    {
        /// <summary>The settings the member is made from (a change replaces them).</summary>
        WallMemberProperties Properties { get; set; }

        MemberType Type { get; }

        FPoint Start { get; }

        FPoint End { get; }

        bool IsVertical { get; }

        float SmallestX { get; }

        float GreatestX { get; }

        float BottomHeight { get; }

        void XExtents(out float start, out float end);

        float LongestLength();

        /// <summary>The wall the member stands in.</summary>
        IWall ParentWall { get; }
    }
}
