using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// One entry of the selection filter dialog: the entities it selects, or, for a property set,
    /// the sub-filters it groups.
    /// </summary>
    public class DialogSelectionFilter
    {
        public enum DialogSelectionFilterType
        {
            EntityIDs,
            PropertySet
        }

        public List<Guid> ids = new List<Guid>();
        public DialogSelectionFilter[] propertySetFilters;

        public DialogSelectionFilter(string displayName)
            : this(DialogSelectionFilterType.EntityIDs, displayName)
        {
        }

        public DialogSelectionFilter(DialogSelectionFilterType filterType, string displayName)
        {
            FilterType = filterType;
            DisplayName = displayName;
        }

        public DialogSelectionFilterType FilterType { get; }

        public string DisplayName { get; }

        /// <summary>
        /// The filter every manager offers for a type: all the job's entities of the type, under
        /// the manager's name.
        /// </summary>
        public static DialogSelectionFilter[] GetDefaultSelectionFilters(EntityManagerBase manager, Type entityType)
        {
            DialogSelectionFilter filter = new DialogSelectionFilter(manager.GetFriendlyName());
            foreach (IEntity entity in manager.JobPortal.Job.GetAllEntitiesOfType(entityType, true))
                filter.ids.Add(entity.ID);
            return new DialogSelectionFilter[] { filter };
        }
    }

    /// <summary>
    /// A manager that gives the selection filter dialog its own filters for a type.
    /// </summary>
    public interface IManageSelectionFilters
    {
        DialogSelectionFilter[] GetSelectionFilters(Type entityType);
    }

    /// <summary>
    /// A manager that groups a type under another type and name in the selection filter dialog.
    /// </summary>
    public interface IManageCustomSelectionFilters
    {
        string GetSelectionFilterAlternateDisplayName(Type entityType);

        Type GetSelectionFilterAlternateType(Type entityType);
    }
}
