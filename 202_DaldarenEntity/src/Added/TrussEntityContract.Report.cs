using Daldaren.Materials;
using Daldaren.ServiceInterfaces.Accessory;

namespace Daldaren.Entity
{
    // The truss's holes, height and top chord test as part 186's truss report reads them off the entity
    // truss (the roof truss holds them already).
    public partial interface ITruss
    {
        /// <summary>
        /// Whether the truss has holes cut in it.
        /// </summary>
        bool HasHoles { get; }

        /// <summary>
        /// The size of the truss's holes.
        /// </summary>
        float HoleSize { get; }

        /// <summary>
        /// The number of holes in the truss.
        /// </summary>
        int NumberOfHoles { get; }

        /// <summary>
        /// Where the mesh of the truss's holes lies.
        /// </summary>
        MeshLocation MeshLocation { get; }

        /// <summary>
        /// The material of the mesh over the truss's holes.
        /// </summary>
        MaterialSelectionBase HoleMeshMaterial { get; }

        /// <summary>
        /// The truss's height, from its lower heel to its top.
        /// </summary>
        float Height();

        /// <summary>
        /// Whether the truss has a top chord.
        /// </summary>
        bool HasTC();
    }
}
