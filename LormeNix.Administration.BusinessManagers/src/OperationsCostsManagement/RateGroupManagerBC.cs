using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of rate groups: a group is a markup or a discount group by its type
    /// (the markup or discount rate type item) and belongs to a rate group block.
    /// </summary>
    public class RateGroupManagerBC : RootEntityManagerBC<RateGroup, RateGroupManagerBC>
    {
        protected override bool Realize(RateGroup entity)
        {
            return true;
        }

        /// <summary>
        /// A blank entry (no group) and the active markup groups that the organization sees, by name.
        /// </summary>
        public ICollectionView GetActiveMarkupGroupsWithBlankItem(IOrganization organization)
        {
            return WithBlankItem(GetActiveGroups(organization, ApplicationSelectionListItemType.Markup));
        }

        /// <summary>
        /// A blank entry (no group) and the active discount groups that the organization sees, by name.
        /// </summary>
        public ICollectionView GetActiveDiscountGroupsWithBlankItem(IOrganization organization)
        {
            return WithBlankItem(GetActiveGroups(organization, ApplicationSelectionListItemType.Discount));
        }

        /// <summary>
        /// The ids and names of the active markup groups that the organization sees, by name.
        /// </summary>
        public IEnumerable<IdValuePair> GetActiveMarkupGroupNames(IOrganization organization)
        {
            return GetActiveGroups(organization, ApplicationSelectionListItemType.Markup).Select(g => new IdValuePair(g.Id, g.Name)).ToList();
        }

        /// <summary>
        /// The ids and names of the active discount groups that the organization sees, by name.
        /// </summary>
        public IEnumerable<IdValuePair> GetActiveDiscountGroupNames(IOrganization organization)
        {
            return GetActiveGroups(organization, ApplicationSelectionListItemType.Discount).Select(g => new IdValuePair(g.Id, g.Name)).ToList();
        }

        /// <summary>
        /// The groups of the block whose type is the given rate type item, by name.
        /// </summary>
        public ListCollectionView GetRateGroupsByBlockAndType(IConfigurationBlock block, ApplicationSelectionListItem rateGroupType)
        {
            var groups = block == null || rateGroupType == null
                ? new List<RateGroup>()
                : GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<RateGroup>().Where(g => g.TypeId == rateGroupType.Id).OrderBy(g => g.Name).ToList();
            return new ListCollectionView(groups);
        }

        private IEnumerable<RateGroup> GetActiveGroups(IOrganization organization, ApplicationSelectionListItemType rateGroupType)
        {
            var typeItem = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>().GetApplicationSelectionListItem(rateGroupType);
            var block = GetNearestBlock(organization);
            if (block == null || typeItem == null)
            {
                return Enumerable.Empty<RateGroup>();
            }

            return GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<RateGroup>().Where(g => g.IsActive && g.TypeId == typeItem.Id).OrderBy(g => g.Name).ToList();
        }

        /// <summary>
        /// The rate group block of the organization, else of the nearest organization above it.
        /// </summary>
        /// <summary>
        /// The stored rate groups that an effective date of theirs gives the rate type, by name.
        /// </summary>
        public ListCollectionView GetRateGroupsByRateType(RateType rateType)
        {
            return new ListCollectionView(GroupsUsing(GetAllItems(), rateType));
        }

        /// <summary>
        /// The rate groups already loaded (the manager's cache) that an effective date of theirs gives
        /// the rate type, by name.
        /// </summary>
        public ListCollectionView GetCacheRateGroupsCollectionViewByRateType(RateType rateType)
        {
            return new ListCollectionView(GroupsUsing(Loaded(), rateType));
        }

        /// <summary>
        /// Brings the loaded rate groups of the configuration block up to date with the database.
        /// </summary>
        public void RefreshRateGroups(IAdminSyncManager syncManager, IConfigurationBlock block)
        {
            if (block == null)
            {
                return;
            }
            IList<RateGroup> groups = Loaded().Where(group => group.ConfigurationBlockId == block.Id).ToList();
            LormeNix.Common.Sync.RefreshHelper.RefreshCollectionNotInParentEntity(groups, block.Id, typeof(ConfigurationBlock), syncManager, true);
        }

        private static List<RateGroup> GroupsUsing(IEnumerable<RateGroup> groups, RateType rateType)
        {
            return groups.Where(group => group.EffectiveDates.Any(date => date.RateGroupEffectiveDateTypes.Any(type => type.RateTypeId == rateType.Id)))
                .OrderBy(group => group.Name).ToList();
        }

        /// <summary>
        /// The rateGroups already loaded (the manager's cache).
        /// </summary>
        private IEnumerable<RateGroup> Loaded()
        {
            foreach (RateGroup group in Cache)
            {
                yield return group;
            }
        }

        internal static ConfigurationBlock GetNearestBlock(IOrganization organization)
        {
            for (var org = organization; org != null; org = org.Parent)
            {
                var block = ConfigurationBlockManagerBC.GetInOrganizationByType<RateGroupConfigurationBlockElement>(org);
                if (block != null)
                {
                    return block;
                }
            }

            return null;
        }

        private static ICollectionView WithBlankItem(IEnumerable<RateGroup> groups)
        {
            var items = new List<RateGroup> { new RateGroup(Guid.Empty) };
            items.AddRange(groups);
            return new ListCollectionView(items);
        }
    }
}
