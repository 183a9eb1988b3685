using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// A component of a wood wall (studs, plates, junctions, openings, shear components, ...): a
    /// wall component holding the members it builds, the side of the wall it is built on, the
    /// material of its members of one type, the regions of the wall's elevation it takes and may
    /// build in, where it lies along the wall and when it is fabricated, and how it meets the other
    /// components.
    /// </summary>
    public interface IWoodWallComponent : IEntity, IWallComponent, IBelongInWall, IEntityContainer, IFindExtents, LormeNix.Settings.ISupportedModes
    {
        /// <summary>The wall the component stands in (the one both IWallComponent and IBelongInWall give).</summary>
        new IWall ParentWall { get; }

        /// <summary>Takes the user's design marks off the component's members of the given kinds (the
        /// wall asks each of its components so when those kinds' design settings change).</summary>
        void RemoveUserDesignableEntities(System.Collections.Generic.List<Daldaren.Shared.DisplayProperties.DesignMembersProperties.MemberType> changedTypes);

        bool BuildOnPrimary { get; set; }

        /// <summary>Whether a wall break may split the component (the wall's break checks read it).</summary>
        bool CanBeBroken { get; }

        /// <summary>Whether an automatic wall break may split it.</summary>
        bool CanBeAutoBroken { get; }

        /// <summary>Whether the user has edited the component's members (the wall's rebuilds keep them).</summary>
        new bool UserModified { get; set; }

        void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial);

        Region2DCollection Regions { get; }

        /// <summary>The wall's regions the component may build in (set anew when the wall's change).</summary>
        Region2DCollection AvailableRegions { get; set; }

        Region2DCollection MaterialRegions { get; }

        Region2DCollection UserModifiedRegions { get; }

        Region2DCollection InterferenceDetectionRegions { get; }

        void ClearInterferenceDetectionCache();

        bool InterferesWith(IWoodWallComponent otherComponent, out EntityCollection interferenceOccurences);

        bool BreakLocationCheck(float xLocation);

        void Shift(float distance);

        int SortValue { get; }

        int LateFabricationSortValue { get; }

        bool LateFabricationFlag { get; }

        DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args);

        void Clear();

        bool UserModifiedDesignableEntitiesExist();

        void ClearUserModifiedDesignableEntities();

        void CheckUserModifiedDesignableEntities();

        void CheckNonStructuralDesignableEntities();

        /// <summary>The line of the component the entity segment picks (a sheet zone's or brickwork's face).</summary>
        LineSeg3D LineSegment(EntitySegment entitySegment);
    }
}
