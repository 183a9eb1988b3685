using System;
using Daldaren.Shared;

// The containers a dimension looks up through its parents, and the entity kinds that are
// dimensioned automatically (part 196's callers; parts 004, 087, 204 name the kinds too).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A scratch pad: a container of entities being worked on outside the model.
    /// </summary>
    public partial interface IScratchPad
    {
    }

    /// <summary>
    /// A container that decides the lines its picked dimensions are drawn with.
    /// </summary>
    public interface IDimensionContainer
    {
        /// <summary>
        /// The mask of the dimensions held by the entity.
        /// </summary>
        Mask GetDimensionContainerMask(IEntity entity);
    }

    public abstract partial class EntityBase
    {
        /// <summary>
        /// The nearest entity above this one that is of the type; null when none is.
        /// </summary>
        public IEntityParent FindParent(Type type)
        {
            for (IEntityParent parent = Parent; parent != null; parent = (parent as IEntity)?.Parent)
            {
                if (type.IsInstanceOfType(parent))
                    return parent;
            }
            return null;
        }
    }
}

namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// The kind of an automatically dimensioned entity.
    /// </summary>
    public enum AutoDimensionEntityType
    {
        WoodWall,
        Header,
        FloorTruss,
        NonReportingTruss
    }
}
