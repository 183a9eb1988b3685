using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Resources;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.Management.Projects.UI.Services.ProductionGroup;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.ReportEngine.DataContext;
using Prism.Events;
using Prism.Regions;
using Unity;

namespace LormeNix.Management.Projects.UI
{
	/// <summary>
	/// Tracks unsaved edits for one shell and holds the edit locks for the selection. The order
	/// transaction is the current level and a selected structure is the secondary level.
	/// </summary>
	public sealed class ProjectsController : ObservableObject, IProjectsController
	{
		private IUnityContainer _container;
		private IRegionManager _regionManager;
		private readonly IEventAggregator _eventAggregator;
		private readonly ReportingContextBuilder _reportingContextBuilder;
		private readonly ISaveAndLoadService _saveAndLoadService;
		private readonly INavigationSelectionService _selectionService;
		/// <summary>
		/// Maps lock entity type names to display names for the generic lock message.
		/// </summary>
		private readonly Dictionary<string, string> _entityNameMapper = new Dictionary<string, string>{{"Project",Resource.Project_TypeName},{"OrderTransaction",Resource.OrderTransaction_TypeName},{"Structure",ProjectManagement.Resources.Resource.Structure_TypeName}};
		private LormeNix.Infrastructure.SoftLocking.Entity.EntityLock _currentLevelLock;
		private bool _hasChanges;
		private LormeNix.Infrastructure.SoftLocking.Entity.EntityLock _secondaryLevelLock;

		#region Properties
		public Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures { get; } = new Dictionary<string, FeatureSuppressionTypes>();

		/// <summary>
		/// Gets a value indicating whether this instance has changes.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has changes; otherwise, <c>false</c>.
		/// </value>
		public bool HasChanges
		{
			get => _hasChanges;
			set => Set(ref _hasChanges, value, nameof(HasChanges));
		}

		/// <summary>
		/// Gets the current level lock.
		/// </summary>
		/// <value>
		/// The current level lock.
		/// </value>
		public LormeNix.Infrastructure.SoftLocking.Entity.EntityLock CurrentLevelLock
		{
			get => _currentLevelLock;
			private set => Set(ref _currentLevelLock, value, nameof(CurrentLevelLock));
		}

		/// <summary>
		/// Gets the secondary level lock.
		/// </summary>
		/// <value>
		/// The secondary level lock.
		/// </value>
		public LormeNix.Infrastructure.SoftLocking.Entity.EntityLock SecondaryLevelLock
		{
			get => _secondaryLevelLock;
			private set => Set(ref _secondaryLevelLock, value, nameof(SecondaryLevelLock));
		}

		/// <summary>
		/// Gets the shell identifier.
		/// </summary>
		/// <value>
		/// The shell identifier.
		/// </value>
		public Guid ShellId { get; }
		#endregion

		#region Construction / Destruction
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectsController"/> class.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="shellId">The shell identifier.</param>
		/// <param name="regionManager">The region manager.</param>
		/// <param name="productionGroupService">The production group service.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="jobInfoService">The job information service.</param>
		/// <param name="jobSiteService">The job site service.</param>
		/// <param name="notesService">The notes service.</param>
		/// <param name="reportingContextBuilder">The reporting context service.</param>
		/// <param name="saveAndLoadService">The save and load project service.</param>
		/// <param name="schedulingService">The scheduling service.</param>
		/// <param name="selectionService">The selection service.</param>
		/// <param name="trackingPointService">The tracking point service.</param>
		public ProjectsController(IUnityContainer container, IRegionManager regionManager, System.Guid shellId, IProductionGroupService productionGroupService, IEventAggregator eventAggregator, IJobInfoService jobInfoService, IJobSiteService jobSiteService, INotesService notesService, ReportingContextBuilder reportingContextBuilder, ISaveAndLoadService saveAndLoadService, ISchedulingService schedulingService, INavigationSelectionService selectionService, ITrackingPointService trackingPointService, IPricingService pricingDetailsService)
		{
			_container = container;
			_regionManager = regionManager;
			ShellId = shellId;

			_eventAggregator = eventAggregator;

			_reportingContextBuilder = reportingContextBuilder;
			_saveAndLoadService = saveAndLoadService;
			_selectionService = selectionService;

			_selectionService.SelectionChanged += SelectionService_SelectionChanged;
			_saveAndLoadService.OnSave += OnSaveOrReload;
			_saveAndLoadService.OnReload += OnSaveOrReload;

			// Any service change marks the view dirty. Only a save, a reload or a new selection
			// clears it.
			productionGroupService.HasChanged += OnHasChanged;
			schedulingService.HasChanged += OnHasChanged;

			jobInfoService.HasChanged += OnHasChanged;
			jobSiteService.HasChanged += OnHasChanged;

			notesService.HasChanged += OnHasChanged;
			trackingPointService.HasChanged += OnHasChanged;
			pricingDetailsService.HasChanged += OnHasChanged;

			_eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>().Subscribe(EntityArchivedPurgedOrRestored, ThreadOption.UIThread);
		}

