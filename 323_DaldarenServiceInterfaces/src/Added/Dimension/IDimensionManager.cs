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
        IEntity GetCompleteAutoDimensionForEntity(IAutoDimensionable entity);
    }
}
