using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces.Accessory;

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// What a truss gives of its profile, its zones and its holes (part 204's truss header
    /// implements them).
    /// </summary>
    public partial interface IBasicTruss
    {
        /// <summary>Orders this truss against another by their mechanical zones.</summary>
        int CompareMechanicalZones(IBasicTruss otherTruss);

        /// <summary>Orders this truss against another by their hoist zones.</summary>
        int CompareHoistZones(IBasicTruss otherTruss);

        /// <summary>The top chord's profile, as segments with no vertical or repeated ones.</summary>
        LineSegArray TopChordProfileSegments { get; }

        /// <summary>The bottom chord's profile, as segments with no vertical or repeated ones.</summary>
        LineSegArray BottomChordProfileSegments { get; }

        FPointArray TopProfilePoints { get; }

        FPointArray BottomProfilePoints { get; }

        /// <summary>Whether the truss has holes through it (for services).</summary>
        bool HasHoles { get; }

        float HoleSize { get; }

        int NumberOfHoles { get; }

        /// <summary>The side the mesh over the holes is on.</summary>
        MeshLocation MeshLocation { get; }

        /// <summary>The material of the mesh over the holes; null when there is none.</summary>
        MaterialSelectionBase HoleMeshMaterial { get; }
    }
}
