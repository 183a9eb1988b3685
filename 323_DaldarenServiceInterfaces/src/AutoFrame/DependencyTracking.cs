using System.Collections.Generic;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.Shared;

// What an entity that depends on others answers, and the map of replaced dependencies, which no part
// declares (written from the auto-frame and fill-gap entities of part 004).
namespace Daldaren.ServiceInterfaces.DependencyTracking
{
    /// <summary>
    /// What replacing an entity's dependencies came to.
    /// </summary>
    public enum DependencyReplacementResult
    {
        Unchanged,
        Continue,
        NotFound,
        InvalidDependency,
        NoValidDependency
    }

    /// <summary>
    /// The entities that stand in for others (after a copy or a paste): each old one to its new one.
    /// </summary>
    public class DependencyMap
    {
        private readonly Dictionary<object, object> replacements = new Dictionary<object, object>();

        public void Add(object oldDependency, object newDependency)
        {
            replacements[oldDependency] = newDependency;
        }

        public bool Contains(object oldDependency)
        {
            return oldDependency != null && replacements.ContainsKey(oldDependency);
        }

        public object this[object oldDependency]
        {
            get { return replacements[oldDependency]; }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    // An entity of the model (part 088's gable framing manager tells the changed one's parent).
    public partial interface IDependOnOthers : IEntity
    {
        /// <summary>
        /// The entities this one depends on.
        /// </summary>
        IEntity[] Dependencies { get; }

        /// <summary>
        /// Whether the entity changed with the changes of the entities it depends on.
        /// </summary>
        bool DependenciesChanged(IEntityChangeToken[] changes);

        DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap);
    }

    public partial interface IJob
    {
        /// <summary>
        /// Deletes the entity from the job (with what depends on it); false when it is not deleted.
        /// </summary>
        bool InitiateEntityDelete(IEntity entity);
    }

    /// <summary>
    /// The short forms in which entities tell their parent of a change.
    /// </summary>
    public static class EntityParentNotifications
    {
        /// <summary>
        /// Tells the parent that the entity changed.
        /// </summary>
        public static void EntityChanged(this IEntityParent parent, IEntity entity)
        {
            parent.EntityChanged(entity, EntityChangeType.UPDATE);
        }

        /// <summary>
        /// Tells the parent that the entity was added to it.
        /// </summary>
        public static void EntityAdded(this IEntityParent parent, IEntity entity)
        {
            parent.EntityChanged(entity, EntityChangeType.Add);
        }

        /// <summary>
        /// Tells the parent that the entity is no longer one of its own.
        /// </summary>
        public static void EntityRemoved(this IEntityParent parent, IEntity entity)
        {
            parent.EntityChanged(entity, EntityChangeType.RemovedSubEntity);
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that goes into the TBK export (auto-frame and fill-gap sets, part 004; walls and
    /// openings, part 204); no caller reads a member of it.
    /// </summary>
    public interface IExportTBK
    {
    }
}
