// The job's set grouping (truss sets) as part 088's auto-frame reaches it: found among the job's
// managers as IGroupingManager, asked for its truss set generator to take an entity out of its set.
// Written from that caller, with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A manager of the job's groupings of entities.
    /// </summary>
    public interface IGroupingManager
    {
    }

    /// <summary>
    /// The grouping manager that keeps the job's truss sets.
    /// </summary>
    public interface ISetGroupingManager : IGroupingManager
    {
        /// <summary>
        /// What makes and changes the truss sets.
        /// </summary>
        ITrussSetGenerator TrussSetGenerator { get; }
    }

    /// <summary>
    /// Makes and changes the job's truss sets.
    /// </summary>
    public interface ITrussSetGenerator
    {
        /// <summary>
        /// Takes the entity out of the truss set it is in.
        /// </summary>
        void RemoveFromSet(ITrussSetGroupingEntity entity, IJobPortalEx jobPortal);
    }

    public partial interface ITrussSetGroupingEntity
    {
        /// <summary>
        /// Whether the entity belongs to a truss set.
        /// </summary>
        bool IsInTrussSet { get; }
    }
}
