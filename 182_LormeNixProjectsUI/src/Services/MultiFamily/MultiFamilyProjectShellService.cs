/*
 * Builds and opens the multi-family project planner dialog, either for a new project entered
 * through a set-up dialog or for an existing project reloaded from the database. The constructor
 * keeps the facilities the current user may work with and, when the controller already caches a
 * project, resolves the delivery and production tracking point definitions. Reopening walks the
 * project's phases, levels and order transactions into a tree of planner nodes linked by Parent
 * references. Both paths hand the phase, level and release aliases to the node service and the job
 * defaults to the job creation service before the planner is shown, and a confirmed planner is
 * saved through the controller only for an existing project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Dialogs.JobCreator;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Interfaces;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
	public class MultiFamilyProjectShellService : DialogService, IMultiFamilyProjectShellService
	{
		/// <summary>
		/// Static, so release nodes gathered by LoadReleases are shared by every instance of this
		/// service; ReopenProjectPlanner clears it before reloading so nodes from an earlier load
		/// do not accumulate.
		/// </summary>
		private static List<ProjectPlannerNode> _releaseNodes = new List<ProjectPlannerNode>();
		private readonly IMultiFamilyNodeService _nodeService;
		private readonly IMultiFamilyJobCreationService _jobCreationService;
		private readonly IUnityContainer _container;
		private readonly IProjectsController _controller;
		private readonly IStructureManagerBC _smbc;
		private readonly IMultiFamilyPhaseManagerBC _multiFamilyPhaseManagerBC;
		private readonly IMultiFamilyLevelManagerBC _multiFamilyLevelManagerBC;
		private readonly IMultiFamilyDefinitionManagerBC _multiFamilyDefinitionManagerBC;
		private readonly IMgmtSchemeManagerBC _mgmtSchemeManagerBC;
		private readonly IEmployeeManagerBC _employeeManagerBC;
		private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
		private readonly ITransactionStatusBlockDetailManagerBC _transactionStatusBlockDetailManagerBC;
		private readonly IApplicationSelectionListItemManagerBC _applicationSelectionListItemManagerBC;
		private readonly ITrackingPointManagerBC _trackingPointManagerBC;
		private readonly ITrussLibraryService _trussLibraryService;
		private readonly IOrderTransactionManagerBC _orderTransactionManager;
		private List<Facility> _activeAccessibleFacilities = new List<Facility>();
		/// <summary>
		/// Each child entry carries a Guid that LinkStructures matches against the Guid of a parent
		/// entry in _parentLinks.
		/// </summary>
		private List<Tuple<Guid, Structure, OrderTransaction>> _childLinks = new List<Tuple<Guid, Structure, OrderTransaction>>();
		private List<Tuple<Guid, Structure>> _parentLinks = new List<Tuple<Guid, Structure>>();
		/// <summary>
		/// Start as empty definitions rather than null; LoadTrackingPointDates replaces them when
		/// the cached project's facility has tracking point facilities with matching schedule
		/// dates.
		/// </summary>
		private TrackingPointDefinition _deliveryTrackingPointDef = new TrackingPointDefinition();
		private TrackingPointDefinition _productionTrackingPointDef = new TrackingPointDefinition();

		public MultiFamilyProjectShellService(IMultiFamilyNodeService nodeService,
			IMultiFamilyJobCreationService jobCreationService,
			IUnityContainer container,
			IProjectsController controller,
			IStructureManagerBC structureManagerBC,
			IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
			IAdminSyncManager syncManager,
			IMultiFamilyPhaseManagerBC multiFamilyPhaseManagerBC,
			IMultiFamilyLevelManagerBC multiFamilyLevelManagerBC,
			IMultiFamilyDefinitionManagerBC multiFamilyDefinitionManagerBC,
			IMgmtSchemeManagerBC mgmtSchemeManagerBC,
			IEmployeeManagerBC employeeManagerBC,
			ICompanyProfileManagerBC companyProfileManagerBC,
			ITransactionStatusBlockDetailManagerBC transactionStatusBlockDetailManagerBC,
			IApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC,
			ITrackingPointManagerBC trackingPointManagerBC,
			ITrussLibraryService trussLibraryService,
			IOrderTransactionManagerBC orderTransactionManagerBC)
		{
			_nodeService = nodeService;
			_jobCreationService = jobCreationService;
			_container = container;
			_controller = controller;
			_smbc = structureManagerBC;
			_multiFamilyPhaseManagerBC = multiFamilyPhaseManagerBC;
			_multiFamilyLevelManagerBC = multiFamilyLevelManagerBC;
			_multiFamilyDefinitionManagerBC = multiFamilyDefinitionManagerBC;
			_mgmtSchemeManagerBC = mgmtSchemeManagerBC;
			_employeeManagerBC = employeeManagerBC;
			_companyProfileManagerBC = companyProfileManagerBC;
			_transactionStatusBlockDetailManagerBC = transactionStatusBlockDetailManagerBC;
			_applicationSelectionListItemManagerBC = applicationSelectionListItemManagerBC;
			_trackingPointManagerBC = trackingPointManagerBC;
			_trussLibraryService = trussLibraryService;
			_orderTransactionManager = orderTransactionManagerBC;

			var facs = businessOrganizationConfigurationService.GetFacilities(ApplicationModel.OperatingCompany, false);
			foreach (var facility in facs)
			{
				syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(Facility) }, null);
				// A facility is kept only if it is active, carries the LormeNix product flag, and
				// bit 1 of the user's SecureBaseLocations privilege is set for it; for example
				// privilege 3 passes and 2 does not. Each facility is refreshed from the sync
				// manager before these checks.
				if (facility.Active == ActiveStatus.Active && facility.ProductType.HasFlag(FacilityTypes.LormeNix) &&
					((int)ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.SecureBaseLocations, facility) &
					 1) == 1)
				{
					_activeAccessibleFacilities.Add(facility);
				}
			}

			// Tracking point definitions are resolved here only if a project is already cached;
			// otherwise the empty definitions remain until LoadReleases reloads them.
			if (controller.CachedCurrentProject != null)
			{
				LoadTrackingPointDates();
			}
		}

		public async Task ReopenProjectPlanner(Project project)
		{
			var linkTreeObjects = new List<ProjectPlannerNode>();
			// The node is titled with the project name, falling back to the reference when the
			// name is empty; for example name "" and reference "P-100" gives a node titled
			// "P-100".
			var projectNode = new ProjectPlannerNode(
				!project.Name.Equals(string.Empty)
					? project.Name
					: project.Reference, NodeType.ProjectNode,
				false);
			// Loading runs on a thread-pool thread; the planner dialog is opened only after this
			// work completes, back on the awaiting context.
			await Task.Run(() =>
			{
				if (_controller.CachedCurrentProject != null)
				{
					// When every order transaction is shallow loaded, the first one is realized so
					// that the search for a non-shallow transaction below finds one to take job
					// defaults from.
					if (_controller.CachedCurrentProject.OrderTransactions.All(ot => ot.ShallowLoaded))
					{
						var ot = _controller.CachedCurrentProject.OrderTransactions.FirstOrDefault();
						if (ot != null)
						{
							_orderTransactionManager.RealizeShallowLoadedOrderTransaction(ot);
						}
					}
				}
				var mfd = _multiFamilyDefinitionManagerBC.GetMultiFamilyDefinitionByProjectId((long) project.DatabaseId);
				var phaseAlias = mfd.PhaseAlias;
				var levelAlias = mfd.LevelAlias;
				var releaseAlias = mfd.ReleaseAlias;
				_nodeService.PassNodeValues(phaseAlias, levelAlias, releaseAlias, 0);
				projectNode.AssociatedEntity = project;
				projectNode.HasChanges = false;
				linkTreeObjects.Add(projectNode);
				// Cleared before LoadPhases so the static list holds only this project's release
				// nodes.
				_releaseNodes.Clear();
				// Ids of every saved structure across all order transactions are sent in one call,
				// giving a dictionary from structure id to contract price that LoadReleases reads
				// per structure.
				var k = GetAllStructureIds(project);
				var pairs = _smbc.GetManyStructureContractPrices(k.ToArray());
				LoadPhases(projectNode, project, pairs);
				var firstSAOT = _controller.CachedCurrentProject.OrderTransactions.FirstOrDefault(ot => ot.ShallowLoaded == false);
				// User settings take priority over the loaded transaction; for example, with
				// MultiFamilySalesPersonId null, the transaction's SalesPersonId is used. The
				// customer, status and tax rate group below follow the same pattern.
				var salesPerson = _employeeManagerBC.Get(_controller.ManagementUserSettings.MultiFamilySalesPersonId ?? firstSAOT.SalesPersonId, null, false);
				var custId = _controller.ManagementUserSettings.MultiFamilyCustomerId ?? firstSAOT.CustomerId;
				var customer = _companyProfileManagerBC.Get(custId, null, false);
				Contact contact = null;
				var contactId = _controller.ManagementUserSettings.MultiFamilyContactId;
				// A contact from settings is used only when the customer was found and the id
				// appears among that customer's contacts; otherwise the first assigned contact of
				// the loaded transaction is used, if there is one.
				if (contactId.HasValue && customer != null)
				{
					contact =
						ManagerBCMapper.Instance
							.GetManagerBC<ContactManagerBC, Contact>()
							.GetContactsFromCompanyProfile(customer)
							.FirstOrDefault(c => c.Id == contactId.Value);
				}
				if (contact == null && firstSAOT.AssignedContacts.Any())
				{
					contact = firstSAOT.AssignedContacts.First().Contact;
				}
				var guid = _controller.ManagementUserSettings.NewOrderTransactionStatusId ??
				           firstSAOT.TransactionStatusesId;
				// The status detail is looked up for the project's facility, so ProjectFacilityId
				// must have a value here.
				var transStatusDetail = _transactionStatusBlockDetailManagerBC.GetTransactionStatusBlockDetail(guid,
					_controller.ProjectFacilityId.Value);
				var projectLibrary = _trussLibraryService.GetTrussLibrary(project);
				var basedTaxGroupId = _controller.ManagementUserSettings.MultiFamilyTaxRateGroupId ??
				                      firstSAOT.TaxRateGroupId;
				// An empty string takes the slot where OpenSetUpWindow passes the project sequence
				// number.
				_jobCreationService.SetValues(project, salesPerson, customer, contact, phaseAlias, levelAlias, releaseAlias,
					transStatusDetail,
					basedTaxGroupId, string.Empty, projectLibrary);
			});
			// Called with creatingProject false, so a confirmed planner triggers
			// ExecuteMultiFamilyShellSave.
			OpenProjectPlanner(projectNode, linkTreeObjects, false, project);
		}

		public ResultInfo OpenSetUpWindow(out Project  project)
		{
			ResultInfo returnValue = null;
			project = null;
			// A child container keeps the set-up registrations out of the shared container; it is
			// disposed once the dialog closes, and the view model is still read afterwards through
			// the window reference.
			var projectCreatorContainer = _container.CreateChildContainer();
			projectCreatorContainer.RegisterType<SetUpProjectPlanner>();
			// Registers a factory that creates an AddressSearchWindow for a given address list by
			// passing it as the constructor parameter named "addresses".
			projectCreatorContainer.RegisterType<Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>>(
				new InjectionFactory(c =>
					new Func<IEnumerable<SiteAndAddressModel>, AddressSearchWindow>(addresses
						=> c.Resolve<AddressSearchWindow>(new ParameterOverride("addresses", addresses)))));
			var setUpWindow = projectCreatorContainer.Resolve<SetUpProjectPlanner>();
			setUpWindow.ViewModel.CreatingProject = true;
			setUpWindow.Owner = FindActiveWindow();
			var result = setUpWindow.ShowDialog();
			projectCreatorContainer.Dispose();
			// ShowDialog returns a nullable bool; null or false means the dialog was cancelled,
			// leaving both the result and the out project null.
			if (result != null && (bool) result)
			{
				var phaseName = setUpWindow.ViewModel.PhaseName.Value;
				var levelName = setUpWindow.ViewModel.LevelName.Value;
				var releaseName = setUpWindow.ViewModel.ReleaseName.Value;
				// The names entered in the set-up window become the node aliases, the same role
				// the stored aliases play when reopening.
				_nodeService.PassNodeValues(phaseName, levelName, releaseName, 0);
				var customer = setUpWindow.ViewModel.Customer;
				var salesPerson = setUpWindow.ViewModel.SalesPerson;
				var contact = setUpWindow.ViewModel.OrderTransactionContact;
				project = setUpWindow.ViewModel.Project;
				var transStatusDetail = setUpWindow.ViewModel.SelectedTransactionStatusBlockDetail;
				_jobCreationService.SetValues(project, salesPerson, customer, contact, phaseName, levelName, releaseName, transStatusDetail,
					setUpWindow.ViewModel
						.SelectedTaxRateGroupId, setUpWindow.ViewModel.ProjectSequenceNumber, setUpWindow.ViewModel.SelectedLibrary);
				var linkTreeObjects = new List<ProjectPlannerNode>();
				var projectNode = new ProjectPlannerNode(
					!project.Name.Equals(string.Empty)
						? project.Name
						: project.Reference, NodeType.ProjectNode, true);
				projectNode.AssociatedEntity = project;
				linkTreeObjects.Add(projectNode);
				var projectPlannerResult = OpenProjectPlanner(projectNode, linkTreeObjects, true, project);
				// Compared by reference: OpenProjectPlanner returns either this exact ValidResult
				// instance or null.
				if (projectPlannerResult == ResultInfo.ValidResult && !projectPlannerResult.HasError)
				{
					returnValue = ResultInfo.ValidResult;
				}
			}
			return returnValue;
		}

		public ResultInfo OpenProjectPlanner(ProjectPlannerNode projectNode, List<ProjectPlannerNode> linkTreeObjects,
			bool creatingProject, Project project)
		{
			// Resolved from the main container, unlike the set-up window, which comes from a
			// disposable child container.
			var newPlannerWindow = _container.Resolve<ProjectPlanner>();
			newPlannerWindow.ViewModel.Initialize(linkTreeObjects, project, _controller.ShellId, creatingProject);
			newPlannerWindow.Owner = FindActiveWindow();
			var plannerResult = newPlannerWindow.ShowDialog();
			if (plannerResult.HasValue && plannerResult.Value)
			{
				// A new project is not saved here; saving happens only when an existing project's
				// planner is confirmed.
				if (!creatingProject)
				{
					_controller.ExecuteMultiFamilyShellSave(projectNode);
				}
				return ResultInfo.ValidResult;
			}
			// Null signals that the planner was closed without confirming.
			return null;
		}

		/// <summary>
		/// Each child structure is linked to the parent whose Guid matches its own; First throws
		/// InvalidOperationException when no parent entry carries that Guid. The link is made with
		/// a default DateTime.
		/// </summary>
		private void LinkStructures()
		{
			foreach (var childTuple in _childLinks)
			{
				var parent =
					_parentLinks.First(pt => pt.Item1 == childTuple.Item1)
						.Item2;

				_smbc.LinkStructure(childTuple.Item2, parent.Id, (long) parent.DatabaseId, childTuple.Item3,
					default(DateTime));
			}
		}

		/// <summary>
		/// Structure categories are fetched once and passed down so every release lookup reuses the
		/// same list. Phase nodes are tied into the tree only through their Parent reference, and
		/// each phase entity is stamped with the project's Guid.
		/// </summary>
		private void LoadPhases(ProjectPlannerNode projectNode, Project project,
			IDictionary<long, decimal> structureIdsToContractPrice)
		{
			var structureCategories = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(
				ApplicationSelectionListCategoryType.StructureCategory);
			var phases = _multiFamilyPhaseManagerBC.GetMultiFamilyPhasesByProjectId((long) project.DatabaseId);
			foreach (var mp in phases)
			{
				var phaseNode = new ProjectPlannerNode(mp.Name, NodeType.PhaseNode, false);
				mp.ProjectGuidId = project.Id;
				phaseNode.AssociatedEntity = mp;
				phaseNode.Parent = projectNode;
				phaseNode.HasChanges = false;
				LoadLevels(phaseNode, project, structureCategories, structureIdsToContractPrice);
			}
		}

		private void LoadLevels(ProjectPlannerNode phaseNode, Project project,
			IEnumerable<ApplicationSelectionListItem> structureCategories,
			IDictionary<long, decimal> structureIdsToContractPrice)
		{
			// Levels are fetched by the database id of the phase entity held on the phase node.
			var levels = _multiFamilyLevelManagerBC.GetMultiFamilyLevelsByPhaseId((long) phaseNode.AssociatedEntity.DatabaseId);
			foreach (var ml in levels)
			{
				var levelNode = new ProjectPlannerNode(ml.Name, NodeType.LevelNode, false);
				levelNode.AssociatedEntity = ml;
				levelNode.Parent = phaseNode;
				levelNode.HasChanges = false;
				LoadReleases(levelNode, project, structureCategories, structureIdsToContractPrice);
			}
		}

		private void LoadReleases(ProjectPlannerNode levelNode, Project project,
			IEnumerable<ApplicationSelectionListItem> structureCategories,
			IDictionary<long, decimal> structureIdsToContractPrice)
		{
			var releases = project.OrderTransactions.Where(ot =>
				ot.Structures.Where(s => s.MultiFamilyLevelId == levelNode.AssociatedEntity.DatabaseId) != null).ToList();
			// Import pattern schemes for the project's facility are fetched once per level and
			// matched by name for each structure below.
			var mgmtSchemes = _mgmtSchemeManagerBC.GetActiveMgmtSchemesWithBlankItem(project.Facility,
				integratedProgramType: SchemeType.ImportPattern);
			// One release node is created per structure on this level, not per order transaction;
			// a transaction with two structures on this level yields two nodes sharing the same
			// transaction entity.
			foreach (var re in releases)
			{
				foreach (
					var structure in
					re.Structures.ToList().Where(s => s.MultiFamilyLevelId == levelNode.AssociatedEntity.DatabaseId))
				{
					// Refreshed first so that the TrackingPoints read further down reflect current
					// data.
					_trackingPointManagerBC.RefreshTrackingPoints(structure, null);
					var releaseNode = new ProjectPlannerNode(re.Name, NodeType.ReleaseNode, false);
					releaseNode.AssociatedEntity = re;
					releaseNode.Parent = levelNode;
					// An empty Guid means no category; otherwise First throws if the id is not in
					// the category list.
					if (structure.CategoryId != Guid.Empty)
					{
						structure.Category =
							structureCategories.First(sc => sc.Id == structure.CategoryId);
						releaseNode.SelectedStructureCategory = structure.Category;
					}
					releaseNode.EstimatedArea = structure.EstimatedArea;
					releaseNode.EstimatedLinealLength = structure.EstimatedLinealLength;
					releaseNode.EstimatedNominalVolume = structure.EstimatedNominalVolume;
					releaseNode.PurchaseOrderNumber = structure.PurchaseOrderNumber;
					// Stays null when no scheme name equals the structure's import pattern name.
					releaseNode.SelectedImportPattern = mgmtSchemes.FirstOrDefault(ip =>
						ip.Name.Equals(structure.ModelImportPatternBasedOnName));
					releaseNode.StructureName = structure.Name;
					// The node stores the inverse of the structure's lock flag.
					releaseNode.IsPriceUnlocked = !structure.IsPriceLocked;
					releaseNode.JobNumber = structure.JobNumber;
					releaseNode.PotentialReference = re.Reference;
					releaseNode.OTReference = re.Reference;
					releaseNode.OTSequenceNumber = re.SequenceNumber;
					// Structures without a database id, or whose id has no entry in the price
					// dictionary, keep the node's default contract price.
					if (structure.DatabaseId.HasValue)
					{
						if (structureIdsToContractPrice.TryGetValue(structure.DatabaseId.Value, out var cp))
						{
							releaseNode.ContractPrice = cp;
						}
					}

					// If either definition is null, both are reloaded from the cached project's
					// facility before being assigned to the node.
					if (_deliveryTrackingPointDef == null || _productionTrackingPointDef == null)
					{
						if (_controller.CachedCurrentProject != null)
						{
							LoadTrackingPointDates();
						}
					}

					releaseNode.ProductionTrackingPointDefinition = _productionTrackingPointDef;
					releaseNode.DeliveryTrackingPointDefinition = _deliveryTrackingPointDef;
					// Tracking point dates are converted to local time; points matching neither
					// definition are ignored, and a later matching point overwrites an earlier
					// one.
					foreach (var tp in structure.TrackingPoints)
					{
						if (_deliveryTrackingPointDef != null && tp.TrackingPointDefinitionId == _deliveryTrackingPointDef.Id)
						{
							releaseNode.DeliveryDate = tp.TrackingPointDate?.ToLocalTime();
						}
						else if (_productionTrackingPointDef != null && tp.TrackingPointDefinitionId == _productionTrackingPointDef.Id)
						{
							releaseNode.ProductionDate = tp.TrackingPointDate?.ToLocalTime();
						}
					}
					// Cleared last, after every property is assigned, so the node starts out with
					// no pending changes.
					releaseNode.HasChanges = false;
					_releaseNodes.Add(releaseNode);
				}
			}
		}

		/// <summary>
		/// Matches the facility's tracking point facilities against the delivery and production
		/// schedule date list items; a later match overwrites an earlier one, and a definition with
		/// no match keeps its previous value.
		/// </summary>
		private void LoadTrackingPointDates()
		{
			var deliveryScheduleDateList
				= _applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(
					ApplicationSelectionListItemType.DeliveryScheduleDate);
			var productionScheduleDateList
				= _applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(
					ApplicationSelectionListItemType.ProductionScheduleDate);
			// Requires a cached current project, which both callers check before calling.
			foreach (var tfd in _controller.CachedCurrentProject.Facility.TrackingPointFacilities)
			{
				if (deliveryScheduleDateList != null 
				    && tfd.ScheduledDateId == deliveryScheduleDateList.Id)
				{
					_deliveryTrackingPointDef = tfd.TrackingPointDefinition;
				}
				else if (productionScheduleDateList != null
				         && tfd.ScheduledDateId == productionScheduleDateList.Id)
				{
					_productionTrackingPointDef = tfd.TrackingPointDefinition;
				}
			}
		}
        
		/// <summary>
		/// A null project yields an empty sequence, and structures without a database id are
		/// skipped; the result is lazy, so the caller materializes it with ToArray.
		/// </summary>
		private IEnumerable<long> GetAllStructureIds(Project project)
		{
			return project != null 
				? project.OrderTransactions.SelectMany(x => x.Structures).Where(x => x.DatabaseId != null).Select(x => (long)x.DatabaseId)
				: Enumerable.Empty<long>();
		}
	}
}
