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

        /// <summary>
        /// The attributes that entities of any kind share, by which the dialog groups them.
        /// </summary>
        [Flags]
        public enum CommonFilterTypes
        {
            None = 0,
            /// <summary>The level the entity stands on, by its name.</summary>
            Level = 1,
            /// <summary>The entity's label text.</summary>
            Label = 2,
            AllAttributes = Level | Label
        }

        /// <summary>
        /// For each attribute asked for, a property set named after it ("Level", "Label") with one
        /// filter per value the entities have, holding the ids of the entities with that value, in
        /// the order the values first occur; an attribute no entity has gives no set.
        /// </summary>
        public static DialogSelectionFilter[] GetCommonSelectionFilters(CommonFilterTypes filterTypes, EntityCollection entities)
        {
            List<DialogSelectionFilter> sets = new List<DialogSelectionFilter>();
            if ((filterTypes & CommonFilterTypes.Level) != 0)
                AddCommonFilterSet(sets, "Level", entities, entity => entity.ContainingLevel?.Name);
            if ((filterTypes & CommonFilterTypes.Label) != 0)
                AddCommonFilterSet(sets, "Label", entities, entity => (entity as IEntityLabel)?.Label?.Text);
            return sets.ToArray();
        }

        private static void AddCommonFilterSet(List<DialogSelectionFilter> sets, string attributeName, EntityCollection entities, Func<IEntity, string> valueOf)
        {
            List<DialogSelectionFilter> filters = new List<DialogSelectionFilter>();
            Dictionary<string, DialogSelectionFilter> byValue = new Dictionary<string, DialogSelectionFilter>();
            if (entities != null)
            {
                foreach (IEntity entity in entities)
                {
                    string value = entity == null ? null : valueOf(entity);
                    if (string.IsNullOrEmpty(value))
                        continue;
                    if (!byValue.TryGetValue(value, out DialogSelectionFilter filter))
                    {
                        filter = new DialogSelectionFilter(value);
                        byValue.Add(value, filter);
                        filters.Add(filter);
                    }
                    filter.ids.Add(entity.ID);
                }
            }
            if (filters.Count == 0)
                return;
            DialogSelectionFilter set = new DialogSelectionFilter(DialogSelectionFilterType.PropertySet, attributeName);
            set.propertySetFilters = filters.ToArray();
            sets.Add(set);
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