		#endregion

		#region IProjectsController Members

		/// <summary>
		/// Valid only after an entity is loaded; CurrentType.Value throws while it has no value.
		/// </summary>
		public DataContextPart ReportingContext => _reportingContextBuilder.BuildDataContext(_saveAndLoadService.CurrentType.Value, _saveAndLoadService.CurrentDatabaseId);

		/// <summary>
		/// This method is used to cleanup the controller.
		/// </summary>
		public void Cleanup()
		{
			// Unsubscribing first keeps a late selection change from taking new locks after they
			// are released below.
			_selectionService.SelectionChanged -= SelectionService_SelectionChanged;
			_saveAndLoadService.OnSave -= OnSaveOrReload;
			_saveAndLoadService.OnReload -= OnSaveOrReload;

			UnlockLevel();
			UnlockSecondaryLevel();

			_container.Dispose();

			DisposeFields();

			// CompactOnce applies to the next blocking full collection, which the forced
			// generation 2 collection triggers. The mode then reverts to Default.
			System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
			System.GC.Collect(2);
		}
		#endregion IProjectsController Members

		#region Static Protected

		/// <summary>
		/// Gets the current users highest privilege for the <paramref name="facility"/>.
		/// </summary>
		/// <param name="permission">The permission.</param>
		/// <param name="facility">The facility.</param>
		/// <returns>A <see cref="Privilege"/> indicating the users highest privilege.</returns>
		public static Infrastructure.Entity.Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility)
		{
			// A null facility passes a null id to the privilege check.
			return SecurityLogicAPI.GetCurrentUserPrivilege(permission, facility?.Id);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// This method is used to release object references, etc.
		/// </summary>
		private void DisposeFields()
		{
			_container = null;
			_regionManager = null;
		}

		private void SelectionService_SelectionChanged(object sender, System.EventArgs e)
		{
			if (_selectionService.SelectedNavigationNode != null)
			{
				// The entity is loaded before locking, and the dirty flag is cleared once the new
				// entity is in place. A null selection leaves the existing locks and state
				// untouched.
				_saveAndLoadService.LoadNewEntity(_selectionService.SelectedNavigationNode);

				HasChanges = false;

				LockLevel();
			}
		}

		/// <summary>
		/// Handles the HasChanged event of the various services.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnHasChanged(object sender, EventArgs e)
		{
			HasChanges = true;
		}

		/// <summary>
		/// Handles the OnSave and OnReload events of the _saveAndLoadService.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		private void OnSaveOrReload(object sender, EventArgs e)
		{
			HasChanges = false;
		}

		/// <summary>
		/// This method is used to display the lock, archive and purge state in the status bar.
		/// </summary>
		private void DisplayMessageInStatusBar()
		{
			// Lock messages take priority. The archive and purge state is shown only when no lock
			// message applies.
			string message = string.Empty;
			if (_currentLevelLock != null)
			{
				// A lock that is not an edit lock always produces text. An edit lock produces text
				// only if it is also a checkout or export lock.
				if (!_currentLevelLock.IsEditLock)
				{
					if (_currentLevelLock.IsExportLock)
					{
						message = string.Format(Resource.SoftLocking_OTExportedAndLockedMessage, _currentLevelLock.LockInfo);
					}
					else
					{
						message = string.Format(Resource.SoftLocking_GenericLockMessage, GetLocalizedEntityName(_currentLevelLock.LockedEntityType), _currentLevelLock.LockInfo);
					}
				}
				else if (_currentLevelLock.IsCheckoutLock)
				{
					message = string.Format(Resource.SoftLocking_StructureCheckedOutByCurrentUserMessage, _currentLevelLock.LockCheckoutPath);
				}
				else if (_currentLevelLock.IsExportLock)
				{
					message = Resource.SoftLocking_OTExportedAndLockedByCurrentUserMessage;
				}
			}
			// This unbraced if governs the whole archive and purge chain below. The combined
			// archived-and-purged case must stay first, or the single-flag branches would hide it.
			if (message == string.Empty)
			if ((_selectionService.SelectedOrderTransaction?.IsArchived == true) && (_selectionService.SelectedOrderTransaction?.IsPurged == true))
			{
				message = ProjectManagement.Resources.Resource.PurgeJobs_TransactionIsArchivedAndPurged;
			}
			else if (_selectionService.SelectedOrderTransaction?.IsArchived == true)
			{
				message = ProjectManagement.Resources.Resource.ArchiveRestore_TransactionIsArchived;
			}
			else if (_selectionService.SelectedOrderTransaction?.IsPurged == true)
			{
				message = ProjectManagement.Resources.Resource.PurgeJobs_TransactionIsPurged;
			}
			// Published even when empty, which clears this shell's status bar.
			var displayStatusBarEventArgs = new DisplayStatusBarMessageEventArgs(message, ShellId);
			_eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Publish(displayStatusBarEventArgs);
		}

		private string GetLocalizedEntityName(string entityType)
		{
			if (_entityNameMapper.TryGetValue(entityType, out string resourceName))
			{
				return resourceName;
			}
			// Unknown types give an empty name, so the generic message shows no entity name.
			return string.Empty;
		}

		#region Soft Locking

		/// <summary>
		/// Locks the level.
		/// </summary>
		private void LockLevel()
		{
			var otNode = _selectionService.SelectedNavigationNode;
			// When a structure is selected, the structure takes the secondary lock and its order
			// transaction takes the current lock. Any other node is itself the current level.
			var structureNode = _selectionService.SelectedNavigationNode as IStructureNavigationNode;
			if (structureNode != null)
			{
				otNode = structureNode.OrderTransaction;
				if (SecondaryLevelLock != null)
				{
					// The old structure lock is released if it belongs to another structure or is
					// not an edit lock.
					if (SecondaryLevelLock.LockedEntityId != structureNode.Id || !SecondaryLevelLock.IsEditLock)
					{
						UnlockSecondaryLevel();
					}
				}
				SecondaryLevelLock = LormeNix.Infrastructure.ManagerBC.LockHelper.LockEntity(structureNode.Id, ShellId.ToString(), structureNode.GetType().GetManagementType(), 1);
			}
			else if (_secondaryLevelLock != null)
			{
				//Navigated back to OT, so unlock and create new SL.
				UnlockSecondaryLevel();
			}

			if (CurrentLevelLock != null)
			{
				// Same rule for the order transaction lock: release it only when the entity
				// changed or it was not an edit lock.
				if (CurrentLevelLock.LockedEntityId != otNode.Id || !CurrentLevelLock.IsEditLock)
				{
					UnlockLevel();
				}
			}
			CurrentLevelLock = LormeNix.Infrastructure.ManagerBC.LockHelper.LockEntity(otNode.Id, ShellId.ToString(), otNode.GetType().GetManagementType(), 1);
			// Refreshed after both locks are settled, so the bar reflects the new current lock.
			DisplayMessageInStatusBar();
		}

		/// <summary>
		/// Unlocks the level.
		/// </summary>
		private void UnlockLevel()
		{
			if (CurrentLevelLock != null)
			{
				LormeNix.Infrastructure.ManagerBC.LockHelper.UnlockEntity(CurrentLevelLock);
				CurrentLevelLock = null;
				// Only the current level lock is shown in the status bar, so releasing the
				// secondary lock needs no refresh.
				DisplayMessageInStatusBar();
			}
		}

		/// <summary>
		/// Unlocks the secondary level.
		/// </summary>
		private void UnlockSecondaryLevel()
		{
			if (SecondaryLevelLock != null)
			{
				LormeNix.Infrastructure.ManagerBC.LockHelper.UnlockEntity(SecondaryLevelLock);
				SecondaryLevelLock = null;
			}
		}
		#endregion
		#endregion

		#region Events Handling

		/// <summary>
		/// Handles an entity being archived, purged or restored.
		/// </summary>
		/// <param name="obj">The object.</param>
		private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
		{
			// Re-evaluates the archive and purge flags of the selected order transaction.
			DisplayMessageInStatusBar();
		}
		#endregion
	}
}
