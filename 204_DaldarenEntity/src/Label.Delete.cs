using Daldaren.ServiceInterfaces;

// A label deleted as an entity (ISimpleModify): part 088's framing managers delete a truss's label
// this way before its labeler gives it a new one.
namespace Daldaren.Entity
{
    public partial class Label : ISimpleModify
    {
        /// <summary>
        /// Deletes the label: its parent (the entity it labels) hears that it is gone. A label stands
        /// in no container, so there is nothing to take it out of.
        /// </summary>
        public bool Delete()
        {
            Parent?.EntityRemoved(this);
            return true;
        }
    }
}
