/*
 * Loads the organization tree from the store and keeps its root in the entity map inherited from
 * RootEntityManagerBC. Realizing an organization fetches its configuration blocks through
 * ConfigurationBlockManagerBC.Instance. Unless the organization is a facility, realizing also
 * loads its children and links Parent and ChildOrganizations, so facilities are always leaves. The
 * context overloads rebuild the whole tree recursively in the given data context without using the
 * map. Listing, facility filtering and validity checks all flatten the tree returned by
 * GetRootOrganization. The class also serves as IOrganizationProvider, whose RootOrganization is
 * what ConfigurationBlockManagerBC.Get searches.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Utilities.Caching;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

#endregion

namespace LormeNix.Common.ConfigurationBlockComponent.Logic {



    public class OrganizationManagerBC : RootEntityManagerBC<Organization, OrganizationManagerBC>,
        IOrganizationProvider,
        IOrganizationManagerBC {
        /// <summary>
        /// Remembers the root found last time. Its id is looked up in the entity map again on each
        /// call, so a root removed from the map is reloaded.
        /// </summary>
        private IOrganization _rootOrg;

        #region Public methods

        IOrganization IOrganizationProvider.RootOrganization => this.GetRootOrganization();

        public IOrganization GetRootOrganization() {
            IOrganization tmpRoot = null;

            // it will search the root in self dictionary before return root
            if (_rootOrg != null)
                tmpRoot = Lookup(_rootOrg.Id);
            if (tmpRoot == null) {
                var root =
                    TransactionManager.DefaultInstance.ExecuteCustomFunction(
                            OrganizationCustomFunction.GetRootOrganization, typeof(Organization)) as Organization;
                // No root in the store gives null, and _rootOrg keeps its earlier value.
                if (root == null)
                    return null;

                tmpRoot = Lookup(root.Id);
                if (tmpRoot == null) {
                    // The root is put in the map before it is realized and taken out again if
                    // realization fails, in which case null is stored and returned.
                    AddToMap(root);
                    if (!Realize(root)) {
                        RemoveFromMap(root);
                        root = null;
                    }
                }
                else {
                    // Another copy of the root is already mapped, so that mapped instance is used
                    // instead of the freshly loaded one.
                    root = (Organization)tmpRoot;
                }
                _rootOrg = root;
            }
            else {
                _rootOrg = tmpRoot;
            }

            return _rootOrg;
        }

        /// <summary>
        /// Loads and fully realizes a new tree in the given context each call. Neither the map nor
        /// _rootOrg is read or changed.
        /// </summary>
        public IOrganization GetRootOrganization(IDataContext context) {
            var root =
                    new TransactionManager(context).ExecuteCustomFunction(
                            OrganizationCustomFunction.GetRootOrganization, typeof(Organization)) as Organization;
            if (root != null) {
                Realize(root, context);
            }
            return root;
        }

        /// <summary>
        /// Returns the root followed by its descendants in depth-first pre-order, for example root,
        /// region A, A's facilities, then region B.
        /// </summary>
        public IEnumerable<IOrganization> GetOrganizations() {

            IList<IOrganization> organizations = new List<IOrganization>();
            IOrganization rootOrg = GetRootOrganization();

            AddOrganizationsToList(organizations, rootOrg);

            return organizations;
        }

        public IEnumerable<IOrganization> GetOrganizations(IDataContext context) {

            IList<IOrganization> organizations = new List<IOrganization>();
            IOrganization rootOrg = GetRootOrganization(context);

            AddOrganizationsToList(organizations, rootOrg);

            return organizations;

        }

        public IEnumerable<IOrganization> GetFacilities() {
            return GetOrganizations().Where(o => o.IsFacility);
        }

        /// <summary>
        /// Compares by Id against every organization in the tree, so a different instance with the
        /// same Id counts as valid. Null gives false.
        /// </summary>
        public bool IsValidOrganization(IOrganization organization) {
            if (organization != null) {
                foreach (var org in GetOrganizations()) {
                    if (org.Id == organization.Id) {
                        return true;
                    }
                }
            }

            return false;
        }


        public DateTime? GetBusinessFiscalDateByFacilityId(Guid facilityId) {

            // The `as` cast turns any result that is not a DateTime into null.
            var endDate =
                TransactionManager.DefaultInstance.ExecuteCustomFunction(
                        OrganizationCustomFunction.GetBusinessFiscalDateByFacilityId,
                        typeof(Organization), facilityId) as DateTime?;
            return endDate;
        }

        public string GetBusinessNameByUserIdAndType(Guid userId, int businessType) {
            var bussinessName =
                TransactionManager.DefaultInstance.ExecuteCustomFunction(
                        OrganizationCustomFunction.GetBusinessNameByUserIdAndType,
                        typeof(Organization), userId, businessType);
            // The raw result is converted with ToString, so a non-string value comes back as its
            // text form.
            return (bussinessName).ToString();
        }

        public IEnumerable<string> GetFacilityNamesForBusinessByFacilityIdAndType(Guid facilityId, int businessType) {
            var businessNames =
                TransactionManager.DefaultInstance.ExecuteCustomFunction(
                        OrganizationCustomFunction.GetFacilityNamesByUserIdAndType,
                        typeof(Organization), facilityId, businessType) as IEnumerable<string>;
            return businessNames;
        }

        #endregion

        /// <summary>
        /// Adds the parent before recursing into each child, which gives pre-order.
        /// </summary>
        private void AddOrganizationsToList(IList<IOrganization> organizations, IOrganization parentOrg) {
            organizations.Add(parentOrg);
            foreach (var childOrg in parentOrg.ChildOrganizations) {
                AddOrganizationsToList(organizations, childOrg);
            }
        }

        /// <summary>
        /// Child organizations come from Get, and this method sets their Parent and adds them to
        /// ChildOrganizations. As written it always returns true, so GetRootOrganization never
        /// takes its removal branch.
        /// </summary>
        protected override bool Realize(Organization entity) {
            IEnumerable<ConfigurationBlock> blocks = ConfigurationBlockManagerBC.Instance.GetByOrganization(entity);
            AddBlocks(entity, blocks);
            if (!entity.IsFacility) {
                foreach (Guid id in GetIdsByParent(entity.GetType(), entity.Id, false, null)) {
                    Organization child = Get(id, null);
                    if (child != null) {
                        child.Parent = (IOrganization)entity;
                        entity.ChildOrganizations.Add((IOrganization)child);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Recurses explicitly into each child within the same context, realizing the child before
        /// linking it to its parent.
        /// </summary>
        private void Realize(Organization entity, IDataContext context) {
            IEnumerable<ConfigurationBlock> blocks = ConfigurationBlockManagerBC.Instance.GetByOrganization(entity, context);
            AddBlocks(entity, blocks);
            if (!entity.IsFacility) {
                TransactionManager transactionManager = new TransactionManager(context);
                foreach (Guid id in transactionManager.GetIdsByParent(typeof(Organization), entity.GetType(), entity.Id, null)) {
                    Organization child = transactionManager.Get(typeof(Organization), id, null) as Organization;
                    if (child != null) {
                        Realize(child, context);
                        child.Parent = (IOrganization)entity;
                        entity.ChildOrganizations.Add((IOrganization)child);
                    }
                }
            }
        }


        /// <summary>
        /// Skips a null list and null entries, adding the remaining blocks to the organization's
        /// block collection.
        /// </summary>
        private void AddBlocks(Organization entity, IEnumerable<ConfigurationBlock> blocks) {
            if (blocks != null) {
                foreach (ConfigurationBlock block in blocks) {
                    if (block != null) {
                        entity.GetConfigurationBlocks().Add((IConfigurationBlock)block);
                    }
                }
            }
        }
    }
}
