/*
 * Turns a Project and its order transactions, multi-family phases and levels, structures, sets and
 * items into a tree of view models for the project shell. Each level stays live because its source
 * collection is handed to a SynchronizationBehavior, along with a factory that builds child nodes
 * on demand. BuildProjectTree is the entry point: it records the project, creates the shared
 * disposable resources and the GroupViewModelBuilder that every group helper forwards to, then
 * recurses downward. Order transaction children are built at once only for the transaction
 * matching ParentOTDBId or for multi-quotes; the rest wait for BuildOTChildrenViewModel. Index and
 * parent-selector callbacks decide where each synchronized child lands. A nested activator moves
 * item nodes between their real parent and report-group nodes when the project's report-group
 * setting or an item's report group changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;
using Prism.Events;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Management.Common.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.QuotesAndOrders.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using TransactionStatus = LormeNix.Administration.BusinessEntities.SystemConfiguration.TransactionStatus;
using LormeNix.Fusion.Resources;
using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;

namespace LormeNix.Projects.UI.Shell.TreeView.Builders
{
	public class ProjectTreeBuilder : TreeBuilderBase
	{
		/// <summary>
		/// Created anew by each BuildProjectTree call and null before the first one, so the group
		/// helpers at the end of the class and BuildOTChildrenViewModel need a prior build.
		/// </summary>
		GroupViewModelBuilder _groupViewModelBuilder;
		readonly IProjectsController _controller;
		readonly IEventAggregator _eventAggregator;
		readonly NewService _newService;
		readonly RemoteUserService _remoteUserService;
		readonly IProjectTreeDeleteService _projectTreeDeleteService;
		readonly ImportExportService _importExportService;
		readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
		readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
		readonly IStructureManagerBC _structureManagerBC;
		/// <summary>
		/// Seeds each ItemParentSelector that AddItems creates; a later change affects only
		/// selectors created after it, not nodes already built.
		/// </summary>
		bool _displayReportGroups;
		/// <summary>
		/// Read by CreateOrderTransactionViewModel and CreateStructureViewModel for the facility id
		/// and category, so it must be set before Build runs.
		/// </summary>
		Project _project;
		SaveAsService _saveAsService;
		TreeLabelHelper _labelHelper;
		/// <summary>
		/// Compared with each order transaction's DatabaseId; only the match, plus any multi-quote,
		/// has its children built during the initial build.
		/// </summary>
		long? _parentOTDBId;
		/// <summary>
		/// Set in Build before any child is created; it steers order transaction indexing, the
		/// copy-to menu, and the cast of the parent to MultiFamilyLevel in AddOrderTransactions.
		/// </summary>
		bool _isMultiFamily;
		/// <summary>
		/// One instance shared by the history nodes of every order transaction this builder
		/// expands.
		/// </summary>
		private readonly HistoryNodeSynchronizationBehavior _historyNodeSynchronizationBehavior = new HistoryNodeSynchronizationBehavior();
		
		public ProjectTreeBuilder(IProjectsController controller, IEventAggregator eventAggregator, RemoteUserService remoteUserService, NewService newService, SaveAsService saveAsService, TreeLabelHelper labelHelper, IProjectTreeDeleteService projectTreeDeleteService, ImportExportService importExportService, IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC, IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC, IStructureManagerBC structureManagerBC)
		{
			_controller = controller;
			_eventAggregator = eventAggregator;
			_remoteUserService = remoteUserService;
			_newService = newService;
			_saveAsService = saveAsService;
			_labelHelper = labelHelper;
			_projectTreeDeleteService = projectTreeDeleteService;
			_importExportService = importExportService;
			_multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
			_multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
			_structureManagerBC = structureManagerBC;
		}

		public bool DisplayReportGroups
		{
			// Write-only; BuildProjectTree overwrites the stored value from the project, so
			// setting it before a build has no lasting effect.
			set
			{
				if (_displayReportGroups != value)
				{
					_displayReportGroups = value;
				}
			}
		}

		public long? ParentOTDBId
		{
			get
			{
				return _parentOTDBId;
			} 
			set
			{
				_parentOTDBId = value;
			}
		}

		/// <summary>
		/// Builds the root-level view model (the ProjectViewModel) and 
		/// all of its children. With regards to resources, once the project
		/// is built, the caller should get [IDisposable] resources from the 
		/// ProjectTreeResult instance returned by this method.
		/// </summary>
		public ProjectTreeResult BuildProjectTree(Project project, bool isRefresh)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// Stored first because structure and order transaction factories read _project while
			// Build recurses.
			_project = project;
			CreateResources();

			_groupViewModelBuilder = new GroupViewModelBuilder(_eventAggregator, this, _controller, _newService, _labelHelper);
			// Copied before Build so every item selector created during this build starts with the
			// project's current setting.
			_displayReportGroups = project.ShowReportGroupsInProjectTree;
			var projectVm = Build(project, isRefresh);

			// The caller takes ownership of SharedResources through the result, including the
			// settings-saving actions registered by AddOrderTransactions.
			return new ProjectTreeResult(new[] { projectVm }, SharedResources);
		}

		/// <summary>
		/// Get RemoteUserService
		/// helper function to support refactor.
		/// </summary>
		public RemoteUserService GetRemoteUserService()
		{
			return _remoteUserService;
		}

		/// <summary>
		/// Get ProjectTreeDeleteService
		/// helper function to support refactor
		/// </summary>
		public IProjectTreeDeleteService GetProjectTreeDeleteService()
		{
			return _projectTreeDeleteService;
		}

		/// <summary>
		/// Get SaveAsService
		/// helper function to support refactor
		/// </summary>
		public SaveAsService GetSaveAsService()
		{
			return _saveAsService;
		}

		/// <summary>
		/// Get NewService
		/// helper function to support refactor
		/// </summary>
		public NewService GetNewService()
		{
			return _newService;
		}

		public void BuildOTChildrenViewModel(OrderTransactionViewModel oTViewModel)
		{
			// Fetched once per expansion and passed down to every structure, set and item level,
			// so report-group nodes appear in ItemOrder, e.g. orders 3, 1, 2 become 1, 2, 3.
			var orderedReportGroups = ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>()
					.GetAllItems().Cast<ReportGroup>().OrderBy(rg => rg.ItemOrder).ToList();

			// Structures are synchronized first; invoice, supplier and history nodes follow, and
			// GetIndexForStructure keeps later structures ahead of the special group.
			AddStructures(orderedReportGroups, oTViewModel.OrderTransaction, oTViewModel);
			AddInvoiceGroups(oTViewModel.OrderTransaction, oTViewModel);
			AddSupplierGroups(oTViewModel.OrderTransaction, oTViewModel);
			AddVersionedOrderTransactions(orderedReportGroups, oTViewModel.OrderTransaction, oTViewModel);
			
			//prevent further loading operations for children
			oTViewModel.ChildrenAreLoaded = true;
		}

		/// <summary>
		/// sets the indicators for the project tree
		/// </summary>
		public void UpdateProjectTreeIndicators(OrderTransactionViewModel orderTransactionViewModel)
		{
			// Tolerates null because AddStructures passes its parent through an "as" cast, which
			// is null for parents that are not order transaction nodes.
			if(orderTransactionViewModel != null)
			{
				// set the sync required indicator from the root to leaf
				orderTransactionViewModel.UpdateStructureSyncRequired();

				// set the check-out indicator from the root to leaf
				orderTransactionViewModel.UpdateStructureCheckedOut();

                orderTransactionViewModel.SetEntitiesNotIncludedInProductionGroups();
			}
		}

		// Builds the view models for the root node and its children
		private ProjectViewModel Build(Project project, bool isRefresh)
		{
			ProjectViewModel viewModel = new ProjectViewModel(_eventAggregator, project, _controller.ShellId, _labelHelper, _newService, _projectTreeDeleteService, _multiFamilyPhaseManagerBC, _structureManagerBC);
			Initialize(viewModel);

			// Both multi-family categories route the tree through phases and levels instead of
			// hanging order transactions directly under the project.
			_isMultiFamily = project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamily ||
				project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyEngineering;
			if(_isMultiFamily)
				AddMultiFamilyPhases(project, viewModel);
			else
				AddOrderTransactions(project, viewModel);

			// Production and delivery nodes are added after the transaction or phase nodes, then
			// the project node recomputes its not-in-production-group state over the finished
			// tree.
			AddProduction(project, viewModel);
			AddDeliveries(project, viewModel);
			viewModel.SetEntitiesNotIncludedInProductionGroups();
			return viewModel;
		}

		private void AddOrderTransactions(Project project, TreeViewModel parentViewModel)
		{
			// Create a child context menu to support expand/collapse all for all order transaction nodes.
			var otViewViewModel = new OrderTransactionViewContextMenuViewModel(_labelHelper, _eventAggregator, _controller.ManagementUserSettings);
			// Saves the expand or collapse settings when the shared resources are disposed; one
			// such action is registered per call, so once per level in multi-family trees.
			SharedResources.Add(new DisposableAction(() => otViewViewModel.SaveUserSettings()));

			if(_isMultiFamily)
			{
				// In multi-family trees this method is only reached from
				// CreateMultiFamilyLevelViewModel, so the parent node's model is a level.
				var level = (MultiFamilyLevel) parentViewModel.GetModel();
				if(!level.Releases.Any())
				{
					// An empty level is filled with the project's transactions whose
					// MultiFamilyLevelId equals the level's DatabaseId; a level that already has
					// releases keeps them as they are.
					level.Releases.AddRange(project.OrderTransactions.Where(ot => ot.MultiFamilyLevelId == level.DatabaseId));
				}
				// Each transaction gets a fresh menu list, so the copy-to and input/output entries
				// added in CreateOrderTransactionViewModel do not pile up across siblings; only
				// otViewViewModel is shared.
				new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parentViewModel, level.Releases,
					new TreeViewModelFactory((p, ot) => CreateOrderTransactionViewModel((OrderTransaction)ot, parentViewModel, new List<ContextMenuViewModel>() { otViewViewModel })),
					GetIndexForOrderTransaction, null, EventManager);

			}
			else
			{
				new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parentViewModel, project.OrderTransactions,
					new TreeViewModelFactory((p, ot) => CreateOrderTransactionViewModel((OrderTransaction)ot, parentViewModel, new List<ContextMenuViewModel>() { otViewViewModel })),
					GetIndexForOrderTransaction, null, EventManager);
			}
		}
		/// <summary>
		/// Picks the insertion slot for a new transaction node. A lone multi-quote child puts it at
		/// index 1, after that child; a multi-quote parent takes it at the top; multi-family
		/// parents append it at the end; otherwise it goes two places before the end.
		/// </summary>
		private int GetIndexForOrderTransaction(TreeViewModel parent, object model)
		{
			if(parent.Children.Count() == 1 && parent.Children.Single() is MultiQuoteViewModel)
			{
				return 1;
			}
			if(parent is MultiQuoteViewModel)
			{
				return 0;
			}
			//To ensure new releases go right before the add release page.
			else if(_isMultiFamily)
			{
				return parent.Children.Count;
			}
			//To ensure new OT go right before the MQ in its list.
			else
			{
				// With five children the new node goes to index 3, ahead of the last two.
				return parent.Children.Count - 2;
			}
		}

		private OrderTransactionViewModel CreateOrderTransactionViewModel(OrderTransaction orderTransaction, TreeViewModel parent, List<ContextMenuViewModel> contextMenuItems)
		{
			var viewModel = new OrderTransactionViewModel(_eventAggregator, orderTransaction, parent,
				_controller.ShellId, _labelHelper, _controller, _projectTreeDeleteService, _newService, false, _isMultiFamily);

			// Both menu models are built for every transaction, but the copy-to entry is attached
			// only outside multi-family trees.
			var copyToContextMenuViewModel = new OrderTransactionCopyToContextMenuViewModel(Resource.ProjectTree_OrderTransactionNode_CopyTo,
				_controller, _saveAsService, _controller.ShellId, orderTransaction);

			var inputOutputContenxtMenuViewModel = new OrderTransactionOutputContextMenuViewModel(Resource.ProjectTree_InputOutput,
				_controller, _remoteUserService, _importExportService, _controller.ShellId, orderTransaction, _project.Facility?.Id);

			if (!_isMultiFamily)
			{
				contextMenuItems.Add(copyToContextMenuViewModel);
			}
			contextMenuItems.Add(inputOutputContenxtMenuViewModel);
			Initialize(viewModel, contextMenuItems);

			// Other transactions are left unexpanded here; their structures, groups and history
			// are added later through BuildOTChildrenViewModel.
			if (orderTransaction.DatabaseId == _parentOTDBId || orderTransaction.IsMultiQuote) //No need to display children for the OT who clicked the NewVersion.
				BuildOTChildrenViewModel(viewModel);

			// Runs after any child build so the sync, check-out and production-group indicators
			// reflect whatever structures are present.
			UpdateProjectTreeIndicators(viewModel);

			return viewModel;
		}

		private void AddMultiFamilyPhases(Project project, TreeViewModel parentViewModel)
		{
			if (!project.Phases.Any())
			{
				// Only runs when the project holds no phases: summaries are listed by project id
				// and each is reloaded in full with Get. A null DatabaseId makes Value throw.
				foreach (var phase in _multiFamilyPhaseManagerBC.GetMultiFamilyPhasesByProjectId(project.DatabaseId.Value))
				{
					var fullPhase = (MultiFamilyPhase)_multiFamilyPhaseManagerBC.Get(phase.Id, phase.DatabaseId);
					// Stamps the project's Guid on each loaded phase before adding it to the
					// project's phase list.
					fullPhase.ProjectGuidId = project.Id;
					project.GetPhases().Add(fullPhase);
				}
				project.GetPhases().Distinct();
			}

			// The phases are synchronized even when they were already present, so the tree follows
			// later additions and removals.
			new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parentViewModel, project.Phases,
				new TreeViewModelFactory((p, phase) => CreateMultiFamilyPhaseViewModel((MultiFamilyPhase)phase, p, project)));
		}

		private MultiFamilyPhaseViewModel CreateMultiFamilyPhaseViewModel(MultiFamilyPhase phase, TreeViewModel parent, Project project)
		{
			var viewModel = new MultiFamilyPhaseViewModel(phase, parent, project, _eventAggregator, _multiFamilyLevelManagerBC, _structureManagerBC);
			Initialize(viewModel);

			AddMultiFamilyLevels(phase, viewModel, project);

			return viewModel;
		}

		private void AddMultiFamilyLevels(MultiFamilyPhase phase, TreeViewModel parentViewModel, Project project)
		{
			// Levels for an empty phase come first from the project's cached levels whose PhaseId
			// matches the phase's DatabaseId.
			if (!phase.Levels.Any())
			{
				ObservableCollection<MultiFamilyLevel> tempLevels = new ObservableCollection<MultiFamilyLevel>();
				tempLevels.AddRange(project.Levels.Where(lvl => lvl.PhaseId == phase.DatabaseId));
				phase.GetLevels().AddRange(tempLevels);

				// Only when the project cache has none are levels fetched by phase id, reloaded in
				// full, and added to both the phase and the project, so a sibling phase can later
				// find them in the cache.
				if (!tempLevels.Any())
				{
					foreach (var level in _multiFamilyLevelManagerBC.GetMultiFamilyLevelsByPhaseId(phase.DatabaseId.Value))
					{
						var tempLevel = (MultiFamilyLevel)_multiFamilyLevelManagerBC.Get(level.Id, level.DatabaseId);
						phase.GetLevels().Add(tempLevel);
						project.GetLevels().Add(tempLevel);
					}
					project.GetLevels().Distinct();
					phase.GetLevels().Distinct();
				}
			}

			new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parentViewModel, phase.Levels,
				new TreeViewModelFactory((p, level) => CreateMultiFamilyLevelViewModel((MultiFamilyLevel)level, p, project)));
		}

		private MultiFamilyLevelViewModel CreateMultiFamilyLevelViewModel(MultiFamilyLevel level, TreeViewModel parent, Project project)
		{
			var viewModel = new MultiFamilyLevelViewModel(level, parent, project, _eventAggregator, _structureManagerBC);
			Initialize(viewModel);

			// Order transactions hang under each level; this recursion is what makes the
			// multi-family cast in AddOrderTransactions valid.
			AddOrderTransactions(project, viewModel);

			return viewModel;

		}

		private void AddVersionedOrderTransactions(IEnumerable<ReportGroup> reportGroups, OrderTransaction orderTransaction, OrderTransactionViewModel parent)
		{
			// Historical versions of the transaction, added below as children of a single history
			// node.
			IEnumerable<OrderTransaction> versionTransactions = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetVersionedTransactions(orderTransaction);
			
			var historyViewModel = new HistoryViewModel(orderTransaction, parent);
			Initialize(historyViewModel);
			// The history node is attached through AddHistoryViewModel rather than Children.Add.
			parent.AddHistoryViewModel(historyViewModel);

			// Registers the history node with the shared synchronization behavior keyed by the
			// transaction's Id, so versions reported later are built with the same factory.
			_historyNodeSynchronizationBehavior.BeginSync(_eventAggregator,
				_controller.ShellId,
				historyViewModel,
				new TreeViewModelFactory((p, ot) =>
							CreateVersionedOrderTransactionViewModel(reportGroups, historyViewModel, ot)),
				orderTransaction.Id);

			if (versionTransactions.Any())
			{
				foreach (OrderTransaction version in versionTransactions)
				{
					var orderTransactionViewModel = (OrderTransactionViewModel)CreateVersionedOrderTransactionViewModel(reportGroups, historyViewModel, version);

					// The check prevents the same view model being listed twice under the history
					// node.
					if (!historyViewModel.Children.Contains(orderTransactionViewModel))
					{
						historyViewModel.Children.Add(orderTransactionViewModel);
					}
				}
			}
		}

		private TreeViewModel CreateVersionedOrderTransactionViewModel(IEnumerable<ReportGroup> reportGroups, TreeViewModel parent, object OT)
		{
			TreeViewModel viewModel = null;

			// An exact type match: an existing transaction view model passed by the history
			// synchronization is reused as is, and a subclass instance would not match.
			if (OT.GetType() == typeof(OrderTransactionViewModel))
			{
				return (OrderTransactionViewModel)OT;
			}
			else if (OT.GetType() == typeof(OrderTransaction))
			{
				OrderTransaction orderTransaction = (OrderTransaction)OT;
				// Built like a live transaction node but with true where
				// CreateOrderTransactionViewModel passes false, and with no context menus.
				var orderTransactionViewModel = new OrderTransactionViewModel(_eventAggregator, orderTransaction, parent,
					_controller.ShellId, _labelHelper, _controller, _projectTreeDeleteService, _newService, true, _isMultiFamily);
				ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>()
					   .Get(orderTransaction.TransactionStatusesId);
				Initialize(orderTransactionViewModel);

				// Versions get structures, invoice groups and supplier groups but no history node
				// of their own, so history never nests.
				AddStructures(reportGroups, orderTransaction, orderTransactionViewModel);
				AddInvoiceGroups(orderTransaction, orderTransactionViewModel);
				AddSupplierGroups(orderTransaction, orderTransactionViewModel);

				viewModel = orderTransactionViewModel;
			}

			// Null for any model that is neither exact type.
			return viewModel;
		}

		private void AddStructures(IEnumerable<ReportGroup> reportGroups, OrderTransaction ot, TreeViewModel parent)
		{
			// The structure collection is synchronized through INotifyCollectionChanged.
			new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parent, ot.Structures as INotifyCollectionChanged,
				new TreeViewModelFactory((p, s) => CreateStructureViewModel(reportGroups, p, (Structure)s)),
				GetIndexForStructure);

			UpdateProjectTreeIndicators(parent as OrderTransactionViewModel);
		}

		private int GetIndexForStructure(TreeViewModel parent, object model)
		{
			// New structures go just before the first special group, e.g. children [S1, S2,
			// Special, Invoice] give index 2; with no special group they go to the top.
			var specialGroup = parent.Children.FirstOrDefault(i => i is GroupingViewModel && ((GroupingViewModel)i).GroupType == GroupType.SpecialGroup);
			if (specialGroup == null) { return 0; }

			return parent.Children.IndexOf(specialGroup);
		}

		private StructureViewModel CreateStructureViewModel(IEnumerable<ReportGroup> reportGroups, TreeViewModel parent, Structure structure)
		{
			var viewModel = new StructureViewModel(_eventAggregator, _controller, structure, parent, _remoteUserService, _controller.ShellId, _labelHelper, _projectTreeDeleteService, _importExportService);
			// The copy-to menu receives the grandparent node, the parent of the structure's
			// parent.
			var copyToContextMenuViewModel = new StructureCopyToContextMenuViewModel(Resource.ProjectTree_StructureNode_CopyTo, _controller, _saveAsService, structure, parent.Parent);
			var replaceContextMenuViewModel = new StructureReplaceContentsViewModel(Resource.ProjectTree_StructureNode_ReplaceContents, _controller, _saveAsService, _controller.ShellId, structure);
			var inputOutputContextMenuViewModel = new StructureOutputContextMenuViewModel(Resource.ProjectTree_InputOutput, _controller, _remoteUserService, _importExportService, _controller.ShellId, structure, _project.Facility?.Id);
			List<ContextMenuViewModel> contextMenuItems = new List<ContextMenuViewModel>();
			// Repeats the multi-family test from Build against _project, so copy-to is left off
			// structures in those categories.
			if ((_project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultiFamily) &&
				(_project.Category.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultiFamilyEngineering))
            {
				contextMenuItems.Add(copyToContextMenuViewModel);
			}
			contextMenuItems.Add(replaceContextMenuViewModel);
			contextMenuItems.Add(inputOutputContextMenuViewModel);
			Initialize(viewModel, contextMenuItems);

			// Sets come first so their grouping containers lead the structure's children;
			// production and delivery groups are added after items.
			AddSets(reportGroups, structure.Sets, viewModel);
			AddItems(reportGroups, structure.Items, viewModel);
			AddProductionGroups(structure, viewModel);
			AddDeliveryGroups(structure, viewModel);
			
			return viewModel;
		}

		private void AddSets(IEnumerable<ReportGroup> reportGroups, IEnumerable<Set> sets, TreeViewModel parent)
		{
			// Add the aggregate grouping view model first.
			var aggregateGroupingVM = new AggregateGroupingViewModel(sets, parent);
			// Every parent gets an aggregate container, so nested sets also show one.
			Initialize(aggregateGroupingVM);
			parent.Children.Add(aggregateGroupingVM);

			// Add the package grouping view model last.
			var packageGroupingVM = new PackagesGroupingViewModel(sets, parent);
			Initialize(packageGroupingVM);

			// The package container is attached to the tree only under a structure, yet the
			// selector below is given it in every case.
			if (parent is StructureViewModel)
			{
				parent.Children.Add(packageGroupingVM);
			}

			// SetParentSelector sends aggregate sets and packages into the containers and all
			// other sets to the parent itself.
			new SynchronizationBehavior().BeginSync(_eventAggregator,
				_controller.ShellId,
				parent,
				sets as INotifyCollectionChanged,
				new TreeViewModelFactory((p, s) => CreateSetViewModel(reportGroups, (Set)s, p)),
				GetIndexForSet,
				new SetParentSelector(parent, aggregateGroupingVM, packageGroupingVM),
				null);
		}

		/// <summary>
		/// Returns the first slot not held by a set or container, so sets stay ahead of items:
		/// [Aggregate, Package, Set1, Item1] gives 3, and a list of only sets gives Count.
		/// </summary>
		private int GetIndexForSet(TreeViewModel parent, object model)
		{
			for (int i = 0; i < parent.Children.Count; i++)
			{
				if (!(parent.Children[i] is SetViewModel)
					&& !(parent.Children[i] is AggregateGroupingViewModel)
					&& !(parent.Children[i] is PackagesGroupingViewModel))
				{
					return i;
				}
			}

			return parent.Children.Count;
		}


		private TreeViewModel CreateSetViewModel(IEnumerable<ReportGroup> reportGroups, Set set, TreeViewModel parent)
		{
			TreeViewModel result;
			var aggregateSet = set as AggregateSet;
			var package = set as Package;
			var shoppingCart = set as BOMShoppingCart;
			var shoppingCartGroup = set as BOMShoppingCartGroup;
			var BOMmaterialGroup = set as BOMMaterialGroup;

			// Checks run in order and the first match wins, so a type deriving from an earlier one
			// gets the earlier view model; anything unmatched becomes a plain SetViewModel.
			if (aggregateSet != null)
			{
				result = new AggregateSetViewModel(aggregateSet, parent);
			}
			else if (package != null)
			{
				result = new PackageViewModel(package, parent);
			}
			else if(shoppingCart != null)
			{
				result = new BOMShoppingCartViewModel(shoppingCart, parent);
			}
			else if (shoppingCartGroup != null)
			{
				result = new BOMShoppingCartGroupViewModel(shoppingCartGroup, parent);
			}
			else if (BOMmaterialGroup != null)
			{
				result = new BOMMaterialGroupViewModel(BOMmaterialGroup, parent);
			}
			else
			{
				result = new SetViewModel(set, parent);
			}
			Initialize(result);

			// Recurses into sub-sets and items, so each set level repeats the container and
			// report-group layout.
			AddSets(reportGroups, set.SubSets, result);
			AddItems(reportGroups, set.Items, result);
			return result;
		}

		private void AddItems(IEnumerable<ReportGroup> reportGroups, IEnumerable<Item> items, TreeViewModel parent)
		{
			// One grouping node is created per report group that applies to these items.
			var reportGroupViewModels = ReportGroupGroupingViewModel.GetViewModelsForReportGroups(reportGroups, parent, items);

			foreach (var rgViewModel in reportGroupViewModels)
			{
				Initialize(rgViewModel);

				// Report-group nodes are attached only for the listed parent types; under an item
				// view model, such as a component item, they are created but never attached.
				if(parent is StructureViewModel)
				{
					((StructureViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if(parent is SetViewModel)
				{
					((SetViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if(parent is AggregateSetViewModel)
				{
					((AggregateSetViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if (parent is PackageViewModel)
				{
					((PackageViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if (parent is BOMShoppingCartViewModel)
				{
					((BOMShoppingCartViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if (parent is BOMShoppingCartGroupViewModel)
				{
					((BOMShoppingCartGroupViewModel)parent).AddReportGroupChild(rgViewModel);
				}
				else if (parent is BOMMaterialGroupViewModel)
				{
					((BOMMaterialGroupViewModel)parent).AddReportGroupChild(rgViewModel);
				}
			}

			// Items are synchronized through the activator so it can track every item node it
			// creates and re-parent it later.
			var itemParentSelector = new ItemParentSelector(parent, reportGroupViewModels) { DisplayReportGroups = _displayReportGroups };
			var itemActivator = new ItemViewModelActivator(_eventAggregator, _controller.ShellId, _project, itemParentSelector,
				new TreeViewModelFactory((p, i) => CreateItemViewModel(reportGroups, (Item) i, p)));

			new SynchronizationBehavior().BeginSync(_eventAggregator, _controller.ShellId, parent, items as INotifyCollectionChanged,
				itemActivator.CreateViewModel, itemActivator.GetIndexForItem, itemParentSelector);
		}

		private ItemViewModel CreateItemViewModel(IEnumerable<ReportGroup> reportGroups, Item item, TreeViewModel parent)
		{
			var viewModel = ItemViewModel.CreateViewModelForItem(item, parent, _controller.ShellId);
			Initialize(viewModel);

			// Component items carry their own sub-items.
			if (item is ComponentItem)
			{
				// Component items recurse with their own sub-item collection as the item source.
				AddItems(reportGroups, ((ComponentItem)item).ComponentItemsCollection, viewModel);
			}

			return viewModel;
		}

		/// <summary>
		/// Creates item nodes for one parent and moves them when report-group placement changes. It
		/// listens to the project's report-group setting and to each item's ReportGroupId, and
		/// forgets an item when its node is disposed.
		/// </summary>
		private class ItemViewModelActivator
		{
			private readonly IEventAggregator _eventAggregator;
			private readonly Guid _shellId;
			private readonly ItemParentSelector _parentSelector;
			private readonly ObservableEventManager _eventManager;
			private readonly TreeViewModelFactory _createChild;
			private EntityCollection<Item> _items;

			public ItemViewModelActivator(IEventAggregator eventAggregator, Guid shellId, Project project, ItemParentSelector parentSelector,
				TreeViewModelFactory childFactory)
			{
				_eventAggregator = eventAggregator;
				_shellId = shellId;
				_parentSelector = parentSelector;
				// Candidates always starts with the real parent node, so listeners live on that
				// node's event manager.
				_eventManager = parentSelector.Candidates.Select(vm => vm.EventManager).First();
				_createChild = childFactory;
				_items = new EntityCollection<Item>();
				_eventManager.AddPropertyChangedListener(project, OnProjectPropertyChanged);
			}

			public TreeViewModel CreateViewModel(TreeViewModel parent, object model)
			{
				return CreateViewModel(parent, (Item)model);
			}

			/// <summary>
			/// Under a structure, new items go two places before the end, e.g. index 4 of 6; under
			/// any other parent they are appended.
			/// </summary>
			public int GetIndexForItem(TreeViewModel parent, object model)
			{
				if (parent is StructureViewModel)
				{
					return parent.Children.Count - 2;
				}

				return parent.Children.Count;
			}

			private void AddSync(TreeViewModel viewModel, Item item)
			{
				_eventManager.AddPropertyChangedListener(item, OnItemPropertyChanged);
				// Drops the listener and the tracked item once the node is disposed, so later
				// project changes skip removed items.
				viewModel.Disposed += (s, e) =>
				{
					_eventManager.RemoveListeners(item);
					_items.Remove(item);
				};
			}

			private TreeViewModel CreateViewModel(TreeViewModel parent, Item item)
			{
				// Tracked before the node is built so the activator knows about every item given
				// to the factory.
				_items.Add(item);
				TreeViewModel itemNode = _createChild(parent, item);
				AddSync(itemNode, item);

				return itemNode;
			}

			private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				// Only the report-group visibility property matters. The selector is updated
				// first, then every tracked item is re-placed, and finally the change is announced
				// for this shell.
				if (e.PropertyName == "ShowReportGroupsInProjectTree")
				{
					var project = (Project)sender;
					_parentSelector.DisplayReportGroups = project.ShowReportGroupsInProjectTree;

					foreach (var item in _items)
					{
						ChangeItemParent(item);
					}

					var eventArgs = new ReportGroupsVisibilityChangingEventArgs(project.ShowReportGroupsInProjectTree, _shellId);
					_eventAggregator.GetEvent<ReportGroupsVisibilityChangingEvent>().Publish(eventArgs);
				}
			}

			private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				// Only a change of report group can move the item.
				if (e.PropertyName != "ReportGroupId")
				{
					return;
				}

				ChangeItemParent(sender as Item);
			}

			private void ChangeItemParent(Item item)
			{
				// Ignores senders that are not items.
				if (item == null) { return; }

				// The current node is found by scanning the children of the real parent and every
				// report-group node for the one whose model is this exact item.
				var itemViewModel = FindOriginalViewModel(item);
				var newParent = _parentSelector.GetParent(item);

				// Moves only when the node exists and its parent differs, so re-applying the same
				// setting leaves the tree untouched.
				if (itemViewModel != null && itemViewModel.Parent != newParent)
				{
					var oldParent = itemViewModel.Parent;

					itemViewModel.Parent = newParent;

					int newIndex = GetIndexForItem(newParent, item);
					// Inserted before removal; since the parents differ, removing from the old
					// parent cannot shift the new index.
					newParent.Children.Insert(newIndex, itemViewModel);
					oldParent.Children.Remove(itemViewModel);
				}
			}

			private TreeViewModel FindOriginalViewModel(Item item)
			{
				return _parentSelector.Candidates.SelectMany(vm => vm.Children)
					.Where(vm => vm.GetModel() == item)
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// Places an item under its report-group node when report groups are shown and a matching
		/// node exists, otherwise under the real parent.
		/// </summary>
		private class ItemParentSelector : IParentSelector
		{
			private readonly TreeViewModel _realParentNode;
			private readonly IEnumerable<ReportGroupGroupingViewModel> _reportGroupViewModels;
			private bool _displayReportGroups;

			public ItemParentSelector(TreeViewModel realParentNode, IEnumerable<ReportGroupGroupingViewModel> reportGroupViewModels)
			{
				_realParentNode = realParentNode;
				_reportGroupViewModels = reportGroupViewModels;
			}

			public bool DisplayReportGroups
			{
				set
				{
					if (_displayReportGroups != value)
					{
						_displayReportGroups = value;
					}
				}
			}

			public IEnumerable<TreeViewModel> Candidates
			{
				get
				{
					// The real parent comes first, which ItemViewModelActivator relies on when
					// picking its event manager.
					return _realParentNode.ToEnumerable().Concat(_reportGroupViewModels);
				}
			}

			public TreeViewModel GetParent(object model, ObservableEventManager eventAggregator = null, bool forInsert = false)
			{
				var item = (Item)model;
				TreeViewModel newParent = _realParentNode;

				if (_displayReportGroups)
				{
					// Component item parents never use report groups, so sub-items stay under
					// their component.
					if (item.ReportGroupId != null && !(_realParentNode is ComponentItemViewModel))
					{
						newParent = _reportGroupViewModels.FirstOrDefault(viewModel =>
							viewModel.Id == (Guid)item.ReportGroupId);
					}
				}

				// An item whose ReportGroupId has no matching node, or with the setting off, falls
				// back to the real parent.
				return newParent ?? _realParentNode;
			}
		}

		/// <summary>
		/// Routes aggregate sets and packages to their container nodes when those exist, and all
		/// other sets to the real parent.
		/// </summary>
		private class SetParentSelector : IParentSelector
		{
			private TreeViewModel _realParent;
			private TreeViewModel _aggregateParent;
			private TreeViewModel _packageParent;

			public SetParentSelector(TreeViewModel realParentNode, TreeViewModel aggregateContainerNode, TreeViewModel packageContainerNode)
			{
				_realParent = realParentNode;
				_aggregateParent = aggregateContainerNode;
				_packageParent = packageContainerNode;
			}

			public TreeViewModel GetParent(object model, ObservableEventManager eventAggregator = null, bool forInsert = false)
			{
				if(model is AggregateSet && _aggregateParent != null)
				{
					return _aggregateParent;
				}
				else if(model is Package && _packageParent != null)
				{
					return _packageParent;
				}
				return _realParent;
			}
		}

		/// <summary>
		/// These helpers forward to _groupViewModelBuilder, so they work only after
		/// BuildProjectTree has created it.
		/// </summary>
		private void AddDeliveryGroups(Structure structure, TreeViewModel parent)
		{
			_groupViewModelBuilder.AddDeliveryGroups(structure, parent);
		}

		private void AddProductionGroups(Structure structure, TreeViewModel parent)
		{
			_groupViewModelBuilder.AddProductionGroups(structure, parent);
		}

		private void AddInvoiceGroups(OrderTransaction ot, TreeViewModel parent)
		{
			_groupViewModelBuilder.AddInvoiceGroups(ot, parent);
		}

		private void AddSupplierGroups(OrderTransaction ot, TreeViewModel parent)
		{
			_groupViewModelBuilder.AddSupplierGroups(ot, parent);
		}

		private void AddDeliveries(Project project, ProjectViewModel parent)
		{
			_groupViewModelBuilder.AddDeliveries(project, parent);
		}

		private void AddProduction(Project project, ProjectViewModel parent)
		{
			_groupViewModelBuilder.AddProduction(project, parent);
		}
	}
}
