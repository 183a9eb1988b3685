using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    /// <summary>
    /// Model item wrapping a truss with its plan outline and design connection state.
    /// </summary>
    public interface IModelTruss : IModelEntityItem, IEntityItem
    {
        LormeNix.TrussBase.ITruss Truss { get; }
        Polygon2D PlanPolygon { get; }
        DesignConnectionState ConnectionState { get; }
        /// <summary>
        /// The id by which the entity manager's truss lists name the truss.
        /// </summary>
        string EntityManagerId { get; }
    }
}
