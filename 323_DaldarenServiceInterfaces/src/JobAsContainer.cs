// What the PDF trace commands (part 212) call of the job and of an entity's parent.
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The job holds entities as a level does: a trace can be assigned to the job itself.
    /// </summary>
    public partial interface IJob : IEntityContainer
    {
    }

    public static class EntityParentExtensions
    {
        /// <summary>
        /// Deletes the entity from the parent that holds it and tells the parent so (its views
        /// drop the entity); false when the parent holds no such entity.
        /// </summary>
        public static bool InitiateEntityDelete(this IEntityParent parent, IEntity entity)
        {
            IEntityContainer container = parent as IEntityContainer;
            if (container == null || !container.RemoveEntity(entity))
                return false;
            parent.EntityChanged(entity, EntityChangeType.RemovedSubEntity);
            return true;
        }
    }
}
