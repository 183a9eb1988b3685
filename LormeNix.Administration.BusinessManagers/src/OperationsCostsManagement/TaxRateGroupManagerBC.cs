using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of tax rate groups, which belong to the rate types' tax block.
    /// </summary>
    public class TaxRateGroupManagerBC : RootEntityManagerBC<TaxRateGroup, TaxRateGroupManagerBC>, ITaxRateGroupManagerBC
    {
        protected override bool Realize(TaxRateGroup entity)
        {
            return true;
        }

        /// <summary>
        /// A blank entry (no group) and the active tax rate groups that the organization sees, by name.
        /// </summary>
        public ICollectionView GetActiveTaxRateGroupsWithBlankItem(IOrganization organization)
        {
            var items = new List<TaxRateGroup> { new TaxRateGroup(Guid.Empty) };
            items.AddRange(GetActiveTaxRateGroups(organization));
            return new ListCollectionView(items);
        }

        /// <summary>
        /// The ids and names of the active tax rate groups that the organization sees, by name.
        /// </summary>
        public IEnumerable<IdValuePair> GetActiveTaxGroupNames(IOrganization organization)
        {
            return GetActiveTaxRateGroups(organization).Select(g => new IdValuePair(g.Id, g.Name)).ToList();
        }

        /// <summary>
        /// Whether the tax rate group is given to a customer or a transaction (the group controller's check).
        /// </summary>
        public bool IsTaxRateGroupInUsed(BaseEntity taxRateGroup)
        {
            if (taxRateGroup == null)
            {
                throw new ArgumentNullException(nameof(taxRateGroup));
            }

            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, TaxRateGroup>(
                TaxRateGroupBC.CustomFunction.IsTaxRateGroupInUsed, taxRateGroup.Id);
        }

        /// <summary>
        /// The stored tax rate groups that hold the tax rate type, by name.
        /// </summary>
        public ListCollectionView GetTaxRateGroupsByTaxRateType(TaxRateType taxRateType)
        {
            return new ListCollectionView(GetAllItems().Where(group => group.TaxRateTypes.Any(type => type.TaxRateTypeId == taxRateType.Id))
                .OrderBy(group => group.Name).ToList());
        }

        /// <summary>
        /// Brings the loaded tax rate groups of the configuration block up to date with the database;
        /// nothing for no block.
        /// </summary>
        public void RefreshTaxRateGroups(IAdminSyncManager syncManager, ConfigurationBlock block)
        {
            if (block == null)
            {
                return;
            }
            IList<TaxRateGroup> groups = Loaded().Where(group => group.ConfigurationBlockId == block.Id && !IsRefreshDisabled(group.Id)).ToList();
            LormeNix.Common.Sync.RefreshHelper.RefreshCollectionNotInParentEntity(groups, block.Id, typeof(ConfigurationBlock), syncManager, true);
        }

        /// <summary>
        /// Takes a deleted tax rate type out of the loaded tax rate groups that held it.
        /// </summary>
        public void UpdateTaxRateGroupTypes(TaxRateType deletedTaxRateType)
        {
            foreach (TaxRateGroup group in Loaded().ToList())
            {
                EntityCollection<TaxRateGroupType> types = group.GetTaxRateTypes();
                foreach (TaxRateGroupType type in types.Where(type => type.TaxRateTypeId == deletedTaxRateType.Id).ToList())
                {
                    types.Remove(type);
                }
            }
        }

        /// <summary>
        /// The taxRateGroups already loaded (the manager's cache).
        /// </summary>
        private IEnumerable<TaxRateGroup> Loaded()
        {
            foreach (TaxRateGroup group in Cache)
            {
                yield return group;
            }
        }

        private IEnumerable<TaxRateGroup> GetActiveTaxRateGroups(IOrganization organization)
        {
            for (var org = organization; org != null; org = org.Parent)
            {
                var block = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeRateGroupTaxConfigurationBlockElement>(org);
                if (block != null)
                {
                    return GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<TaxRateGroup>().Where(g => g.IsActive).OrderBy(g => g.Name).ToList();
                }
            }

            return Enumerable.Empty<TaxRateGroup>();
        }

        private static readonly Dictionary<Guid, int> _refreshDisabledCounts = new Dictionary<Guid, int>();

        /// <summary>
        /// Brings the tax rate group up to date once, then keeps it as it is while prices are
        /// worked out with it: the refreshes of its block leave it out until refresh is enabled
        /// again as many times as it was disabled.
        /// </summary>
        public void DisableRefreshOnTaxRateGroup(Guid taxRateGroupId, IAdminSyncManager syncManager)
        {
            lock (_refreshDisabledCounts)
            {
                int count;
                _refreshDisabledCounts.TryGetValue(taxRateGroupId, out count);
                if (count == 0 && syncManager != null)
                {
                    TaxRateGroup group = Get(taxRateGroupId);
                    if (group != null)
                    {
                        syncManager.AdminRefreshEntityEx(group);
                    }
                }

                _refreshDisabledCounts[taxRateGroupId] = count + 1;
            }
        }

        /// <summary>
        /// Undoes one <see cref="DisableRefreshOnTaxRateGroup"/>.
        /// </summary>
        public void EnableRefreshOnTaxRateGroup(Guid taxRateGroupId)
        {
            lock (_refreshDisabledCounts)
            {
                int count;
                if (!_refreshDisabledCounts.TryGetValue(taxRateGroupId, out count))
                {
                    return;
                }

                if (count <= 1)
                {
                    _refreshDisabledCounts.Remove(taxRateGroupId);
                }
                else
                {
                    _refreshDisabledCounts[taxRateGroupId] = count - 1;
                }
            }
        }

        /// <summary>
        /// Whether the refreshes leave the tax rate group out.
        /// </summary>
        public bool IsRefreshDisabled(Guid taxRateGroupId)
        {
            lock (_refreshDisabledCounts)
            {
                return _refreshDisabledCounts.ContainsKey(taxRateGroupId);
            }
        }
    }
}
