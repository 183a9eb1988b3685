using System;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.EntityTypes;

namespace Daldaren.Entity
{
    /// <summary>
    /// A component of a wood wall whose extents the wall checks against its own ends when it is
    /// shortened or its ends are refound (an opening, a header, critical studs, ...).
    /// </summary>
    public interface INeedWallBoundaryValidation
    {
        /// <summary>The component asks for the check now.</summary>
        bool NeedsValidation { get; }

        /// <summary>Its extents along the wall.</summary>
        void Extents(out float start, out float end);
    }

    /// <summary>A part of a simple wall that may be shifted along it in some views.</summary>
    public interface IShiftInSimpleWall
    {
        bool ShiftEnabled(ViewType viewType);
    }

    /// <summary>A marker: the entity is a part of a simple wall (a header that stands in one).</summary>
    public interface IBelongInSimpleWall
    {
        /// <summary>A copy of the part for another wall (null when it is not copied).</summary>
        Daldaren.ServiceInterfaces.IEntity CreateCopy();
    }

    /// <summary>A part held by a wall component that its holder clears when it rebuilds (its
    /// members only, when the part itself stays).</summary>
    public interface IWallSubComponent
    {
        void Clear();

        void ClearMembers();
    }

    /// <summary>
    /// The stand-in layer of sheathing a wall keeps for a thickness its sheathing settings do not
    /// draw, so that the walls that meet it find its face; it keeps the thickness it had before.
    /// It is a structural (its face, heights and personality are what the meeting walls read).
    /// </summary>
    public interface IFakeSheathing : IEntity, IStructural
    {
        float Thickness { get; }

        float PrevThickness { get; }

        void UpdateThickness(float inThickness);
    }

    /// <summary>The sheathing along an exterior wall's end, labelled as it is made.</summary>
    public interface IEdgeSheathing : IEntity
    {
        void CreateLabel();
    }

    /// <summary>A marker: an opening assembly made of openings merged into one.</summary>
    public interface IMergedOpeningAssembly : IOpeningAssembly
    {
    }

    /// <summary>A marker: an entity whose materials are an opening's (its framing, header and
    /// sill).</summary>
    public interface IOpeningMaterialEntity
    {
    }

    /// <summary>
    /// A member of a component that the user marked as added or as not structural, kept by its
    /// designable member kind and outline so the mark finds the member again after the
    /// component is rebuilt.
    /// </summary>
    [Serializable]
    public sealed class DesignableMarkedEntity
    {
        public DesignableMarkedEntity(EntityTypeMember entityMemberType, PolygonN polygon, bool added)
        {
            EntityMemberType = entityMemberType;
            Polygon = polygon;
            Added = added;
        }

        public EntityTypeMember EntityMemberType { get; }

        /// <summary>The member's outline; it follows the component when the component is mirrored.</summary>
        public PolygonN Polygon { get; set; }

        /// <summary>Added by the user (or, in the list of marks, not structural).</summary>
        public bool Added { get; }
    }
}
