/*
 * Pairs a long identifier with a Component in a sealed holder whose public fields remain writable
 * after construction.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    public sealed class ComponentListItem
    {
        public long ComponentItemId;
        public Component ComponentItem;

        /// <summary>
        /// Stores both arguments as given, without null or range checks.
        /// </summary>
        public ComponentListItem(long componentItemId, Component componentItem)
        {
            ComponentItemId = componentItemId;
            ComponentItem = componentItem;
        }
    }
}
