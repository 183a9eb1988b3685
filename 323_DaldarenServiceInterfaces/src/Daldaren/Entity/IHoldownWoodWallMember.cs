using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A holdown held by a holdown assembly of a wood wall: where it stands and which way it faces,
    /// the area it takes in the wall's elevation, its material, whether it hangs from the top plate,
    /// and the moves its assembly makes to it.
    /// </summary>
    public partial interface IHoldownWoodWallMember : IEntity, IExternalWoodWallMember
    {
        /// <summary>True when the holdown hangs from the top plate.</summary>
        bool Inverted { get; }

        Point3D Location { get; }

        /// <summary>A point beside the location, on the side the holdown faces.</summary>
        Point3D Direction { get; }

        /// <summary>The area the holdown takes in the wall's elevation.</summary>
        PolygonN HoldownRegionPolygon { get; }

        NonDesignMaterialSelection HoldownMaterial { get; }

        /// <summary>Takes the holdown settings held by the given display properties.</summary>
        void SetDisplayProperties(LormeNix.DisplayProperties.DisplayPropertiesBase propertiesToApply);

        /// <summary>Turns the holdown to face the other way (its wall was mirrored).</summary>
        void MirrorHoldown();

        /// <summary>Moves the holdown along its wall.</summary>
        void ShiftHorizontally(float distance);
    }
}
