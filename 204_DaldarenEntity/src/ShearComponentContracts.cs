using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    // The contracts of a wall's shear components (shear panels and portals) and of the shear
    // members they hold, which no part declares: written from their callers in this part (the
    // wood shear panel and portal, the wall's weight and header supports) and parts 185 and 186.

    /// <summary>
    /// A shear component of a wall (a shear panel or a portal): where it lies along the wall, how it
    /// is drawn and switched, and the material each of its shear members is made of.
    /// </summary>
    public interface IShearComponent : IWallComponent, IEntityParent
    {
        void Extents(out float start, out float end);

        MaterialSelectionBase GetMaterial(IShearMember member);
    }

    /// <summary>A shear component whose members' materials may be substituted, kind by kind.</summary>
    public interface IMaterialSubstitutionShearComponent
    {
        void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial);
    }

    /// <summary>
    /// A member of a shear component: a box in the wall's elevation frame (x along the wall, y
    /// through it, z up) given by its eight corners, bottom ones 0 to 3 (0 and 1 on the face the
    /// box starts from, 0 at the start), top ones 4 to 7 above them.
    /// </summary>
    public interface IShearMember : IEntity
    {
        Point3D[] MemberPoints { get; }

        float GetStartOfMember();

        float GetEndOfMember();

        void AddPlanPrimitives(GroupPrimitive group, Mask colorMask, Mask switchMask, bool startsAtRightEnd, DrawingBufferArgs args);

        /// <summary>The member's face in elevation (x along the wall, y up).</summary>
        Polygon4 MemberPolygon { get; }

        /// <summary>The face in elevation, mirrored along its wall when mirrored.</summary>
        PolygonN ElevationPolygon(bool mirrored);

        /// <summary>The wall the member's component stands in.</summary>
        IWall ParentWall { get; }
    }

    /// <summary>A member at a side of a portal (a panel or a column).</summary>
    public interface IPortalChildMember : IEntity
    {
        Point3D[] MemberPoints { get; }

        float GetBottomHeightOfMember();

        float GetTopHeightOfMember();
    }

    /// <summary>A manufactured shear panel (of a shear panel component or a portal side).</summary>
    public interface IShearPanelMember : IShearMember, IPortalChildMember
    {
        new Point3D[] MemberPoints { get; }

        /// <summary>The panel's face in elevation (x along the wall, y up).</summary>
        Polygon4 MemberPolygon { get; }

        /// <summary>The middle of the panel along the wall.</summary>
        float Center { get; }

        /// <summary>Makes the panel a box of this size with its bottom start corner at the origin.</summary>
        void Create(float width, float thickness, float height);

        /// <summary>The panel's face in elevation, mirrored along the wall when the wall is seen from its end.</summary>
        PolygonN ElevationPolygon(bool mirrored);
    }

    /// <summary>A column at a side of a portal, built of the vertical members it holds.</summary>
    public interface IGenericColumnMember : IShearMember, IPortalChildMember, IEntityContainer
    {
        new Point3D[] MemberPoints { get; }
    }
}
