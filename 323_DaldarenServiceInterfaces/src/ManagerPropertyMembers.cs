using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;

// The managers' members that part 332's property checks call (written from their callers; no part
// declares them).
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A set of advanced display properties a manager gives for an entity (beside its own).
    /// </summary>
    public class AdvancedDisplayPropertiesData
    {
        public AdvancedDisplayPropertiesData(DisplayPropertiesBase displayProps)
        {
            DisplayProps = displayProps;
        }

        public DisplayPropertiesBase DisplayProps { get; }
    }

    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// Selects the group of the entity for its grouped display properties; false for a manager
        /// that groups none.
        /// </summary>
        public virtual bool TryGroupDisplayPropertiesEntity(IEntity entity)
        {
            return false;
        }

        /// <summary>
        /// The advanced display properties of the entity (none for a manager that gives none).
        /// </summary>
        public virtual IEnumerable<AdvancedDisplayPropertiesData> GetAdvancedDisplayProperties(IEntity entity)
        {
            return Enumerable.Empty<AdvancedDisplayPropertiesData>();
        }

        /// <summary>
        /// The advanced display properties of the group selected (none for a manager that groups none).
        /// </summary>
        public virtual IEnumerable<AdvancedDisplayPropertiesData> GetGroupedAdvancedDisplayPropertiesData()
        {
            return Enumerable.Empty<AdvancedDisplayPropertiesData>();
        }
    }

    public partial class EntityManagers
    {
        /// <summary>
        /// The managers that manage the entity.
        /// </summary>
        public IList<EntityManagerBase> GetManagersForEntity(IEntity entity)
        {
            return this.OfType<EntityManagerBase>().Where(manager => manager.IsMyEntity(entity)).ToList();
        }
    }
}
