using Daldaren.ServiceInterfaces;

// What part 020's job tree and truss synchronization list read of a recorded change: the changed
// entity's name, and whether the change alters what the tree holds (written from those callers;
// no part declares them).
namespace Daldaren.ServiceManager
{
    public partial class EntityChangeNode
    {
        /// <summary>
        /// The changed entity's name (empty when the change names no entity).
        /// </summary>
        public string EntityName
        {
            get { return EntityChanged?.EntityName ?? string.Empty; }
        }

        /// <summary>
        /// Whether the views and the job tree are drawn anew for the change: an entity was added or
        /// deleted (a changed entity's node is updated in place).
        /// </summary>
        public bool RequiresRedraw
        {
            get { return ActionChanged != EntityAction.Changed; }
        }
    }
}
