/*
 * View model for the facility sort-scheme tab that wraps a SortSchemeUCViewModel and forwards
 * saving, discarding, refreshing and change tracking to it. The constructor takes the sort
 * provider from the plugin, builds a SortSchemeSaveService with it and hands both to the inner
 * view model, scoped to the controller's current organization. Change notifications from the inner
 * view model flow into HasChanges through SortSchemeChanged, and Cleanup detaches that handler.
 * Content is marked unavailable when both machine and manual scheduling are suppressed for the
 * organization at user level, and LockingInfo carries the sort schemes locking id.
 */
using Unity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.FacilityConfiguration.Dock;
using LormeNix.Administration.BusinessManagers.FacilityConfiguration.Scheduling;
using LormeNix.Administration.Resources.Localization.Resources;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.ViewModel.FacilityConfiguration.Dock;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.SortEngine.Logging;
using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.UI;
using LormeNix.SortEngine.UI.Shared;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessManagers;
using System;
using System.Collections.Generic;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public class SortSchemeViewModel : SavableBaseViewModel, IAdminLockable, IChangeable, ICleanupable
    {
        #region Private Fields

        private readonly SortSchemeUCViewModel _sortSchemeUCViewModel;
        private readonly bool _isContentAvailable;
        private readonly AdminLockingInfo _lockingInfo;

        private readonly SortSchemeSaveService _service;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Admin.UI.FacilityConfig.Scheduling.SortSchemeViewModel"/> class.
        /// </summary>
        /// <param name="container">Container.</param>
        /// <param name="controller">Controller.</param>
        /// <param name="saveableDependencies">Saveable dependencies.</param>
        public SortSchemeViewModel(IUnityContainer container, IAdminController controller,
            SavableViewModelDependencies saveableDependencies) : base(saveableDependencies)
        {
            // The plugin must implement ISortProviderUI; otherwise construction fails with an
            // ArgumentNullException carrying that message.
            ISortProviderUI sortProvider = PluginProvider.GetSortProviderPlugin() as ISortProviderUI;
            if (sortProvider == null)
            {
                throw new ArgumentNullException("The plugin does not implement ISortProviderUI");
            }
            // The one-element list is shared by the save service and the inner view model, so both
            // see the same provider.
            var sortProviders = new List<ISortProviderUI>() { sortProvider };

            _service = new SortSchemeSaveService(sortProviders);

            // The session context ties the inner view model to the current organization with
            // Facility as its context type.
            _sortSchemeUCViewModel = new SortSchemeUCViewModel(_service, sortProviders,
                new SortSessionContext(controller.CurrentOrganization.Id,
                    typeof(Facility)), controller.CurrentOrganization.Id, null, new SortSchemeLogSettingsManager());

            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SortSchemesLockingId);

            _isContentAvailable = true;
            FeatureSuppressionSettingsHelper helper = new FeatureSuppressionSettingsHelper();

            // Content stays available if either kind of scheduling is still allowed; only both
            // being suppressed hides it.
            if(helper.GetIsSuppressed(controller.CurrentOrganization.Id, FeatureSuppressionTypes.ScheduleMachine, FeatureSuppressionLevel.User)
                            && helper.GetIsSuppressed(controller.CurrentOrganization.Id, FeatureSuppressionTypes.ScheduleManual, FeatureSuppressionLevel.User))
            {
                _isContentAvailable = false;
            }

            // The subscription keeps HasChanges here in step with edits in the inner view model
            // until Cleanup removes it.
            _sortSchemeUCViewModel.HasChangesChanged += SortSchemeChanged;

        }
        #endregion

        #region Public Properties

        public SortSchemeUCViewModel SortSchemeUCViewModel
        {
            get { return _sortSchemeUCViewModel; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changes.
        /// This value indicates whether user has made any changes in the UI.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has changes; otherwise, <c>false</c>.
        /// </value>
        public override bool HasChanges
        {
            get
            {
                // Reads go to the inner view model, so the base value set below does not decide
                // what callers see.
                return _sortSchemeUCViewModel.HasChanges;
            }

            set
            {
                base.HasChanges = value;
                // Setting both keeps the base class and the inner view model in agreement, for
                // example when the base clears the flag after a save.
                _sortSchemeUCViewModel.HasChanges = value;
            }
        }

        public override bool Save()
        {
            try
            {
                // The result of the inner view model's save is returned as is.
                return _sortSchemeUCViewModel.SaveScheme();
            }
			catch (Exception ex)
			{
                LormeNix.Foundation.Core.Logging.SuiteLogger.Instance.WriteInfo(ex.Message);
                MessageBoxEx.ShowErrorMessage(ex.Message);
                // After logging and showing the message the exception is rethrown, so the caller
                // still learns the save failed.
                throw;
			}
        }

        public override void DiscardChanges()
        {
            _sortSchemeUCViewModel.DiscardChanges();
        }

        public bool IsContentAvailable
        {
            get { return _isContentAvailable; }
        }

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        #endregion
        #region Public Methods

        public void Refresh()
        {
            _sortSchemeUCViewModel.Refresh();
        }

        #endregion

        /// <summary>
        /// Removes the handler added in the constructor so the inner view model no longer calls
        /// into this instance.
        /// </summary>
        public void Cleanup()
        {
            // A new delegate for the same method and target compares equal to the one subscribed,
            // so this unsubscribes it.
            _sortSchemeUCViewModel.HasChangesChanged -= new EventHandler<HasChangesEventArgs>(SortSchemeChanged);
        }



        #region Events Handlers

        /// <summary>
        /// Update HasChanges property to reflect latest changes in the grid
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SortEngine.UI.HasChangesEventArgs" /> instance containing the event data.</param>
        private void SortSchemeChanged(object sender, HasChangesEventArgs e)
        {
            // Going through the setter also writes the value back into the inner view model and
            // the base class.
            HasChanges = e.HasChanges;
        }
        #endregion
    }
}
