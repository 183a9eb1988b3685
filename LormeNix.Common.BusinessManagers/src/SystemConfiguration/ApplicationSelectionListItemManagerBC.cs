using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager of the application selection list items.
    /// </summary>
    public class ApplicationSelectionListItemManagerBC : RootEntityManagerBC<ApplicationSelectionListItem, ApplicationSelectionListItemManagerBC>
    {
        /// <summary>
        /// The value of a loaded item; null when the item is not loaded (its category's items come
        /// in through GetByParent).
        /// </summary>
        public string GetApplicationSelectionListValue(Guid id)
        {
            return Lookup(id)?.Value;
        }

        /// <summary>
        /// An item holds no child entities.
        /// </summary>
        protected override bool Realize(ApplicationSelectionListItem entity)
        {
            return true;
        }
    }
}
