using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using IEntity = Daldaren.ServiceInterfaces.IEntity;

namespace Daldaren.Entity
{
    /// <summary>
    /// The edge sheathing holds its label (the label's parent is the sheathing): it gives the label
    /// as its entity, and passes the label's changes on to its own parent as changes of itself.
    /// </summary>
    partial class EdgeSheathing : IEntityParent
    {
        /// <summary>The sheathing's label, when it has one.</summary>
        public IEnumerable<IEntity> Entities
        {
            get
            {
                if (Label != null)
                {
                    yield return Label;
                }
            }
        }

        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            Parent?.EntityChanged(this, changeType);
        }
    }
}
