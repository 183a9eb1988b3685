using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The site setup dialog's save (part 182): the sites as they were loaded against the sites as
    /// edited; the ones added are inserted, the ones left out deleted and the ones changed updated,
    /// in one save.
    /// </summary>
    public partial class SiteManagerBC
    {
        public List<BrokenRule> UpdateSiteChanges(EntityCollection<Site> originalSites, EntityCollection<Site> sites)
        {
            return SiteAndOrientationChanges.Save(originalSites, sites, Cache, UpdateChanges);
        }
    }

    /// <summary>
    /// The orientation setup dialog's save (part 182), as <see cref="SiteManagerBC.UpdateSiteChanges"/>
    /// saves the sites.
    /// </summary>
    public partial class OrientationManagerBC
    {
        public List<BrokenRule> UpdateOrientationChanges(EntityCollection<OrientationDefinition> originalDefinitions, EntityCollection<OrientationDefinition> definitions)
        {
            return SiteAndOrientationChanges.Save(originalDefinitions, definitions, Cache, UpdateChanges);
        }
    }

    internal static class SiteAndOrientationChanges
    {
        /// <summary>
        /// The changes that turn the original collection into the edited one, saved through the
        /// manager; no rule is broken where nothing changed.
        /// </summary>
        internal static List<BrokenRule> Save<TEntity>(EntityCollection<TEntity> original, EntityCollection<TEntity> modified, IReadOnlyEntityCache cache,
            Func<IEnumerable<ChangedEntity>, IDataContext, List<BrokenRule>> updateChanges)
            where TEntity : BaseEntity
        {
            if (original == null)
            {
                throw new ArgumentNullException(nameof(original));
            }

            if (modified == null)
            {
                throw new ArgumentNullException(nameof(modified));
            }

            ChangedEntity[] changes = ManagerBCHelper.GetChanges(original, modified, cache);
            return changes.Any() ? updateChanges(changes, null) : new List<BrokenRule>();
        }
    }
}
