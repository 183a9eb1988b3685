using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The floor truss contracts that no part declares: written from part 006's floor truss, which
// implements them, with only the members its files call through them (IFloorTruss's heel heights
// and plies, which part 207 reads, stand in Daldaren/Entity/IFloorTruss.cs). Parts 170, 171, 185, 186
// and 207 name IFloorTruss too, so it stands here, beside ITruss.
namespace Daldaren.Entity
{
    /// <summary>
    /// A floor truss of the model.
    /// </summary>
    public partial interface IFloorTruss : IStructural
    {
        /// <summary>
        /// The truss's length along its reference segment.
        /// </summary>
        float Span { get; }

        /// <summary>
        /// Cuts one end (0 the start, 1 the end) of the truss to the line.
        /// </summary>
        void TrimToLine(LineEq line, int end);

        /// <summary>
        /// Takes the detail off the truss.
        /// </summary>
        void RemoveFloorTrussDetail(IFloorTrussDetail detail);
    }

    /// <summary>
    /// A detail of a floor truss, held among its entities.
    /// </summary>
    public interface IFloorTrussDetail : IEntity
    {
        /// <summary>
        /// The structural whose connection makes the detail (the support, the strongback, the
        /// keyed truss), or null.
        /// </summary>
        IStructural ConnectionObject { get; }

        /// <summary>
        /// The floor that holds the detail's truss.
        /// </summary>
        IFloorContainer ParentFloor { get; }

        IDetailTrussDetailProperty Properties { get; set; }

        /// <summary>
        /// The detail's centre in plan.
        /// </summary>
        FPoint Location { get; }

        float Width { get; }
    }

    /// <summary>
    /// A key detail: half of the key between two floor trusses, paired with the other truss's half.
    /// </summary>
    public interface IKeyDetail : IFloorTrussDetail
    {
        IKeyDetail CorrespondingKeyDetail { get; set; }
    }
}
