using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    // Read through the drawing contract by the views and the dimension containers (parts 020, 196);
    // every entity that draws has it from the entities' base.
    public partial interface IDraw
    {
        ViewType ViewsNotValidForDrawing { get; }
    }

    public abstract partial class EntityBase
    {
        /// <summary>
        /// A change of an entity this one holds (its label, a child) is a change of this entity,
        /// told to its parent.
        /// </summary>
        public virtual void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            if (Parent != null)
            {
                Parent.EntityChanged(this, changeType);
            }
        }
    }
}
