/*
 * Builds the trees a user picks report group owners from: application categories, material
 * categories, entity types and services, each as a list of ReportGroupRelationshipTreeNode roots
 * with their children. Initialize builds one tree for the requested kind, wraps it in a collection
 * view and raises that kind's visibility flag. Tree selection arrives through
 * SelectedItemChangedCommand, which stores the node and publishes an owner selection event over
 * the event aggregator for the association grid to react to. RefreshNode republishes the stored
 * selection; the view calls it on Loaded and then sets HasChanges, whose setter only publishes a
 * DataChangedEvent tagged with the shell id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Common.UI.Events;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Events;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Admin.UI.Events;
using Resource = LormeNix.Administration.Resources.Resource;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    using EntityType = LormeNix.EntityTypes.EntityType;

    /// <summary>
    /// Initialization options for the ConfigureReportGroupRelationshipsViewModel.
    /// </summary>
    public enum ConfigureReportGroupRelationshipsViewModelInitializationType
    {
        /// <summary>
        /// Each value selects one branch of the switch in Initialize, which builds that tree and
        /// shows its view.
        /// </summary>
        ApplicationCategories,
        MaterialCategories,
        EntityTypes,
        Services
    }

    /// <summary>
    /// ViewModel to configure the relationships between the ReportGroups and the specific Report object it's 
    /// associated with. Examples include EntityTypes, Services, MaterialCategories, and ApplicationCategories.
    ///
    /// </summary>
    public class ConfigureReportGroupRelationshipsViewModel : EmptyViewModel, IChangeable
    {
        #region Fields

        /// <summary>
        /// The same aggregator carries both the owner selection event from OnSelectionChanged and
        /// the DataChangedEvent from the HasChanges setter.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Sent inside every DataChangedEventArgs so that listeners can tell which shell the change
        /// notice belongs to.
        /// </summary>
        private readonly Guid _shellId;

        /// <summary>
        /// These four list instances live as long as the view model; the Construct methods clear
        /// and refill them rather than replacing them, so a collection view built over one keeps
        /// pointing at the same list.
        /// </summary>
        private List<ReportGroupRelationshipTreeNode> _applicationCategoryTreeNodes = new List<ReportGroupRelationshipTreeNode>();
        private List<ReportGroupRelationshipTreeNode> _materialCategoryTreeNodes = new List<ReportGroupRelationshipTreeNode>();
        private List<ReportGroupRelationshipTreeNode> _entityTypeTreeNodes = new List<ReportGroupRelationshipTreeNode>();
        private List<ReportGroupRelationshipTreeNode> _serviceTreeNodes = new List<ReportGroupRelationshipTreeNode>();

        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// The shell id is stored but not checked here; it is used only when HasChanges is set.
        /// </summary>
        public ConfigureReportGroupRelationshipsViewModel(IEventAggregator eventAggregator, Guid shellId)
        {
            _eventAggregator = eventAggregator;

            _shellId = shellId;
            // The command takes object because the tree passes its selected item untyped;
            // OnSelectionChanged drops anything that is not a tree node.
            _selectedItemChangedCommand = new DelegateCommand<object>(OnSelectionChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each of the four visibility flags is set to true by Initialize for its own tree; nothing
        /// in this class sets one back to false.
        /// </summary>
        private bool _isEntityTypesVisible;
        public bool IsEntityTypesVisible
        {
            get { return _isEntityTypesVisible; }
            set { Set(ref _isEntityTypesVisible, value); }
        }

        /// <summary>
        /// Holds the Id of the last node accepted by OnSelectionChanged and keeps that value until
        /// another valid node is selected.
        /// </summary>
        private Guid _selectedOwnerId;
        public Guid SelectedOwnerId
        {
            get { return _selectedOwnerId; }
            set { Set(ref _selectedOwnerId, value); }
        }

        private bool _isApplicationCategoriesVisible;
        public bool IsApplicationCategoriesVisible
        {
            get { return _isApplicationCategoriesVisible; }
            set { Set(ref _isApplicationCategoriesVisible, value); }
        }

        private bool _isMaterialCategoriesVisible;
        public bool IsMaterialCategoriesVisible
        {
            get { return _isMaterialCategoriesVisible; }
            set { Set(ref _isMaterialCategoriesVisible, value); }
        }

        private bool _isServicesVisible;
        public bool IsServicesVisible
        {
            get { return _isServicesVisible; }
            set { Set(ref _isServicesVisible, value); }
        }

        private readonly ICommand _selectedItemChangedCommand;
        public ICommand SelectedItemChangedCommand
        {
            get { return _selectedItemChangedCommand; }
        }

        private ICollectionView _entityTypesView;
        public ICollectionView EntityTypesView
        {
            get { return _entityTypesView; }
            private set { Set(ref _entityTypesView, value); }
        }

        private ICollectionView _applicationCategoriesView;
        public ICollectionView ApplicationCategoriesView
        {
            get { return _applicationCategoriesView; }
            private set { Set(ref _applicationCategoriesView, value); }
        }

        private ICollectionView _materialCategoriesView;
        public ICollectionView MaterialCategoriesView
        {
            get { return _materialCategoriesView; }
            private set { Set(ref _materialCategoriesView, value); }
        }

        private ICollectionView _servicesView;
        public ICollectionView ServicesView
        {
            get { return _servicesView; }
            private set { Set(ref _servicesView, value); }
        }

        /// <summary>
        /// Last node accepted by OnSelectionChanged; it stays null until the first valid selection,
        /// so a RefreshNode call before then publishes nothing.
        /// </summary>
        private ReportGroupRelationshipTreeNode _treeNode;

        #endregion

        #region Methods

        /// <summary>
        /// Setups the tree for Application Categories and sets the _applicationCategoryTreeNodes.
        /// </summary>
        private void ConstructApplicationCategoryTree()
        {
            // Build the initial list from the internal ids (guids) for the ApplicationCategories 
            IEnumerable<ApplicationCategoryHandle> topList = MaterialApi.MaterialLists.GetApplicationCategories();

            // Reused for each top-level category; every instance is finished and added to tempList
            // before the next iteration replaces it.
            ReportGroupRelationshipTreeNode currentParent = null;
            var tempList = new List<ReportGroupRelationshipTreeNode>();

            // Populate final list of treenodes
            foreach (ApplicationCategoryHandle parentCategory in topList.Where(appCat => appCat.Parent == Guid.Empty))
            {
                // Set main as the current parent in the list
                currentParent = new ReportGroupRelationshipTreeNode(parentCategory.Id, parentCategory.Name, ReportGroupRelationshipType.ApplicationCategory);

                // For the fabrication type and location parents, the real children from topList
                // are skipped and exactly five fixed nodes are added instead: one production
                // report node and four beam location nodes.
                if (MgmtSchemeManagerBC.FabricationTypeAndLocationSettingsApplicationCategoryIds.Contains(parentCategory.Id))
                {
                    // Under the FabricationTypeAndLocation parent is a set of special case child categories
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_BeamCappingPlate, Resource.ReportGroupRelationship_BeamCappingPlateNodeName, ReportGroupRelationshipType.ProductionReport));

                    // The four beam location nodes take their ids from
                    // ReportGroupRelationshipManagerBC and their names from resources, so they
                    // appear even though no category in topList describes them.
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsFloorId, Resource.ReportGroupRelationship_BeamsFloorNodeName, ReportGroupRelationshipType.BeamLocation));
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsFrameId, Resource.ReportGroupRelationship_BeamsFrameNodeName, ReportGroupRelationshipType.BeamLocation));
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsOtherId, Resource.ReportGroupRelationship_BeamsOtherNodeName, ReportGroupRelationshipType.BeamLocation));
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(ReportGroupRelationshipManagerBC.ReportGroupRelationship_BeamsRoofId, Resource.ReportGroupRelationship_BeamsRoofNodeName, ReportGroupRelationshipType.BeamLocation));
                }
                else
                {
                    // under each parent category, add its children
                    foreach (ApplicationCategoryHandle childCategory in topList.Where(appCat => appCat.Parent == parentCategory.Id))
                    {
                        // Only direct children of a top-level category are added; a category whose
                        // parent is itself a child never appears, so the tree is at most two
                        // levels deep.
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(childCategory.Id, childCategory.Name, ReportGroupRelationshipType.ApplicationCategory));
                    }

                    // Under the Wall Members parent is a set of special case child categories
                    if (parentCategory.Id == MgmtSchemeManagerBC.WallMembersApplicationCategoryId)
                    {
                        // Wall Members keeps its real children and gets six production report
                        // nodes appended after them, in this fixed order.
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_HardyFrameProducts, Resource.ReportGroupRelationship_HardyFrameProductsNodeName, ReportGroupRelationshipType.ProductionReport));
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_MetalStrapping, Resource.ReportGroupRelationship_MetalStrappingNodeName, ReportGroupRelationshipType.ProductionReport));
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_VeryBottomPlates, Resource.ReportGroupRelationship_VeryBottomPlatesNodeName, ReportGroupRelationshipType.ProductionReport));
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_VeryTopPlates, Resource.ReportGroupRelationship_VeryTopPlatesNodeName, ReportGroupRelationshipType.ProductionReport));
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_WallCappingPlates, Resource.ReportGroupRelationship_WallCappingPlatesNodeName, ReportGroupRelationshipType.ProductionReport));
                        currentParent.Children.Add(new ReportGroupRelationshipTreeNode(MgmtSchemeManagerBC.ApplicationCategoryId_WallStrappings, Resource.ReportGroupRelationship_WallStrappingsNodeName, ReportGroupRelationshipType.ProductionReport));
                    }
                }

                // The parent is added only after all its children are attached, so tempList holds
                // finished subtrees.
                tempList.Add(currentParent);
            }

            // Clearing and refilling instead of assigning a new list keeps the instance that an
            // existing view wraps.
            _applicationCategoryTreeNodes.Clear();
            // Only the top level is sorted by Name; children keep the order they were added in, so
            // the fixed special nodes stay after the real categories.
            _applicationCategoryTreeNodes.AddRange(tempList.OrderBy(node => node.Name));
        }

        /// <summary>
        /// Setups the tree for Material Categories and sets the _materialCategoryTreeNodes
        /// </summary>
        private void ConstructMaterialCategoryTree()
        {
            // Material categories form a flat list of single nodes with no children; obsolete
            // categories are filtered out before any node is created.
            var tempList = new List<ReportGroupRelationshipTreeNode>();

            // Note there are no sub categories for Material Categories
            foreach (MaterialCategoryHandle category in
                MaterialApi.Definitions.GetMaterialCategories().Where(mc => !mc.IsObsolete))
            {
                tempList.Add(new ReportGroupRelationshipTreeNode(category.Id, category.Name, ReportGroupRelationshipType.MaterialCategory));
            }
            _materialCategoryTreeNodes.Clear();
            // Sorted by Name after building, as the other trees are, then copied into the reused
            // list.
            _materialCategoryTreeNodes.AddRange(tempList.OrderBy(node => node.Name));
        }

        /// <summary>
        /// Setups the tree for EntityTypes and sets the _entityTypeTreeNodes
        /// </summary>
        private void ConstructEntityTypeTree()
        {
            // Holds the node for the usage category currently being processed in the loop below.
            ReportGroupRelationshipTreeNode currentParent = null;
            var tempList = new List<ReportGroupRelationshipTreeNode>();
            // The manager, built from the default data context, supplies the entity types defined
            // for each usage category.
            EntityTypeManager manager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);

            //
            // Populate final list of treenodes
            foreach (EntityTypeUsageCategory t in Enum.GetValues(typeof(EntityTypeUsageCategory)))
            {
                // A usage category is skipped when it is None or when EntityTypeManager reports it
                // obsolete; every other value of the enum gets a parent node, even if it has no
                // defined entity types.
                if ((t == EntityTypeUsageCategory.None) ||      // skip default value None - no items belong to it, so don't want to show nodes for it
                    EntityTypeManager.IsUsageCategoryOrPropertyObsolete(t)) // skip if this category is obsolete (by type extension or registration)
                {
                    // Skipping here means no parent node is built for the category and none of its
                    // entity types appear in the tree.
                    continue;
                }

                // Set main as the current parent in the list
                currentParent = new ReportGroupRelationshipTreeNode(
                    EntityTypeManager.EntityUsageTypeCategoryToGuidMap[t],
                    EntityTypeManager.GetUsageCategoryTypeCollectionName(t),
                    ReportGroupRelationshipType.EntityTypeUsageCategory);

                // under each parent category, add its children
                foreach (EntityType childCategory in manager.GetDefinedEntityTypes(t))
                {
                    // Each entity type becomes a child keyed by its ID, under the node whose id
                    // comes from the usage category map.
                    currentParent.Children.Add(new ReportGroupRelationshipTreeNode(childCategory.ID, childCategory.Name, ReportGroupRelationshipType.EntityType));
                }
                tempList.Add(currentParent);
            }

            _entityTypeTreeNodes.Clear();
            // Categories are ordered by their collection name, which is the parent node Name set
            // above.
            _entityTypeTreeNodes.AddRange(tempList.OrderBy(node => node.Name));
        }

        /// <summary>
        /// Setups the tree for Services and sets the _serviceTreeNodes.
        /// 
        /// Note: There are no categories for Services and fabrication types which is 
        /// why it's so much like ConstructEntityTypeTree but so drastically different than
        /// ConstructApplicationCategoryTree.
        /// 
        /// </summary>
        private void ConstructServiceTree()
        {
            // The temporary list keeps the same shape as the other trees, though it only ever
            // holds one root.
            var tempList = new List<ReportGroupRelationshipTreeNode>();

            // Services have no categories, so a single fixed parent node with an id and a resource
            // name holds every service.
            ReportGroupRelationshipTreeNode currentParent =
                new ReportGroupRelationshipTreeNode(
                    ReportGroupRelationshipManagerBC.ReportGroupRelationship_ServicesParentId,
                    Resource.ReportGroupRelationship_ServicesParentNodeName,
                    ReportGroupRelationshipType.ServicesParent);

            // grab the services
            foreach (LormeNix.Administration.BusinessEntities.ProductServices.Service service in  
                     ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, LormeNix.Administration.BusinessEntities.ProductServices.Service>().GetAllItems())
            {
                // Every item returned by the service manager becomes a child, in the order the
                // manager returns them, and none is filtered out.
                currentParent.Children.Add(new ReportGroupRelationshipTreeNode(service.Id, service.Name, ReportGroupRelationshipType.Service));
            }
            tempList.Add(currentParent);

            _serviceTreeNodes.Clear();
            // Sorting a list of one root changes nothing; the services under it stay unsorted.
            _serviceTreeNodes.AddRange(tempList.OrderBy(node => node.Name));
        }

        /// <summary>
        /// Initializes or Re-Initializes the ViewModel by types.
        /// </summary>
        /// <param name="initializationType">The view type to be initialized.</param>
        public void Initialize(ConfigureReportGroupRelationshipsViewModelInitializationType initializationType)
        {
            // Each call builds only the requested tree; a value outside the four cases leaves all
            // views and flags as they were.
            switch (initializationType)
            {
                case ConfigureReportGroupRelationshipsViewModelInitializationType.ApplicationCategories:
                    ConstructApplicationCategoryTree();
                    // A new ListCollectionView is created on each call, so a repeated Initialize
                    // replaces ApplicationCategoriesView with a fresh view object over the same
                    // list.
                    ApplicationCategoriesView = new ListCollectionView(_applicationCategoryTreeNodes);
                    IsApplicationCategoriesVisible = true;
                    break;

                case ConfigureReportGroupRelationshipsViewModelInitializationType.MaterialCategories:
                    ConstructMaterialCategoryTree();
                    MaterialCategoriesView = new ListCollectionView(_materialCategoryTreeNodes);
                    IsMaterialCategoriesVisible = true;
                    break;

                case ConfigureReportGroupRelationshipsViewModelInitializationType.EntityTypes:
                    ConstructEntityTypeTree();
                    // GetDefaultView returns the view WPF keeps for a given collection instance,
                    // so because the list is reused, a repeated Initialize gets the same view
                    // object back.
                    EntityTypesView = CollectionViewSource.GetDefaultView(_entityTypeTreeNodes);
                    IsEntityTypesVisible = true;
                    break;

                case ConfigureReportGroupRelationshipsViewModelInitializationType.Services:
                    ConstructServiceTree();
                    ServicesView = CollectionViewSource.GetDefaultView(_serviceTreeNodes);
                    IsServicesVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Calling this method re-selects the currently selected node
        /// to cause the Grid (with associations list) below the tree
        /// to update and reflect the currently selected node's associations.
        /// 
        /// Done because when the user changed tabs (Entity, Service, Material)
        /// the previously selected item still has state, but the Grid below
        /// hasn't been re-populated to display the previously selected node information.
        /// </summary>
        public void RefreshNode()
        {            
            // Re-running the selection logic republishes the owner event for the stored node, for
            // example after the view is loaded again; if no node was ever selected, _treeNode is
            // null and nothing is published.
            OnSelectionChanged(_treeNode);
        }

        /// <summary>
        /// Event handler for the node selected/changed event.
        /// </summary>
        /// <param name="parameter">The new selection.</param>
        public void OnSelectionChanged(object parameter)
        {
            // The command parameter may be null or another type when the tree selection changes;
            // both cases return early and leave the stored selection unchanged.
            var treeNode = parameter as ReportGroupRelationshipTreeNode;
            if (treeNode == null)
            {
                return;
            }
            
            // Stored first so that a later RefreshNode can republish this same node.
            _treeNode = treeNode;
            SelectedOwnerId = treeNode.Id;

            // The event carries both the node Id and its RelationshipType, since the same kind of
            // node can stand for a category, an entity type, a service or a special production
            // report or beam location entry.
            var eventArgs = new ChangeReportGroupRelationshipOwnerSelectionEventArgs(treeNode.Id, treeNode.RelationshipType);
            _eventAggregator.GetEvent<ChangeReportGroupRelationshipOwnerSelectionEvent>().Publish(eventArgs);
        }

        #endregion

        #region IChanged

        /// <summary>
        /// The getter always returns false, so this view model never reports unsaved changes
        /// through IChangeable.
        /// </summary>
        public bool HasChanges
        {
            get { return false; }
            set
            {
                // Each assignment publishes immediately, whether the value is true or false and
                // whether or not it differs from before; the view sets it to false on Loaded, so
                // each load sends a change notice with false.
                _eventAggregator.GetEvent<DataChangedEvent>().Publish(new DataChangedEventArgs(this, value, _shellId));
            }
        }

        #endregion
    }
}
