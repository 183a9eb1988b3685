using System;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The entity type of a component item's component (the component item overview of part 182
    /// changes it).
    /// </summary>
    public partial class ComponentItemManagerBC
    {
        /// <summary>
        /// Makes the entity type the component's current one: its id and name. The change is
        /// saved with the component's item.
        /// </summary>
        public static void ChangeCurrentEntityType(Component component, global::LormeNix.EntityTypes.EntityType entityType)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            if (entityType == null)
            {
                throw new ArgumentNullException(nameof(entityType));
            }

            component.EntityTypeId = entityType.ID;
            component.EntityTypeName = entityType.Name;
        }
    }
}
