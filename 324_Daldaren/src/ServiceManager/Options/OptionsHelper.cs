using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties.Options;

// What the option dialogs show of a job's options (the option review grid command's select
// options dialog): no part held it; written from that call.
namespace Daldaren.ServiceManager.Options
{
    /// <summary>
    /// Helpers of the option commands.
    /// </summary>
    public static class OptionsHelper
    {
        /// <summary>
        /// The job's options as a tree to choose from: the option container at the root (itself a
        /// choice, the primary elevation, when includeContainer), its options below. Chosen are
        /// the ones chosen before, or, when none was, the active option (the container when none
        /// is active). Null for a job without options.
        /// </summary>
        public static DisplayExportOptionProperties GetExportProperties(IJob job, IOption activeOption, HashSet<Guid> previouslySelected, bool includeContainer)
        {
            IOptionContainer container = job?.OptionContainer;
            if (container == null)
                return null;
            bool chosenBefore = previouslySelected != null && previouslySelected.Count > 0;
            Func<IEntity, bool> chosen = entity => chosenBefore
                ? previouslySelected.Contains(entity.ID)
                : ReferenceEquals(entity, (IEntity)activeOption ?? container);

            var root = new DisplayExportOptionItem(includeContainer ? container : null, container.Properties?.PrimaryElevationName, includeContainer && chosen(container));
            AddOptions(root, container, chosen);
            return new DisplayExportOptionProperties(root);
        }

        private static void AddOptions(DisplayExportOptionItem item, IEntityParent parent, Func<IEntity, bool> chosen)
        {
            foreach (IOption option in parent.Entities.OfType<IOption>())
            {
                var child = new DisplayExportOptionItem(option, option.EntityName, chosen(option));
                item.Children.Add(child);
                AddOptions(child, option, chosen);
            }
        }
    }
}
