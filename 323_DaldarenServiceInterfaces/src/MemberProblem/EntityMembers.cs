using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared.DisplayProperties;

// The members of the entity core that part 107 reads from a member problem's entity, its job
// and its connections: only those it calls.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntity
    {
        /// <summary>
        /// The job that holds the entity.
        /// </summary>
        IJob ContainingJob { get; }
    }

    public abstract partial class EntityBase
    {
        /// <summary>
        /// The job among the entity's parents, or null.
        /// </summary>
        public IJob ContainingJob
        {
            get
            {
                for (IEntityParent p = Parent; p != null; p = (p as IEntity)?.Parent)
                {
                    if (p is IJob job)
                        return job;
                }
                return null;
            }
        }
    }

    public partial interface IJob
    {
        IEngineeringSetup EngineeringSetup { get; }
    }

    public partial interface IStructural
    {
        StructuralType StructureType { get; }

        /// <summary>
        /// The flags of the structural's sub-type (for an outlooker: sloped, blocking over a
        /// bottom cap, …).
        /// </summary>
        StructuralSubTypeFlag StructureSubTypeFlags { get; }

        /// <summary>
        /// Whether the structural bears on the ground.
        /// </summary>
        bool Earthed { get; }
    }

    public partial interface IConnectionManager
    {
        /// <summary>
        /// The connections in which the structural is the supported one.
        /// </summary>
        IEnumerable<IConnection> GetAllConnectionInvolvingSupported(IStructural supported);
    }

    public partial interface ITrussDesignData
    {
        TrussDesignStates TrussDesignState { get; }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of a kind, searched into the entities that hold entities when recursive.
        /// </summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<IEntity> entities, bool recursive)
        {
            return Walk(entities, recursive).OfType<T>();
        }

        /// <summary>
        /// Whether the entity is among the entities (or, when recursive, among the entities they
        /// hold).
        /// </summary>
        public static bool Contains(this IEnumerable<IEntity> entities, IEntity entity, bool recursive = false)
        {
            return Enumerable.Contains(Walk(entities, recursive), entity);
        }

        /// <summary>
        /// Whether an entity of the type is among the entities (or, when recursive, among the
        /// entities they hold).
        /// </summary>
        public static bool Contains(this IEnumerable<IEntity> entities, System.Type type, bool recursive = false)
        {
            return Walk(entities, recursive).Any(type.IsInstanceOfType);
        }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface ITrussTypingConnection
    {
        /// <summary>
        /// The entity that supports the truss in the connection.
        /// </summary>
        IStructural SupporterEntity { get; }
    }
}
