/*
 * Builds the grouping nodes of the projects tree for a project, an order transaction or a
 * structure, and hands each group collection to a SynchronizationBehavior that creates a
 * GroupViewModel per group under that node. Every Add method first makes a GroupingViewModel
 * through CreateGroupingViewModel, which attaches it only when the parent has no grouping child of
 * the same GroupType. For structure delivery and production groups, StructureGroupParentSelector
 * places each group under the grouping node or under a selection-list sub-node matching its
 * SelectionListsId. StructureGroupViewModelActivator moves an existing node when that id changes.
 * Structure delivery groups also get a nested sync of the banding packs filtered out of their
 * GroupItems.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
    /// <summary>
    /// Class to create group view models for <see cref="Group"/> entities and add them 
    /// to the projects tree.
    /// </summary>
    internal class GroupViewModelBuilder : TreeBuilderBase
    {
        /// <summary>
        /// Injected services passed into every view model built here; the shell id is read from
        /// _controller at each call rather than stored.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly NewService _newService;
        private readonly TreeLabelHelper _labelHelper;

        #region class StructureGroupParentSelector

        /// <summary>
        /// Chooses the tree parent for a StructureGroup: the grouping node when SelectionListsId
        /// has no value, otherwise the selection-list node with that Id, falling back to the
        /// grouping node when none matches.
        /// </summary>
        private class StructureGroupParentSelector : IParentSelector
        {
            // member fields ---------------------------------

            private readonly GroupingViewModel _structureGroupsNode;
            /// <summary>
            /// Enumerated anew on every call to Candidates and GetParent, so the activator and the
            /// sync must see the same view model instances each time it is enumerated.
            /// </summary>
            private readonly IEnumerable<SelectionListGroupingViewModel> _groupTypeViewModels;

            // constructors ----------------------------------

            public StructureGroupParentSelector(
                GroupingViewModel structureGroupsNode,
                IEnumerable<SelectionListGroupingViewModel> groupTypeViewModels)
            {
                _structureGroupsNode = structureGroupsNode;
                _groupTypeViewModels = groupTypeViewModels;
            }

            // properties ------------------------------------

            /// <summary>
            /// All possible parents of view models created by the synchronizer
            /// </summary>
            public IEnumerable<TreeViewModel> Candidates
            {
                get
                {
                    // The grouping node comes first, followed by each selection-list node; the
                    // activator takes its event manager from this first element.
                    return ((TreeViewModel)_structureGroupsNode).ToEnumerable<TreeViewModel>()
                        .Concat<TreeViewModel>(_groupTypeViewModels);
                }
            }

            // methods ---------------------------------------

            public TreeViewModel GetParent(object model,
                ObservableEventManager eventAggregator = null, bool forInsert = false)
            {
                // Any model that is not a StructureGroup throws InvalidCastException here; the
                // eventAggregator and forInsert arguments are not used.
                var structureGroup = (StructureGroup)model;
                TreeViewModel parent = _structureGroupsNode;
                if (structureGroup.SelectionListsId.HasValue)
                {
                    // Example: SelectionListsId is 5 but no selection-list node has Id 5, so
                    // FirstOrDefault yields null and the return below falls back to the grouping
                    // node.
                    parent = _groupTypeViewModels.FirstOrDefault(viewModel =>
                        viewModel.Id == structureGroup.SelectionListsId.Value);
                }

                return parent ?? _structureGroupsNode;
            }

        }

        #endregion

        #region class StructureGroupViewModelActivator

        /// <summary>
        /// Acts as the factory and index provider for a structure-group sync. It creates each view
        /// model through the supplied factory and listens to the group's property changes. When
        /// SelectionListsId changes, it re-parents the existing node.
        /// </summary>
        private class StructureGroupViewModelActivator
        {
            // member fields ---------------------------------

            private readonly StructureGroupParentSelector _parentSelector;
            private readonly ObservableEventManager _eventManager;
            private readonly TreeViewModelFactory _createChild;

            // constructor -----------------------------------

            public StructureGroupViewModelActivator(
                StructureGroupParentSelector parentSelector,
                TreeViewModelFactory childFactory)
            {
                _parentSelector = parentSelector;
                // First() throws on an empty sequence, but Candidates always yields the grouping
                // node first, so this is that node's EventManager.
                _eventManager = parentSelector.Candidates.Select(vm => vm.EventManager).First();
                _createChild = childFactory;
            }

            // methods ---------------------------------------

            public TreeViewModel CreateViewModel(TreeViewModel parent,object model)
            {
                // Signature matches what BeginSync expects for the child factory; it casts and
                // delegates to the typed overload.
                return CreateViewModel(parent, (StructureGroup)model);
            }

            /// <summary>
            /// Determines the index at which a new group should be inserted:
            /// after the existing groups and the packs node.
            /// </summary>
            public int GetIndexForStructureGroup(TreeViewModel parent, object model)
            {
                // Example for a plain grouping parent with children [GroupA, GroupB, Packs node,
                // SelectionList X]: indexes 0 to 2 are skipped and i = 3 is returned, so the new
                // group lands before X. A selection-list parent, or a list with no such child,
                // appends at Count.
                if (!(parent is SelectionListGroupingViewModel))
                {
                    // Walk the tree to find the proper index
                    for (int i = 0; i < parent.Children.Count; i++)
                    {
                        // A child stops the walk only if it is neither a GroupViewModel nor a
                        // GroupingViewModel of type StructureBandingPack.
                        if (!(parent.Children[i] is GroupViewModel) &&
                            ((!(parent.Children[i] is GroupingViewModel) ||
                              ((GroupingViewModel)parent.Children[i]).GroupType != GroupType.StructureBandingPack)))
                        {
                            return i;
                        }
                    }
                }

                // Otherwise put it right at the end
                return parent.Children.Count;
            }

            /// <summary>
            /// Ties the listener's lifetime to the view model: when the node is disposed, its
            /// listeners on the group are removed from the shared event manager.
            /// </summary>
            private void AddSync(TreeViewModel viewModel, StructureGroup structureGroup)
            {
                _eventManager.AddPropertyChangedListener(structureGroup,
                    OnStructureGroupPropertyChanged);
                viewModel.Disposed += (s, e) =>
                    _eventManager.RemoveListeners(structureGroup);
            }

            private TreeViewModel CreateViewModel(TreeViewModel parent, StructureGroup structureGroup)
            {
                // The factory builds and initializes the node; for delivery groups this also
                // starts the nested banding-pack sync.
                TreeViewModel viewModel = _createChild(parent, structureGroup);
                AddSync(viewModel, structureGroup);
                return viewModel;
            }

            #region Event_Handling

            private void OnStructureGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only a change of SelectionListsId can move a node; every other property change
                // is ignored here.
                if (e.PropertyName != nameof(StructureGroup.SelectionListsId)) return;

                var structureGroup = (StructureGroup)sender;
                // The new parent is computed from the group's current SelectionListsId, using the
                // same rule as for inserts.
                TreeViewModel parent = _parentSelector.GetParent(structureGroup);
                // Only direct children of the candidates are searched, so a node placed any deeper
                // is not found and no move happens.
                TreeViewModel originalViewModel = FindOriginalViewModel(structureGroup);

                // Nothing happens when the node is not found or already sits under the correct
                // parent.
                if (originalViewModel != null && originalViewModel.Parent != parent)
                {
                    TreeViewModel oldParent = originalViewModel.Parent;
                    // Parent is set first and the index is computed on the new parent's list
                    // before the node is removed from the old one. For a short time the node is in
                    // both child lists.
                    originalViewModel.Parent = parent;
                    int index = GetIndexForStructureGroup(parent, structureGroup);
                    parent.Children.Insert(index, originalViewModel);
                    oldParent.Children.Remove(originalViewModel);

                    // Also we need to tell each parent's source view to update
                    var newParentGroupModel = parent as GroupingViewModel;
                    var oldParentGroupModel = oldParent as GroupingViewModel;
                    // SourceView.Refresh runs only when both old and new parents are
                    // GroupingViewModel instances; otherwise neither view is refreshed.
                    if (newParentGroupModel != null && oldParentGroupModel != null)
                    {
                        newParentGroupModel.SourceView.Refresh();
                        oldParentGroupModel.SourceView.Refresh();
                    }
                }
            }

            private TreeViewModel FindOriginalViewModel(StructureGroup structureGroup)
            {
                // Matching is by reference: the cast to object makes == compare identities, not
                // any overloaded equality.
                return _parentSelector.Candidates
                    .SelectMany(vm => vm.Children)
                    .Where(vm => vm.GetModel() == (object)structureGroup)
                    .FirstOrDefault();
            }

            #endregion
        }

        #endregion

        #region class SDGGroupItemParentSelector

        /// <summary>
        /// Selector for view models inserted as children of a <see cref="GroupViewModel"/>
        /// for a <see cref="StructureDeliveryGroup"/>
        /// </summary>
        private class SDGGroupItemParentSelector : IParentSelector
        {
            // member fields ---------------------------------

            private readonly GroupViewModel _parent;

            // constructors ----------------------------------

            public SDGGroupItemParentSelector(GroupViewModel parent)
            {
                // The group view model that will own every banding pack found in that group's
                // filtered items.
                _parent = parent;
            }

            // methods ---------------------------------------

            public TreeViewModel GetParent(object model,
                ObservableEventManager eventAggregator = null, bool forInsert = false)
            {
                // Only BandingPack models get a parent. Any other model gets null, although the
                // filtered view passed with this selector yields only BandingPack items.
                if (model is BandingPack)
                {
                    return _parent;
                }

                return null;
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// The parent builder goes to TreeBuilderBase; the rest are kept for the view models
        /// created here.
        /// </summary>
        internal GroupViewModelBuilder(IEventAggregator eventAggregator,
            TreeBuilderBase parentBuilder,
            IProjectsController controller,
            NewService newService,
            TreeLabelHelper labelHelper)
            : base(parentBuilder)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _newService = newService;
            _labelHelper = labelHelper;
        }

        #endregion

        #region Grouping Nodes

        /// <summary>
        /// Project-level delivery groups use a plain one-level sync: no selection-list sub-nodes
        /// and no re-parenting.
        /// </summary>
        internal void AddDeliveries(Project project, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_Deliveries, parent,
                GroupType.Delivery, project.DeliveryGroups);

            // Each group is created by CreateGroupViewModel with the grouping node as parent.
            AddGroups(project.DeliveryGroups, parentNode,
                (p, g) => CreateGroupViewModel(((Group)g), p));
        }

        internal void AddProduction(Project project, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_Production, parent,
                GroupType.Production, project.ProductionGroups);

            AddGroups(project.ProductionGroups, parentNode,
                (p, g) => CreateGroupViewModel(((Group)g), p));
        }

        internal void AddInvoiceGroups(OrderTransaction orderTransaction, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_InvoiceGroups, parent,
                GroupType.InvoiceGroup, orderTransaction.InvoiceGroups);

            // The grouping node's source is InvoiceGroups, while the synced collection is
            // InvoiceGroupCollection; the two properties are read separately.
            AddGroups(orderTransaction.InvoiceGroupCollection, parentNode,
                (p, g) => CreateGroupViewModel(((Group)g), p));
        }

        internal void AddSupplierGroups(OrderTransaction orderTransaction, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_SupplierGroups, parent,
                GroupType.SupplierGroup, orderTransaction.SupplierGroups);

            // As with invoice groups, the supplier node's source is SupplierGroups and the sync
            // runs on SupplierGroupCollection.
            AddGroups(orderTransaction.SupplierGroupCollection, parentNode,
                (p, g) => CreateGroupViewModel(((Group)g), p));
        }

        internal void AddDeliveryGroups(Structure structure, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_DeliveryGroups, parent,
                GroupType.StructureDeliveryGroup, structure.DeliveryGroups);

            // Selection-list nodes are created here but attached to parentNode only after the sync
            // starts, in the loop at the end.
            IEnumerable<SelectionListGroupingViewModel>
                structureDeliveryGroupTypeViewModels = SelectionListGroupingViewModel.GetViewModelsForStructureGroupType(
                    parentNode, structure.DeliveryGroups,
                    ApplicationSelectionListCategoryType.StructureDeliveryGroupView,
                    GroupType.StructureDeliveryGroup,
                    _newService);

            // The selector and activator share the same selection-list sequence, so inserts and
            // later moves resolve parents the same way.
            var parentSelector = new StructureGroupParentSelector(parentNode,
                structureDeliveryGroupTypeViewModels);

            // The factory creates delivery group nodes together with their nested banding-pack
            // sync.
            var activator = new StructureGroupViewModelActivator(parentSelector,
                (p, g) => CreateStructureDeliveryGroupViewModel(((StructureDeliveryGroup)g), p));
            
            // The packs node is attached before the group sync begins. For a new grouping node,
            // index lookups then give [Packs, groups…, selection lists…]: at first the only child
            // is Packs, so groups append after it. Later groups are inserted before the first
            // selection-list node.
            GroupingViewModel bandingPackParentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_Packs, parentNode,
                GroupType.StructureBandingPack, structure.StructureBandingPacks);

            // The packs node gets its own sync over the structure's whole BandingPackCollection,
            // separate from the per-group pack syncs.
            AddGroups(structure.BandingPackCollection, bandingPackParentNode,
                (p, g) => CreateBandingPackViewModel(((BandingPack)g), p));

            var sync = new SynchronizationBehavior();
            // The index function and parent selector let each new delivery group be placed under
            // the right node and at the right position.
            sync.BeginSync(_eventAggregator,
                _controller.ShellId,
                parentNode,
                structure.DeliveryGroups as INotifyCollectionChanged,
                activator.CreateViewModel,
                activator.GetIndexForStructureGroup,
                parentSelector);

            foreach (SelectionListGroupingViewModel viewModel in structureDeliveryGroupTypeViewModels)
            {
                // Each selection-list node is initialized before being appended, after the packs
                // node and any groups already synced.
                Initialize(viewModel);
                parentNode.AddChild(viewModel);
            }
        }

        internal void AddProductionGroups(Structure structure, TreeViewModel parent)
        {
            GroupingViewModel parentNode = CreateGroupingViewModel(
                Fusion.Resources.Resource.ProjectTreeGroup_ProductionGroups, parent,
                GroupType.StructureProductionGroup, structure.ProductionGroups);

            IEnumerable<SelectionListGroupingViewModel>
                structureProductionGroupTypeViewModels = SelectionListGroupingViewModel.GetViewModelsForStructureGroupType(
                    parentNode, structure.ProductionGroups,
                    ApplicationSelectionListCategoryType.StructureProductionGroupView,
                    GroupType.StructureProductionGroup,
                    _newService);

            var parentSelector = new StructureGroupParentSelector(parentNode,
                structureProductionGroupTypeViewModels);

            // Production groups use plain CreateGroupViewModel: no packs node and no nested sync.
            // Re-parenting on SelectionListsId still applies.
            var activator = new StructureGroupViewModelActivator(parentSelector,
                (p, g) => CreateGroupViewModel(((Group)g), p));

            var sync = new SynchronizationBehavior();
            sync.BeginSync(_eventAggregator,
                _controller.ShellId,
                parentNode,
                structure.ProductionGroups as INotifyCollectionChanged,
                activator.CreateViewModel,
                activator.GetIndexForStructureGroup,
                parentSelector);

            // Same final step as for delivery groups: selection-list nodes are appended after the
            // synced groups.
            foreach (SelectionListGroupingViewModel viewModel in structureProductionGroupTypeViewModels)
            {
                Initialize(viewModel);
                parentNode.AddChild(viewModel);
            }
        }

        private GroupingViewModel CreateGroupingViewModel(
            string groupName,
            TreeViewModel parent,
            GroupType groupType,
            IEnumerable source,
            IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            // The source collection is passed to the grouping node, which exposes it through
            // SourceView.
            GroupingViewModel viewModel = new GroupingViewModel(groupName,
                parent, groupType, source, _newService);

            // Initialized before the sibling check, so a node that is not attached is still
            // initialized.
            Initialize(viewModel, contextMenuItems);

            // If a sibling grouping node of this type already exists, the new one is not added. It
            // is still returned and used by callers as the parent for syncs.
            bool anyGroupTypes = parent.Children.OfType<GroupingViewModel>().Any(ch => ch.GroupType == groupType);

            if (!anyGroupTypes)
            {
                parent.Children.Add(viewModel);
            }

            return viewModel;
        }

        #endregion

        #region Group View Model

        private void AddGroups(IEnumerable<Group> groups, TreeViewModel parent,
            TreeViewModelFactory factory)
        {
            var sync = new SynchronizationBehavior();
            // This overload passes no index function or parent selector; the collection is handed
            // over as INotifyCollectionChanged.
            sync.BeginSync(_eventAggregator,
                _controller.ShellId, parent, groups as INotifyCollectionChanged,
                factory);
        }

        private GroupViewModel CreateGroupViewModel(Group group, TreeViewModel parent,
            IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            // Every group kind, banding packs included, ends up as this same GroupViewModel type,
            // which gets the shell id and shared services.
            GroupViewModel viewModel = new GroupViewModel(_eventAggregator,
                group, parent, _controller.ShellId, _newService, _labelHelper, _controller);
            Initialize(viewModel, contextMenuItems);
            return viewModel;
        }

        private GroupViewModel CreateStructureDeliveryGroupViewModel(StructureDeliveryGroup group, TreeViewModel parent,
            IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            GroupViewModel viewModel = CreateGroupViewModel(group, parent, contextMenuItems);

            // The nested sync reads a filtered view of GroupItems, not the raw collection.
            ICollectionView bandingPacksView = GetBandingPacksView(group);

            var sync = new SynchronizationBehavior();
            // Pack nodes hang under the delivery group's own node; the selector returns that node
            // for each BandingPack.
            sync.BeginSync(_eventAggregator,
                _controller.ShellId, viewModel, bandingPacksView, 
                (p, b) => CreateBandingPackViewModel((BandingPack)b, p, contextMenuItems),
                parentSelector: new SDGGroupItemParentSelector(viewModel));

            return viewModel;
        }

        private ICollectionView GetBandingPacksView(StructureDeliveryGroup group)
        {
            // The filter is applied per item, so any non-BandingPack item in GroupItems is hidden
            // from the view and never reaches the sync.
            var cvs = new CollectionViewSource { Source = group.GroupItems };
            cvs.Filter += (s, e) => { e.Accepted = e.Item is BandingPack; };
            return cvs.View;
        }

        private GroupViewModel CreateBandingPackViewModel(BandingPack pack, TreeViewModel parent,
            IEnumerable<ContextMenuViewModel> contextMenuItems = null)
        {
            // Banding packs need no extra wiring, so they reuse the plain group view model path.
            return CreateGroupViewModel(pack, parent, contextMenuItems);
        }

        #endregion
    }
}
