namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A group of entities picked as one object: a click on a child selects the block.
    /// </summary>
    public partial interface IObjectBlock : IEntity
    {
    }
}

namespace Daldaren.ServiceInterfaces.BillOfMaterials.Elements
{
    /// <summary>
    /// An element: its children are handled by the element's own process, not by theirs.
    /// </summary>
    public interface IElementEntity
    {
    }

    /// <summary>
    /// The children of an element-aware entity that layering goes through.
    /// </summary>
    public static class ElementChildExtender
    {
        /// <summary>The entity's own children; none when it holds no entities.</summary>
        public static EntityCollection GetChildEntityCollection(IEntity entity)
        {
            IEntityParent parent = entity as IEntityParent;
            return parent != null && parent.Entities != null ? new EntityCollection(parent.Entities) : new EntityCollection();
        }
    }
}
