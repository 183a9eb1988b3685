// The non-modelled solids' contracts (no part declares them): written from part 087's callers,
// with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of a non-modelled solid.
    /// </summary>
    public enum NonModeledSolidType
    {
        Beam,
        FloorJoist,
        RoofBeam,
        RoofJoist
    }

    /// <summary>
    /// The member type a solid is designed as; a member that has none answers null.
    /// </summary>
    public enum DesignMemberType
    {
        FloorBeam,
        FloorNonModeledJoist,
        RoofBeam,
        RoofNonModeledJoist
    }

    /// <summary>
    /// The display properties of a non-modelled beam or joist.
    /// </summary>
    public interface INonModeledSolidProperties
    {
        /// <summary>
        /// Whether the selected material is Boise's, whose members take the job's ply-to-ply
        /// settings.
        /// </summary>
        bool IsBoiseMaterial { get; }

        Daldaren.Shared.DisplayProperties.PlyToPlyLaminationProperties NonModeledSolidPlyToPlyLaminationProperties { get; }
    }

    /// <summary>
    /// The display properties of a non-modelled floor joist.
    /// </summary>
    public interface INonModeledFloorJoistProperties : INonModeledSolidProperties
    {
    }

    /// <summary>
    /// A beam or joist that is not modelled as a truss.
    /// </summary>
    public interface INonModeledSolid
    {
    }

    /// <summary>
    /// A non-modelled floor joist.
    /// </summary>
    public interface INonModeledFloorJoist : INonModeledSolid
    {
        INonModeledFloorJoistProperties JoistProperties { get; }
    }
}
