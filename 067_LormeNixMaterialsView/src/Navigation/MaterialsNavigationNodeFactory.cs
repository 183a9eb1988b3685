/*
 * Builds the materials-management branch of the navigation tree for one organization: a Tier1 root
 * with one child per configuration screen that the current user may access and that no
 * ShowHideMaterialNavigationNodes handler has hidden. CreateRootNode selects the organization in
 * MMSController.DataHandle, reads its qualifiers as facility ids for the facility-scoped
 * permission checks, raises the static event so subscribers can restrict the children and name one
 * to select, then adds the children in a fixed order. The parent view model passed in is kept so
 * SelectMaterialListNode and SelectNode can later set its selected item; before CreateRootNode has
 * run, both do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Navigation;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Materials.Security;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.View.Navigation
{
    public class MaterialsNavigationNodeFactory : INavigationNodeFactory
    {
        /// <summary>
        /// Static, so one handler list serves every factory instance; it is raised with a null
        /// sender and a fresh argument object on each CreateRootNode call.
        /// </summary>
        public static event EventHandler<ShowHideMaterialNavigationNodesEventArgs> ShowHideMaterialNavigationNodes;

        /// <summary>
        /// These strings become the NavigationItem keys; OrganizationNavigationViewModel finds the
        /// previously selected item again by key after an organization change, so the keys must
        /// stay stable across rebuilt trees.
        /// </summary>
        public const string KeyMMSNavigation = "MaterialsManagement";
        public const string KeyApplicationCategorySetupViewModel = "Application Categories";
        public const string KeyConfigureMaterialCostsViewModel = "Material Costing";
        public const string KeySubstitutionRulesConfigViewModel = "Substitutions";
        public const string KeyInventoryViewModel = "Item Master";
        public const string KeyUserDefinedMaterialCategorySetupViewModel = "User Defined Material";
        public const string KeyMaterialListSetupViewModel = "Material List";
        public const string KeyMaterialDefaultsViewModel = "Material Defaults";
        
        public const string KeyConfigureRoundingWastageViewModel = "Materials Rounding / Wastage";
        public const string KeyConfigurePartCodeViewModel = "Part Codes";

        /// <summary>
        /// Passed as the module name of the root and of every child node.
        /// </summary>
        private readonly string _moduleName = typeof(MMSModule).FullName;

        /// <summary>
        /// Assigned by CreateRootNode and null until then, which turns SelectNode into a no-op.
        /// </summary>
        OrganizationNavigationViewModelBase _parentNavigationViewModel;
        /// <summary>
        /// Null when the user lacks the MaterialListSetup privilege or the node was filtered out,
        /// in which case SelectMaterialListNode selects nothing.
        /// </summary>
        private NavigationItem _materialListNode;

        public string DisplayName
        {
            get { return Resource.Navigation_MMS; }
        }

        public void SelectMaterialListNode()
        {
            SelectNode(_materialListNode);
        }


        public NavigationItem CreateRootNode(Organization organization, OrganizationNavigationViewModelBase parentNavigationViewModel)
        {
            if (organization == null)
                throw new ArgumentNullException("organization");

            if (parentNavigationViewModel == null)
                throw new ArgumentNullException("parentNavigationViewModel");

            _parentNavigationViewModel = parentNavigationViewModel;
            // Done before Qualifiers is read, so the facility ids are taken after the data handle
            // has switched to this organization.
            MMSController.DataHandle.SelectOrganization(organization.Id);

            // Used only for the Inventory, material list, MaterialCosting and Substitutions
            // checks; every other permission is checked with null facility ids.
            var facilityIds = MMSController.DataHandle.Qualifiers;
            var mmsNode = new NavigationItem(Resource.Navigation_MMS, KeyMMSNavigation, organization, TierLevel.Tier1, _moduleName, GlobalResources.GetApplicationResource("icoMaterialManagement16Image") as ImageSource);


            var showHideMaterialNavigationNodesEventArgs = new ShowHideMaterialNavigationNodesEventArgs();
            if (ShowHideMaterialNavigationNodes != null)
            {
                ShowHideMaterialNavigationNodes(null, showHideMaterialNavigationNodesEventArgs);
            }

            // A null or empty NodesToShow means no filter, and every permitted child is shown; the
            // || short-circuit keeps a null list from ever being enumerated. Otherwise a child
            // appears only if its enum value is listed, e.g. NodesToShow = {Inventory} yields at
            // most the Item Master child.
            var showMaterialNavigationNodes = showHideMaterialNavigationNodesEventArgs.NodesToShow == null || !showHideMaterialNavigationNodesEventArgs.NodesToShow.Any();
            var nodesToShow = showHideMaterialNavigationNodesEventArgs.NodesToShow;

            // Pairs each enum value with its node, which is null when the child was not added; the
            // list always ends up with nine pairs in the order the children were added.
            var createdNavigationNodes = new List<Tuple<MaterialNavigationEnum, NavigationItem>>();
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.UserDefined, AddChildNode(mmsNode, MaterialPermission.UserDefinedMaterialCategory, null,
                                            Resource.Navigation_UserDefinedMaterial, KeyUserDefinedMaterialCategorySetupViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.UserDefined))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.Inventory, AddChildNode(mmsNode, MaterialPermission.InventoryAssignment, facilityIds, 
                                            Resource.Navigation_ItemMaster, KeyInventoryViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.Inventory))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.ApplicationCtegories, AddChildNode(mmsNode, MaterialPermission.ApplicationCategorySetup, null, 
                                            Resource.Navigation_ApplicationCategories, KeyApplicationCategorySetupViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.ApplicationCtegories))));
            // Built outside the list so it can also be kept in _materialListNode for
            // SelectMaterialListNode; its enum value is ConsiderList.
            _materialListNode = AddChildNode(mmsNode, MaterialPermission.MaterialListSetup, facilityIds, Resource.Navigation_MaterialList, KeyMaterialListSetupViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.ConsiderList));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.ConsiderList, _materialListNode));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.MaterialCosting, AddChildNode(mmsNode, MaterialPermission.MaterialCosting, facilityIds, 
                                            Resource.Navigation_MaterialCosting, KeyConfigureMaterialCostsViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.MaterialCosting))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.Substitutions, AddChildNode(mmsNode, MaterialPermission.SubstitutionSchemes, facilityIds, Resource.Navigation_Substitutions, KeySubstitutionRulesConfigViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.Substitutions))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.MaterialDefaults, AddChildNode(mmsNode, MaterialPermission.MaterialDefaults, null,
                                            Resource.Navigation_MaterialDefaults, KeyMaterialDefaultsViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.MaterialDefaults))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.ConsumptionRules, AddChildNode(mmsNode, MaterialPermission.ConsumptionRules, null, 
                                            Resource.Navigation_ConsumptionRules, KeyConfigureRoundingWastageViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.ConsumptionRules))));
            createdNavigationNodes.Add(new Tuple<MaterialNavigationEnum, NavigationItem>(MaterialNavigationEnum.PartCodes, AddChildNode(mmsNode, MaterialPermission.MaterialPartCodes, null, 
                                            Resource.Navigation_PartCodes, KeyConfigurePartCodeViewModel, organization, showMaterialNavigationNodes || nodesToShow.Any(n => n == MaterialNavigationEnum.PartCodes))));
            
            NavigationItem nodeIfNavigationToNodes = null;
            if (createdNavigationNodes.Any())
            {
                var nodeToSelect = showHideMaterialNavigationNodesEventArgs.NodeToSelect;
                if (nodeToSelect != null)
                {
                    // If no pair matches NodeToSelect, the first pair (UserDefined) is used. The
                    // chosen node can still be null, e.g. NodeToSelect = PartCodes for a user
                    // without the MaterialPartCodes privilege, and then nothing is selected.
                    var selectedNode = createdNavigationNodes.FirstOrDefault(t => t.Item1 == showHideMaterialNavigationNodesEventArgs.NodeToSelect) ?? createdNavigationNodes.First();
                    nodeIfNavigationToNodes = selectedNode.Item2;
                }
            }

            // A selection is requested only when a filter was supplied; with no filter,
            // NodeToSelect is ignored.
            if (!showMaterialNavigationNodes && nodeIfNavigationToNodes != null) 
            {
                SelectNode(nodeIfNavigationToNodes);
            }

            // With no surviving children the caller gets null instead of an empty root, and
            // OrganizationNavigationViewModel then builds a model with no items.
            return mmsNode.ChildItems.Count > 0 ? mmsNode : null;
        }
        
        private bool CheckSecurity(MaterialPermission permission, IList<Guid> facilitiesIds)
        {
            // Any privilege level other than None counts as access.
            var userPrivileges = SecurityHelper.GetCurrentUserPrivileges(permission, facilitiesIds);
            return userPrivileges != LormeNix.Infrastructure.Entity.Privilege.None;
        }

        /// <summary>
        /// Adds a child only when the privilege check passes and showNode is true; the security
        /// check runs even for hidden nodes. Returns the new child, or null when nothing was added.
        /// </summary>
        NavigationItem AddChildNode(NavigationItem mmsNode, MaterialPermission permission, IList<Guid> facilityIds, string nodeDescription, string nodeKey, Organization organization, bool showNode)
        {
            NavigationItem childNavigationItem = null;

            if (CheckSecurity(permission, facilityIds)
                && showNode)
            {
                // Children get TierLevel.One while the root has TierLevel.Tier1;
                // OrganizationNavigationViewModel publishes SelectedItemChangedEvent only for
                // items whose tier is not Tier1.
                childNavigationItem = new NavigationItem(nodeDescription, nodeKey, organization, TierLevel.One, _moduleName, null);
                mmsNode.ChildItems.Add(childNavigationItem);
            }

            return childNavigationItem;
        }

        private void SelectNode(NavigationItem node)
        {
            // A null node, or a call made before CreateRootNode has stored a parent, is ignored
            // without error.
            if (_parentNavigationViewModel != null && node != null)
            {
                _parentNavigationViewModel.SetSelectedNavigationItem(node);
            }
        }
    } 
}
