/*
 * Drives the admin shell's main working region. It listens for navigation selection changes,
 * resolves the views for the selected group from the Unity container and sets each view's mode
 * from the user's privileges. It also tracks the active view so the shell can bind its save and
 * cancel commands and hold an edit lock on it. The current organization is held here and changes
 * through ChangeOrganization or an OrganizationChangedEvent, raising CurrentOrganizationChanged
 * either way. An optional Transfer Center module is built asynchronously, and callers attach work
 * to it through AddTCModuleContinuationTask on the UI synchronization context captured at
 * construction. Cleanup must run at the end to unsubscribe events, release the lock, dispose the
 * Transfer Center module and dispose the container.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.Shell;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Configuration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Management.Settings;
using LormeNix.Materials.API;
using LormeNix.TransferCenter.SharedTypes.API;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using Unity.Resolution;

namespace LormeNix.Admin.UI
{
    /// <summary>
    ///  Handles the user's Admin actions
    /// </summary>
    public class AdminController : PresentationManager, IAdminController, ICleanupable
    {
        /// <summary>
        /// Used to scope status bar messages, the Transfer Center module and the owner of error
        /// dialogs to this shell.
        /// </summary>
        private readonly Guid _shellId;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly IEventAggregator _eventAggregator;
        private readonly SyncHelper _syncHelper;
        /// <summary>
        /// Its CanExecute always returns false, so buttons bound to SaveCommand or CancelCommand
        /// stay disabled whenever the active view has no savable view model.
        /// </summary>
        private readonly DelegateCommand _emptyCommand;
        private readonly LormeNix.Foundation.UI.Behaviors.PreviewMouseDownHandler _tabSwitchPreviewEventHandler;
        /// <summary>
        /// Both subscription tokens are kept only so Cleanup can unsubscribe the two handlers.
        /// </summary>
        private readonly SubscriptionToken _orgChangedToken;
        private readonly SubscriptionToken _selectionChangedToken;
        private readonly IRegion _mainWorkingRegion;
        private readonly IAdminSyncManager _syncManager;
        /// <summary>
        /// Held weakly so a removed tab can still be collected; readers go through Target, which
        /// becomes null once the tab is gone.
        /// </summary>
        private WeakReference _lastTabSelected;
        private readonly Prism.Common.ObservableObject<bool> _displayBusinessHierarchyNode = new Prism.Common.ObservableObject<bool>();
        private readonly Prism.Common.ObservableObject<bool> _displayFacilityDeliveryNode = new Prism.Common.ObservableObject<bool>();
        /// <summary>
        /// Keys are either a BusinessObjectType name (enum ToString) or a full type name, matched
        /// against a view type's ToString when views are filtered for suppression.
        /// </summary>
        private readonly Dictionary<string, FeatureSuppressionTypes> _suppressibleFeatures = new Dictionary<string, FeatureSuppressionTypes>();
        /// <summary>
        /// Null when the Transfer Center API is disabled; otherwise it completes with the module,
        /// or with null when no client could be obtained.
        /// </summary>
        private readonly Task<TransferCenterConfigurationModule> _transferCenterModuleTask;
        private readonly FacilityManagerBC _facilityManagerBC;
        private OrganizationNavigationViewModel _navigationViewModel;
        private LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization _currentOrganization;
        private Reporting.ReportEngine.DataContext.DataContextPart _reportingDataContext;
        private ICommand _saveCommand;
        private ICommand _cancelCommand;
        /// <summary>
        /// Non-null only while a lockable view with locking info is active; UnlockView releases it
        /// and clears it.
        /// </summary>
        private EntityLock _mainViewLock;
        private bool _isSingleFacility;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdminController"/> class.
        /// </summary>
        public AdminController(Unity.IUnityContainer container, IRegionManager regionManager, IEventAggregator eventAggregator
            , SyncHelper syncHelper, IAdminSyncManager syncManager, ManagementUserSettings managementUserSettings, Guid shellId)
            : base(container, regionManager)
        {
            this._eventAggregator = eventAggregator;
            this._syncHelper = syncHelper;
            this._syncManager = syncManager;
            this._managementUserSettings = managementUserSettings;
            this._shellId = shellId;

            // The action does nothing and CanExecute returns false.
            _emptyCommand = new DelegateCommand(() => { }, () => false);
            // The region is looked up once here, so it must already be registered when the
            // controller is built.
            this._mainWorkingRegion = this._regionManager.Regions["MainWorkingRegion"];
            _tabSwitchPreviewEventHandler = new LormeNix.Foundation.UI.Behaviors.PreviewMouseDownHandler(PreviewTabSwitch);
            // The filter lets only events sent by a BusinessLevelModifierViewModel reach
            // OnOrganizationChanged; other senders are ignored.
            _orgChangedToken = eventAggregator.GetEvent<OrganizationChangedEvent>().Subscribe<OrganizationChangedEventArgs>(OnOrganizationChanged
                                   , e => e.Sender is BusinessLevelModifierViewModel);
            // Delivered on the UI thread; with keepSubscriberReferenceAlive false the aggregator
            // does not keep this controller alive, so the token is needed for an explicit
            // unsubscribe.
            _selectionChangedToken = eventAggregator.GetEvent<Foundation.UI.Events.SelectedItemChangedEvent>().Subscribe(OnSelectedItemChanged, ThreadOption.UIThread, false);

            // Two business object types share Assignment and two share ProductionLocation, so
            // suppressing one feature hides both of its entries.
            _suppressibleFeatures.Add(BusinessObjectType.SalesOrder.ToString(), FeatureSuppressionTypes.Assignment);
            _suppressibleFeatures.Add(BusinessObjectType.Estimate.ToString(), FeatureSuppressionTypes.Assignment);
            _suppressibleFeatures.Add(BusinessObjectType.StandardCut.ToString(), FeatureSuppressionTypes.JobAssignments);
            _suppressibleFeatures.Add(BusinessObjectType.Location.ToString(), FeatureSuppressionTypes.ProductionLocation);
            _suppressibleFeatures.Add(BusinessObjectType.Task.ToString(), FeatureSuppressionTypes.ProductionLocation);
            // Type entries use ToString, which yields the full type name, the same form
            // OnAdminOrMaterialsSelectedItemChanged passes for each candidate view.
            _suppressibleFeatures.Add(typeof(ConfigureReportGroupsView).ToString(), FeatureSuppressionTypes.ReportGroups);
            _suppressibleFeatures.Add(typeof(DeliveryTemplate).ToString(), FeatureSuppressionTypes.FacilityDelivery);
            _suppressibleFeatures.Add(typeof(LormeNix.Admin.UI.FacilityConfig.Scheduling.ConfigureCalendarView).ToString(), FeatureSuppressionTypes.Scheduling);
            _suppressibleFeatures.Add(BusinessObjectType.PackagingRuleSet.ToString(), FeatureSuppressionTypes.Packaging);

            this._facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

            // Start disabled until a savable view becomes active.
            this._saveCommand = _emptyCommand;
            this._cancelCommand = _emptyCommand;
            // Adding or removing an active view swaps the save and cancel commands and takes or
            // releases the edit lock.
            this._mainWorkingRegion.ActiveViews.CollectionChanged += ActiveViewsCollectionChanged;

            // A fully licensed installation starts on the home facility; otherwise the operating
            // company is the starting organization.
            if (LormeNix.Administration.BusinessManagers.LicenseManager.ManagementLicenseManager.Instance.IsFullyLicensed)
            {
                this._currentOrganization = this._facilityManagerBC.GetHomeFacility();
            }
            else
            {
                this._currentOrganization = Fusion.Model.ApplicationModel.OperatingCompany;
            }
            // Kept so IsViewSkipped can hide the business overview when only one facility exists.
            this._isSingleFacility = this._facilityManagerBC.HasSingleFacility();

            this._displayBusinessHierarchyNode.Value = Fusion.Model.ApplicationModel.SystemSetting.IsBusinessHierarchyActivated;
            // A null organization asks for the suppression setting without a specific facility;
            // the delivery node shows only when that feature is not suppressed.
            this._displayFacilityDeliveryNode.Value = !new FeatureSuppressionSettingsHelper().GetIsSuppressed(null, FeatureSuppressionTypes.FacilityDelivery);

            // When the API is disabled the module task stays null and every continuation helper
            // quietly does nothing.
            if (TransferCenterAPIWrapper.IsEnabled)
            {
                var tcApiWrapper = new TransferCenterAPIWrapper();

                // With OnlyOnRanToCompletion, a faulted or canceled GetAPI leaves this
                // continuation canceled, so the module task ends Canceled and later
                // OnlyOnRanToCompletion continuations never run.
                _transferCenterModuleTask =
                    tcApiWrapper.GetAPI()
                        .ContinueWith
                        (
                            task =>
                            {
                                // Reading Result cannot throw here because the continuation only
                                // runs after successful completion.
                                var client = task.Result;
                                if (client == null)
                                {
                                    // A missing client yields a null module, so continuations must
                                    // null-check task.Result.
                                    return null;
                                }
                                // Built on the UI synchronization context captured by
                                // FromCurrentSynchronizationContext, which requires the
                                // constructor to run on a thread that has one.
                                return new TransferCenterConfigurationModule(_shellId, client);
                            }, System.Threading.CancellationToken.None
                            , TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext()
                        );
            }
        }

        /// <summary>
        /// Gets the Id representing this shell - typically used to associate commands that belong to
        /// this parent shell container.
        /// </summary>
        /// <value>The shell id.</value>
        public Guid ShellId
        {
            get { return _shellId; }
        }

        /// <summary>
        /// Gets whether the Management\BusinessHierarchy node is displayed.
        /// </summary>
        public Prism.Common.ObservableObject<bool> DisplayBusinessHierarchyNode
        {
            get { return this._displayBusinessHierarchyNode; }
        }

        /// <summary>
        /// Gets the lock for editing the current main view.
        /// </summary>
        public EntityLock MainViewLock
        {
            get { return _mainViewLock; }
        }

        /// <summary>
        /// Gets the save command associated with the active view.
        /// </summary>
        public ICommand SaveCommand
        {
            get { return _saveCommand; }
        }

        /// <summary>
        /// Gets the cancel command associated with the active view.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Gets the mouse down behavior that intercepts the switching of tabs to give the user a chance to save the tab being switched from.
        /// </summary>
        public LormeNix.Foundation.UI.Behaviors.IMouseButtonEventHandler TabSwitchPreviewEventHandler
        {
            get { return _tabSwitchPreviewEventHandler; }
        }

        /// <summary>
        /// Returns the live dictionary, so entries added by callers affect later suppression
        /// checks.
        /// </summary>
        public Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures
        {
            get { return _suppressibleFeatures; }
        }

        public LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization CurrentOrganization
        {
            get { return _currentOrganization; }
        }

        public Reporting.ReportEngine.DataContext.DataContextPart ReportingDataContext
        {
            get
            {
                return this._reportingDataContext;
            }
            set
            {
                // Only the field changes; no change notification is raised.
                if (this._reportingDataContext != value) { this._reportingDataContext = value; }
            }
        }

        public bool IsSingleFacility
        {
            get { return _isSingleFacility; }
            set { _isSingleFacility = value; }
        }

        public bool UseProjectGroups
        {
            // Re-read from configuration on every access; any non-blank value turns the feature
            // on.
            get { return !string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:UseProjectGroups")); }
        }

        public bool IsDataWarehouseAvailable
        {
            // Same rule as UseProjectGroups: a non-blank configuration value means the warehouse
            // is available.
            get { return !string.IsNullOrWhiteSpace(ConfigLibrary.GetCurrentConfigurationData("mgmt:DataWarehouse")); }
        }

        public Prism.Common.ObservableObject<bool> DisplayFacilityDeliveryNode
        {
            get { return this._displayFacilityDeliveryNode; }
        }

        public Task<TransferCenterConfigurationModule> TransferCenterModuleTask
        {
            get { return _transferCenterModuleTask; }
        }

        /// <summary>
        /// Gets/Sets the OrganizationNavigationViewModel to be used by the TC
        /// If MUST be Set prior to using the _transferCenterModuleTask
        /// </summary>
        public OrganizationNavigationViewModel NavigationViewModel
        {
            get { return this._navigationViewModel; }
            set
            {
                // Stored before the continuation is attached; the lambda reads the field when it
                // runs, so the latest value set wins.
                this._navigationViewModel = value;

                // If the module task already finished, the continuation is still queued on the UI
                // context rather than run inline; with Transfer Center disabled nothing is
                // attached.
                AddTCModuleContinuationTask(task =>
                {
                    var tcModule = task.Result;
                    if (tcModule != null)
                    {
                        tcModule.NavigationViewModel = this._navigationViewModel;
                    }
                }
                        , System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
            }
        }

        /// <summary>
        /// Raised on every ChangeOrganization call, including ones that keep the same organization,
        /// carrying the navigation key.
        /// </summary>
        public event EventHandler<CurrentOrganizationChangedEventArgs> CurrentOrganizationChanged;

        /// <summary>
        /// Raised whenever SaveCommand and CancelCommand may have changed, so bindings should
        /// re-read them.
        /// </summary>
        public event EventHandler ActiveViewChanged;

        /// <summary>
        ///  Adds an initialization continuation as it will not be known when TC is initialized
        /// </summary>
        /// <param name="continuationAction">
        ///  the action to complete when the TC Api is initialized
        /// </param>
        public Task AddTCModuleContinuationTask(Action<Task<TransferCenterConfigurationModule>> continuationAction
                                                    , TaskContinuationOptions continuationOptions = TaskContinuationOptions.OnlyOnRanToCompletion)
        {
            // Returns null when Transfer Center is disabled; otherwise the continuation runs on
            // the UI context captured at this call, under the given options.
            return _transferCenterModuleTask?.ContinueWith(continuationAction
                                                                    , System.Threading.CancellationToken.None
                                                                    , continuationOptions, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Iterate over the models and refreshes the entity in the clone list with values from the cache
        /// </summary>
        /// <param name="modelsToRefresh">The models to refresh.</param>
        public void RefreshModels(IEnumerable<BaseEntity> modelsToRefresh)
        {
            // A null syncOnDemand makes the overload use its default type filter.
            RefreshModels(modelsToRefresh, syncOnDemand: null);
        }

        /// <summary>
        /// Iterate over the models and refreshes the entity in the clone list with values from the cache
        /// </summary>
        /// <param name="modelsToRefresh">The models to refresh.</param>
        public void RefreshModels(IEnumerable<BaseEntity> modelsToRefresh, ISyncOnDemand syncOnDemand)
        {
            // Default filter for the sync refresh: configuration blocks and organizations, passed
            // with the inclusive flag false.
            Type[] types = new Type[] { typeof(IConfigurationBlock), typeof(IOrganization) };
            foreach (var modelToRefresh in modelsToRefresh)
            {
                // The cache is chosen by each model's runtime type, so a mixed list is handled
                // item by item.
                var cache = EntityCacheFactory.Instance.GetCache(modelToRefresh.GetType());
                // get the copy
                var refreshedEntity = cache.GetValue(modelToRefresh.Id);
                // A model whose Id is absent from its cache is left unchanged and not synced.
                if (refreshedEntity != null)
                {
                    if (syncOnDemand != null)
                    {
                        // The caller's sync request decides which entity types are included and
                        // whether the list is inclusive.
                        _syncManager.AdminRefreshEntityEx(refreshedEntity, syncOnDemand.InclusiveIndication, syncOnDemand.EntityTypes);
                    }
                    else
                    {
                        // After the sync manager updates the cached entity, its values are
                        // deep-copied back into the caller's model.
                        _syncManager.AdminRefreshEntityEx(refreshedEntity, false, types);
                    }
                    
                    // refresh the copy
                    ManagerBCHelper.DeepCopy(refreshedEntity, modelToRefresh, cache);
                }
            }
        }

        ///<summary>
        /// Refreshes the clone list from the cache list. Any additions or deletions to cacheList are picked up in cloneList.
        /// The position of entities in cacheList is not necessarily mirrored in cloneList.
        /// </summary>
        /// <param name="cacheList"></param>
        /// <param name="cloneList"></param>
        public void RefreshCloneListFromCacheList<T>(IEnumerable<T> cacheList, IList<T> cloneList) where T : BaseEntity
        {
            // The typed cache is handed to DeepCopy so nested values resolve against the same
            // cache.
            EntityCache<T> cache = EntityCacheFactory.Instance.GetCache<T>();

            // Matches entries by Id using a linear search per item, so the cost grows with the
            // product of both list sizes; the first clone with that Id wins.
            foreach (BaseEntity be in cacheList.Cast<BaseEntity>())
            {
                BaseEntity valueInClone = (BaseEntity)cloneList.Where(item => item.Id == be.Id)
                                                               .FirstOrDefault();
                //Add new entities (those that are in the cache but not the clone list)
                if (valueInClone == null)
                {
                    // Cache entries missing from the clone list are added as clones and appended
                    // at the end, so order is not kept.
                    cloneList.Add((T)be.Clone());
                }
                else
                {
                    // Existing clones are updated in place, keeping references held by bound views
                    // valid.
                    ManagerBCHelper.DeepCopy(be, valueInClone, cache);
                }
            }

            //Remove entities that are no longer in the cacheList
            IList<BaseEntity> itemsToRemove = new List<BaseEntity>();
            // Removals are collected first because removing from cloneList while enumerating it
            // would invalidate the enumerator.
            foreach (BaseEntity be in cloneList.Cast<BaseEntity>())
            {
                // For example, cache {A, B} and clones {B', C'} become {B', A}: B' is refreshed, A
                // is cloned in and C' is marked here for removal.
                if (cacheList.Where(item => item.Id == be.Id).FirstOrDefault() == null)
                {
                    itemsToRemove.Add((T)be);
                }
            }

            if (itemsToRemove.Count > 0)
            {
                foreach (BaseEntity item in itemsToRemove)
                {
                    // Removal relies on the list's own equality for T, matching the instance
                    // gathered above.
                    cloneList.Remove((T)item);
                }
            }
        }

        /// <summary>
        /// Order matters: views are deactivated and handlers detached before the lock is released,
        /// and the container is disposed last since the views were resolved from it.
        /// </summary>
        public void Cleanup()
        {
            //Clean up the memory for child views
            DeactivateLoadedViews(_mainWorkingRegion);

            // Reset isActive on MMS DropShip MaterialCommonSettings
            MaterialApi.Instance.CheckForReset(null, Guid.Empty);

            // Cleanup our events
            _eventAggregator.GetEvent<Foundation.UI.Events.SelectedItemChangedEvent>().Unsubscribe(_selectionChangedToken);
            // After unsubscribing, organization and selection events from the aggregator no longer
            // reach this controller.
            _eventAggregator.GetEvent<OrganizationChangedEvent>().Unsubscribe(_orgChangedToken);

            // Releasing the lock also publishes an empty status bar message for this shell.
            UnlockView();

            // ExecuteSynchronously lets the dispose run inline when the module task finishes; a
            // pending module task is disposed only later, after the container is gone.
            AddTCModuleContinuationTask(task => task.Result?.Dispose(), TaskContinuationOptions.ExecuteSynchronously);

            //cleanup all views by disposing of the container, thus removing all the injections and disposing of disposables
            _container.Dispose();
        }

        /// <summary>
        /// Prompts for saving in the case that a tab with a dirty tab is switched from.
        /// </summary>
        /// <param name="promptOnSaveError">True to allow the save prompt to appear if an error occurred while saving.</param>
        /// <returns>True if the tab show proceed to be switched to.</returns>
        public bool PromptForSave(bool promptOnSaveError = false)
        {
            // Defaults to true, so with no tab recorded, no savable view model or no changes, the
            // caller proceeds.
            bool save = true;
            BaseSavableBaseViewModel viewModel = null;
            if (this._lastTabSelected != null)
            {
                // Target is null once the tab has been collected, which counts as nothing to save.
                FrameworkElement fe = _lastTabSelected.Target as FrameworkElement;
                if (fe != null)
                {
                    // Formulas views keep their savable state in the nested formula builder view
                    // model, so that one is checked instead of the outer DataContext.
                    if (fe.DataContext is FormulasViewModel)
                    {
                        viewModel = ((FormulasViewModel)fe.DataContext).FormulaBuilderViewModel;
                    }
                    else
                    {
                        viewModel = fe.DataContext as BaseSavableBaseViewModel;
                    }
                }
            }

            if (viewModel != null && viewModel.HasChanges)
            {
                // Yes saves, No discards, and Cancel or closing the box keeps the user on the
                // current tab.
                switch (MessageBoxEx.ShowQuestionMessage(Infrastructure.Resources.Resource.System_Question_Cancel_Msg, MessageBoxEx.MessageBoxExButton.YesNoCancel))
                {
                    case MessageBoxEx.ResultValue.Yes:
                        // Called before Save, while the edited input field still has focus.
                        RaiseLostFocusOnCurrentFocusedInputField();
                        save = viewModel.Save();
                        // Stops here when error prompting is off, when the save succeeded, or when
                        // the user declines to discard; with prompting on, a failed save and a Yes
                        // answer fall through to discard and proceed.
                        if (!promptOnSaveError || save
                            || MessageBoxEx.ShowQuestionMessage(Common.Resources.Resource.ShellClosing_Error
                                    , MessageBoxEx.MessageBoxExButton.YesNo) != MessageBoxEx.ResultValue.Yes)
                        {
                            break;
                        }
                        // Discarding clears validator errors and HasChanges too, so the view model
                        // will not prompt again for the same edits.
                        viewModel.DiscardChanges();
                        if (viewModel.Validator != null)
                        {
                            viewModel.Validator.RemoveAllErrors();
                        }
                        viewModel.HasChanges = false;
                        // After a failed save the user chose to discard, so the switch is allowed.
                        save = true;
                        break;
                    // Discarding leaves save at true, so the switch proceeds.
                    case MessageBoxEx.ResultValue.No:
                        viewModel.DiscardChanges();
                        if (viewModel.Validator != null)
                        {
                            viewModel.Validator.RemoveAllErrors();
                        }
                        viewModel.HasChanges = false;
                        break;
                    default:
                        // Any other result blocks the switch.
                        save = false;
                        break;
                }

            }

            return save;
        }

        #region private methods

        /// <summary>
        /// Change the current organization.
        /// </summary>
        /// <param name="organization">The organization object</param>
        /// <param name="navigationKey">The navigation key to specify a sub level child when operating at a higher level</param>
        public void ChangeOrganization(LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization organization, string navigationKey)
        {
            // Reference comparison: passing the current organization skips the update but still
            // raises the event below.
            if (organization != this._currentOrganization)
            {
                // A facility is fully realized before it becomes current, so listeners see it
                // complete.
                if (organization is Facility)
                {
                    //make sure the home facility is fully realized
                    this._facilityManagerBC.FullyRealizeFacility((organization as Facility));
                }
                // The new organization's Id is then written to the user settings so the last
                // organization can be restored; a null organization stores null.
                this._currentOrganization = organization;

                //For saving and retreiving the configurations by facility
                _managementUserSettings.LastOrganizationId = this._currentOrganization?.Id;
            }
            // Raised even when the organization did not change, so listeners can still navigate to
            // the given key.
            CurrentOrganizationChanged.RaiseEvent(this, new CurrentOrganizationChangedEventArgs(navigationKey));
        }

        /// <summary>
        /// Handle the organization changed event
        /// for when the organization is changed in controls
        /// such as the ClosedView
        /// </summary>
        /// <param name="e">OrganizationChangedEventArgs</param>
        private void OnOrganizationChanged(OrganizationChangedEventArgs e)
        {
            // The as-cast gives null for an organization of another type, which then becomes the
            // current organization unless the current one is already null.
            ChangeOrganization(e.Organization as LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization, e.NavigationKey);
        }

        /// <summary>
        /// Indicates whether or not the view is to be skipped based on the other settings.
        /// </summary>
        /// <param name="viewName">The view name to determine whether it is to be skipped.</param>
        /// <param name="groupName">The group name to determine whether it is to be skipped.</param>
        /// <returns>True if the view is to be skipped.</returns>
        private bool IsViewSkipped(string viewName, string groupName)
        {
            // The only skip rule: the business overview in the operating-company overview group is
            // hidden when a single facility exists.
            return this.IsSingleFacility && viewName == "BusinessOverview" && groupName == "OperatingCompanyOverview";
        }

        private void SetReportingContext(LormeNix.Infrastructure.Entity.BaseEntity data, Guid shellId)
        {
            // Anything other than a Facility keeps the operating-company context type and the
            // default id; a facility supplies its own type and Id.
            Guid entityId = Guid.Empty;
            Reporting.ReportEngine.DataContext.DataContextType dataContextType = Reporting.ReportEngine.DataContext.DataContextType.OperatingCompany;
            Facility facility = data as Facility;
            if (facility != null)
            {
                entityId = facility.Id;
                dataContextType = Reporting.ReportEngine.DataContext.DataContextType.Facility;
            }
            this._reportingDataContext = Administration.BusinessManagers.ReportingContextHelper.CreateManagementDataContextPart(dataContextType, entityId.ToString());
        }

        /// <summary>
        /// Starts from initialMode and changes mode or privilege only when the security model is a
        /// BaseEntity or an Enum; any other model returns both unchanged.
        /// </summary>
        private LormeNix.Foundation.UI.ViewModel.Mode SetModeWithSecurityCheck(Foundation.UI.Events.SelectedItemChangedEventArgs args, ISecurityLogicModel securityLogicModel
                                                        , Mode initialMode, ref Privilege privilege)
        {
            Mode mode = initialMode;
            object secModel = securityLogicModel.GetSecurityModel(args.Data);
            BaseEntity entity = secModel as BaseEntity;
            if (entity != null)
            {
                // Privilege comes from the login security service for that specific entity.
                privilege = this._container.Resolve<LoginSecurityService>().GetCurrentUserPrivilege(entity);
                BaseEntity baseEntity = args.Data as BaseEntity;
                BaseEntity entityFromCache = null;
                // Whether the entity is new or existing is decided by looking up the selected
                // data, not the security model, in its type's cache; data that is not a BaseEntity
                // counts as new.
                if (baseEntity != null)
                {
                    var cache = EntityCacheFactory.Instance.GetCache(baseEntity.GetType());
                    entityFromCache = cache.GetValue(baseEntity.Id);
                }
                // Flags are tested by masking: uncached with Create becomes AddNew; cached with
                // Update becomes Edit; cached with Read becomes View. For example, Read|Create on
                // a cached entity gives View.
                if (entityFromCache == null && (Privilege.Create == (privilege & Privilege.Create)))
                {
                    mode = Mode.AddNew;
                }
                else if (entityFromCache != null && (Privilege.Update == (privilege & Privilege.Update)))
                {
                    mode = Mode.Edit;
                }
                else if (entityFromCache != null && (Privilege.Read == (privilege & Privilege.Read)))
                {
                    mode = Mode.View;
                }
            }
            else if (secModel is Enum securityEntity)
            {
                // For an enum security entity there is no cache lookup, so Update wins over
                // Create, then Read; none of these leaves initialMode.
                privilege = SecurityLogicAPI.GetCurrentUserPrivilege(securityEntity);
                if (Privilege.Update == (privilege & Privilege.Update))
                {
                    mode = Mode.Edit;
                }
                else if (Privilege.Create == (privilege & Privilege.Create))
                {
                    mode = Mode.AddNew;
                }
                else if (Privilege.Read == (privilege & Privilege.Read))
                {
                    mode = Mode.View;
                }
            }
            return mode;
        }

        #region Event Handlers

        /// <summary>
        ///  Handles SelectedItemChanged
        /// </summary>
        private void OnSelectedItemChanged(Foundation.UI.Events.SelectedItemChangedEventArgs args)
        {
            // Selections without data are ignored.
            if (args == null || args.Data == null)
            {
                return;
            }

            //switch module being loaded
            if (args.ModuleName == typeof(AdminModule).FullName
                || args.ModuleName == typeof(LormeNix.Materials.View.MMSModule).FullName)
            {
                OnAdminOrMaterialsSelectedItemChanged(args);
            }
            else if (args.ModuleName == typeof(TransferCenterAPI).FullName)
            {
                OnTransferCenterSelectedItemChanged(args);
            }
        }

        /// <summary>
        /// Handle selection changed for Admin or Materials UI
        /// </summary>
        /// <param name="args">
        /// </param>
        private void OnAdminOrMaterialsSelectedItemChanged(Foundation.UI.Events.SelectedItemChangedEventArgs args)
        {
            Common.UI.Navigation.NavigationItem oldNavigationItem = args.OldData as Common.UI.Navigation.NavigationItem;
            Common.UI.Navigation.NavigationItem newTag = args.Data as Common.UI.Navigation.NavigationItem;

            System.Type currentViewType = null;
            // isSameView is true when the old key differs from the new one or there was no
            // previous item; when the keys match, the active view's type is recorded to reselect
            // that tab after the views are rebuilt.
            bool isSameView = oldNavigationItem?.Key != newTag.Key;
            if (!isSameView)
            {
                // Captured before CleanupOldViews deactivates the region's views.
                currentViewType = _mainWorkingRegion.ActiveViews.FirstOrDefault()?.GetType();
            }

            //Clean up the memory on the main working region
            CleanupOldViews(oldNavigationItem, newTag);

            //Get the required privileges for each view type in the group
            List<Type> viewTypes = this.GetViewTypes(args.GroupName);
            // Stays null unless a rebuilt view matches the recorded type.
            object viewToActivate = null;
            // Views are added in the order GetViewTypes returns them, so the first one added is
            // activated when isSameView is true.
            for (int ndx = 0; ndx < viewTypes.Count; ndx++)
            {
                //do not show view if it is set to be skipped
                //or if it is a hidden management lite class
                if (IsViewSkipped(viewTypes[ndx].Name, args.GroupName)
                    || ManagementLiteHelper.IsHidden(viewTypes[ndx].ToString()))
                {
                    // Skipped and hidden Management Lite views are never resolved.
                    continue;
                }

                var suppressionSettingsHelper = new FeatureSuppressionSettingsHelper();
                // Checks the view's full type name against the suppressible feature map without a
                // specific organization.
                bool isSuppressed = suppressionSettingsHelper.IsViewSuppressed(
                    null
                    , _suppressibleFeatures
                    , viewTypes[ndx].ToString()
                    , null);
                if (isSuppressed)
                {
                    continue;
                }

                Type viewType = viewTypes[ndx];

                // Resolves through an interface named "I" plus the class name when the type
                // implements one, for example FooView through IFooView; otherwise the concrete
                // type is resolved.
                Type viewInterface = viewType.GetInterface("I" + viewType.Name)
                                    ?? viewType;

                // The overrides feed the constructor parameters named shellId and navigationItem;
                // a result that is not a FrameworkElement is dropped.
                FrameworkElement view = this._container.Resolve(viewInterface
                                                                    , new ParameterOverride("shellId", args.ShellId)
                                                                    , new ParameterOverride("navigationItem", args.Data)) as FrameworkElement;
                if (view != null)
                {
                    IFusionInjectionViewModel fivm = view.DataContext as IFusionInjectionViewModel;
                    if (fivm != null)
                    {
                        // The group name becomes the injection identity of the view model.
                        fivm.FusionInjectionIdentity = args.GroupName;
                    }

                    // Security check
                    LormeNix.Foundation.UI.ViewModel.Mode mode = Mode.View;
                    // Default for views without security logic: View mode with Read, Update,
                    // CanPrint, CanSuspend and CanSend, but no Create.
                    Privilege privilege = Privilege.Read | Privilege.Update | Privilege.CanPrint | Privilege.CanSuspend | Privilege.CanSend;
                    ISecurityLogicModel securityLogicModel = view.DataContext as ISecurityLogicModel;
                    if (securityLogicModel != null)
                    {
                        mode = SetModeWithSecurityCheck(args, securityLogicModel, mode, ref privilege);
                    }

                    IViewModel viewModel = view.DataContext as IViewModel;
                    if (viewModel != null)
                    {
                        viewModel.Mode = mode;
                        // A view stays visible with Read or with CanPrint alone, so a print-only
                        // privilege still shows it.
                        viewModel.IsVisible = ((privilege & Privilege.Read) == Privilege.Read
                                                || (privilege & Privilege.CanPrint) == Privilege.CanPrint);
                    }
                    
                    // Only when the same navigation key was reselected does the view matching the
                    // earlier active tab's type become the one to activate.
                    if (!isSameView && view.GetType() == currentViewType)
                    {
                        viewToActivate = view;
                    }

                    ISyncAware syncableView = view.DataContext as ISyncAware;
                    if (syncableView != null)
                    {
                        // Sync-aware view models are synced before the view enters the region.
                        _syncHelper.Sync(syncableView);
                    }
                    // Adding to the region does not activate the view; activation follows the
                    // loop.
                    _mainWorkingRegion.Add(view);
                }
            }

            // The reporting context follows the organization on the newly selected navigation
            // item.
            SetReportingContext(newTag.Organization, args.ShellId);
            //In the case that the same view is being reshowed default to setting it as active.  Otherwise, set the first view as active.
            if (isSameView)
            {
                // A different selection activates the first view added.
                _mainWorkingRegion.Activate(_mainWorkingRegion.Views.First());
            }
            else
            {
                // Reselecting the same key reactivates the view whose type matched the tab that
                // was active before.
                _mainWorkingRegion.Activate(viewToActivate);
            }
            // The active view must be a TabItem, or SetLastTabSelected throws; this seeds the tab
            // switch prompt.
            SetLastTabSelected(_mainWorkingRegion.ActiveViews.First() as System.Windows.Controls.TabItem);

            //Ensure the TC config shows its default message if not visited
            if (_transferCenterModuleTask?.Status == TaskStatus.RanToCompletion)
            {
                // Only a module that finished successfully is reset; an empty node key makes the
                // Transfer Center show its default message.
                var tcModule = _transferCenterModuleTask.Result;
                if (tcModule != null)
                {
                    tcModule.SelectedNodeKey = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handle selection changed for transfer center
        /// </summary>
        /// <param name="args">
        /// </param>
        private void OnTransferCenterSelectedItemChanged(Foundation.UI.Events.SelectedItemChangedEventArgs args)
        {
            Common.UI.Navigation.NavigationItem oldNavigationItem = args.OldData as Common.UI.Navigation.NavigationItem;
            Common.UI.Navigation.NavigationItem newTag = args.Data as Common.UI.Navigation.NavigationItem;

            //Clean up the memory on the main working region
            CleanupOldViews(oldNavigationItem, newTag);

            //switch current view content
            bool updateNavigationSelection = true;
            // While Transfer Center is loading nothing is shown, and the tree reverts to the
            // previous item.
            if (newTag.Key == OrganizationNavigationModelBuilder.LoadingTransferCenterKey)
            {
                // No-op
            }
            else if (newTag.Key == OrganizationNavigationModelBuilder.TransferCenterUnableToConnectKey)
            {
                // Attempt re-initialization of TC. continuation to update tree
                AddTCModuleContinuationTask(task =>
                {
                    // Reinitialization and rebuilding the Transfer Center tree nodes happen only
                    // once the module task has completed successfully.
                    task.Result.TCApi.Reinitialize();
                    _navigationViewModel.NavigationModelBuilder.ReinitializeTCNodes();
                }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            else if (newTag.Key == OrganizationNavigationModelBuilder.TransferCenterNeedsUpgradeKey)
            {
                // Inform user that TC can not connect due to version incompatibility
                Window errorWindow = new LormeNix.Foundation.UI.Controls.MessageBoxEx(new MessageBoxEx.Properties
                {
                    MainMessage = Administration.Resources.Resource.TransferCenter_IncompatibilityMessage,
                    Buttons = MessageBoxEx.MessageBoxExButton.OK,
                    MessageIcon = System.Drawing.SystemIcons.Error
                });
                // The dialog is owned by this shell's window and shown modally, and the tree
                // selection then reverts.
                errorWindow.Title = Administration.Resources.Resource.TransferCenter_IncompatibilityTitle;
                errorWindow.Owner = WindowHelper.GetOwnerWindowByShellId(this._shellId);
                errorWindow.ShowDialog();
            }
            else
            {
                // Result blocks until the module task finishes.
                var tcModule = _transferCenterModuleTask.Result;
                tcModule.SelectedNodeKey = newTag.Key;
                // The key is read back after assignment; only when it reads back equal does the
                // Transfer Center take over the save and cancel commands and the reporting
                // context.
                if (tcModule.SelectedNodeKey == newTag.Key)
                {
                    updateNavigationSelection = false;
                    _saveCommand = tcModule.SaveCommand;
                    _cancelCommand = tcModule.CancelCommand;
                    // Listeners re-read SaveCommand and CancelCommand now that they belong to the
                    // Transfer Center module.
                    ActiveViewChanged.RaiseEvent(this, EventArgs.Empty);
                    SetReportingContext(newTag.Organization, args.ShellId);
                }
            }

            if (updateNavigationSelection)
            {
                // Unaccepted Transfer Center nodes restore the tree to the previous selection.
                _navigationViewModel.SelectedNavigationItem = oldNavigationItem;
            }
        }

        /// <summary>
        /// Cleans up loaded parent views that are no longer required.
        /// </summary>
        /// <param name="oldNavigationItem">The old navigation item selection.</param>
        /// <param name="newNavigationItem">The new navigation item selection.</param>
        /// <remarks>A null newTag param will result in all views being cleaned up.</remarks>
        private void CleanupOldViews(Common.UI.Navigation.NavigationItem oldNavigationItem
                                            , Common.UI.Navigation.NavigationItem newNavigationItem)
        {
            // isNewViewMMS is true when a new item exists and its module is not MMS; wasOldViewMMS
            // also needs the old item to be MMS, i.e. leaving MMS for another module.
            bool isNewViewMMS = newNavigationItem != null && newNavigationItem.ModuleName != typeof(LormeNix.Materials.View.MMSModule).FullName;
            bool wasOldViewMMS = isNewViewMMS && oldNavigationItem != null 
                                    && oldNavigationItem.ModuleName == typeof(LormeNix.Materials.View.MMSModule).FullName;
            // For MMS to Admin, the mirror stops, views deactivate, then CheckForReset runs with
            // null and Guid.Empty; Admin to Admin runs the parameterless reset; Admin to MMS or a
            // null new item only deactivates.
            if(wasOldViewMMS)
            {
                //tell the mirror process to stop looking for data (MMS will jam opening many component editors)
                LormeNix.Materials.API.MaterialsExporterCache.RunMirror(false);
            }
            //Deactivate all views and release their resources (before nulling out their non-view-model members)
            DeactivateLoadedViews(_mainWorkingRegion);
            if (wasOldViewMMS)
            {
                LormeNix.Materials.API.MaterialApi.Instance.CheckForReset(null, Guid.Empty);
            }
            else if (isNewViewMMS)
            {
                LormeNix.Materials.API.MaterialApi.Instance.CheckForReset();
            }
        }

        /// <summary>
        /// Expects a tab to have been recorded already; _lastTabSelected is set once views first
        /// load.
        /// </summary>
        private void PreviewTabSwitch(object sender, System.Windows.Input.MouseButtonEventArgs e, object parameter)
        {
            TabItem selectedTab = parameter as TabItem;
            TabItem switchingFrom = _lastTabSelected.Target as TabItem;
            // Clicking the tab that is already selected, or with no recorded tab left, does
            // nothing.
            if (selectedTab != null && switchingFrom != null && selectedTab != switchingFrom)
            {
                // Save errors do not prompt here, so a failed save keeps the user on the current
                // tab.
                bool proceed = PromptForSave(false);
                if (proceed)
                {
                    //Switch tabs as requested.
                    selectedTab.IsSelected = true;
                    // The new tab becomes the reference for the next switch prompt.
                    SetLastTabSelected(selectedTab);
                }
                else
                {
                    //if proceed is false, set the tab view back to the same view because e.Handled will be set to true after
                    //calling PreviewTabSwitch
                    switchingFrom.IsSelected = true;
                }
            }
        }

        private void SetLastTabSelected(System.Windows.Controls.TabItem tabItem)
        {
            if (tabItem == null)
            {
                // A null tab is rejected, so _lastTabSelected always points at a real tab when
                // set.
                throw (new ArgumentNullException("tabItem"));
            }
            _lastTabSelected = new WeakReference(tabItem);
        }

        private void ActiveViewsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove update commands and locks; Replace, Move and Reset are ignored.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add
                || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    // Single throws unless exactly one view is active, so the region must keep one
                    // active view at a time.
                    FrameworkElement view = _mainWorkingRegion.ActiveViews.Single() as FrameworkElement;
                    ISavableViewModel viewModel = view.DataContext as ISavableViewModel;
                    // Views without a savable view model fall back to the disabled empty command.
                    this._saveCommand = viewModel == null ? this._emptyCommand : viewModel.SaveCommand;
                    this._cancelCommand = viewModel == null ? this._emptyCommand : viewModel.CancelChangesCommand;

                    // The lock is taken after the commands are set, so the status message matches
                    // the new view.
                    LockView(view);

                }
                else
                {
                    // With no active view, commands go back to the disabled empty command and the
                    // lock is released.
                    this._saveCommand = _emptyCommand;
                    this._cancelCommand = _emptyCommand;

                    UnlockView();
                }
                // Raised after both Add and Remove so bound buttons refresh.
                ActiveViewChanged.RaiseEvent(this, EventArgs.Empty);
            }
        }

        private void LockView(FrameworkElement view)
        {
            var lockableViewModel = view.DataContext as IAdminLockable;
            if (lockableViewModel != null)
            {
                AdminLockingInfo lockingInfo = lockableViewModel.LockingInfo;
                if (lockingInfo != null)
                {
                    // The lock covers the view's locking id plus, when set, the organization's Id,
                    // so the same view locks separately per facility.
                    List<Guid> ids = new System.Collections.Generic.List<Guid> { lockingInfo.ViewLockingId };
                    if (lockingInfo.Organization != null)
                    {
                        ids.Add(lockingInfo.Organization.Id);
                    }
                    this._mainViewLock = LockHelper.LockEntity(ids, string.Empty, null, 1, lockingInfo.ViewLockingName);
                    // Lock result changes arrive later through this handler.
                    this._mainViewLock.PropertyChanged += OnEntityLockPropertyChanged;
                    DisplayMessageInStatusBar(lockingInfo);
                }

                // Lockable view models refresh even without locking info.
                lockableViewModel.Refresh();
            }
        }

        private void UnlockView()
        {
            if (_mainViewLock != null)
            {
                // Detached first, so changes raised during the unlock no longer reach
                // OnEntityLockPropertyChanged.
                this._mainViewLock.PropertyChanged -= OnEntityLockPropertyChanged;
                LockHelper.UnlockEntity(_mainViewLock);
                this._mainViewLock = null;
                DisplayMessageInStatusBar(lockingInfo: null);
            }
        }

        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LockResult")
            {
                // Reads the single active view's model, which must be lockable while a lock is
                // held.
                IAdminLockable lockableViewModel = (_mainWorkingRegion.ActiveViews.Single() as FrameworkElement).DataContext as IAdminLockable;
                // Once an edit lock is granted, the view model refreshes so it can switch to
                // editing.
                if (_mainViewLock.IsEditLock)
                {
                    lockableViewModel.Refresh();
                }
                // The status bar always shows the current lock state.
                DisplayMessageInStatusBar(lockableViewModel.LockingInfo);
            }
        }

        private void DisplayMessageInStatusBar(AdminLockingInfo lockingInfo)
        {
            // An empty message clears the status bar, which is what an edit lock or a null
            // lockingInfo produces.
            string message = string.Empty;
            // The lock message shows only when the held lock is not an edit lock.
            if (lockingInfo != null && !_mainViewLock.IsEditLock)
            {
                if (lockingInfo.Organization == null)
                {
                    // Without an organization the plain message is used; a facility-scoped lock
                    // adds the organization name before the lock info.
                    message = string.Format(Fusion.Resources.Resource.SoftLocking_AdminMessage, _mainViewLock.LockInfo);
                }
                else
                {
                    message = string.Format(Fusion.Resources.Resource.SoftLocking_AdminFacilityMessage, lockingInfo.Organization.Name, this._mainViewLock.LockInfo);
                }
            }

            // The shell id keeps the message in this shell's status bar.
            Common.UI.Events.DisplayStatusBarMessageEventArgs args = new Common.UI.Events.DisplayStatusBarMessageEventArgs(message, _shellId);
            _eventAggregator.GetEvent<Common.UI.Events.DisplayStatusBarMessageEvent>().Publish(args);
        }
        #endregion
        #endregion
    }
}
