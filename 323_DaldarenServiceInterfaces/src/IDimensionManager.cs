// The dimension manager as the reports call it (part 186), which no part holds: written from its
// callers.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job's manager of dimensions: it hands out an entity's complete automatic dimensions (the
    /// container of its auto dimension profile).
    /// </summary>
    public interface IDimensionManager : IEntityManager
    {
        /// <summary>
        /// The complete automatic dimensions of the entity (a wall): the container of its auto
        /// dimension profile.
        /// </summary>
        IEntity GetCompleteAutoDimensionForEntity(IEntity entity);

        /// <summary>
        /// The auto dimensions made for the entity in the kind of view (its profile's container,
        /// holding the dimensions); null when the entity has no auto dimension profile there.
        /// </summary>
        Daldaren.ServiceInterfaces.AutoDimension.IContainAutoDimensionProfile GetAutoDimensionsForEntity(IEntity entity, Daldaren.Shared.ViewType viewType);
    }
}
