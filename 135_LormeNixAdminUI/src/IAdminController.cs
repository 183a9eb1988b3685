using System;
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Admin.UI.Dialogs.Reports;
using LormeNix.Admin.UI.Events;
using LormeNix.Admin.UI.Shell;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using Prism.Common;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// Contract of the admin shell, shared by its views for organization, reporting scope, saving
    /// and locks.
    /// </summary>
    public interface IAdminController : ICleanupable
    {
        #region Properties

        /// <summary>
        /// Passed to the dialogs opened from the shell so they are tied to this shell instance.
        /// </summary>
        Guid ShellId { get; }

        /// <summary>
        /// Value indicates whether you are to display the business
        /// hierarchy tree view node in navigation controlon the left
        /// of the AdminShellView.
        /// </summary>
        ObservableObject<bool> DisplayBusinessHierarchyNode { get; }

        Organization CurrentOrganization { get; }

        /// <summary>
        /// The features, if any, to suppress for the current <see cref="CurrentOrganization"/>.
        /// </summary>
        /// <remarks>
        /// The key is the features display name.
        /// </remarks>
        Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures { get; }

        /// <summary>
        /// Views assign this to scope the reports offered in the Reporting list. The company
        /// profiles view sets it whenever the selection changes.
        /// </summary>
        DataContextPart ReportingDataContext { get; set; }

        IMouseButtonEventHandler TabSwitchPreviewEventHandler { get; }

        ICommand SaveCommand { get; }

        ICommand CancelCommand { get; }

        EntityLock MainViewLock { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the current organization is changed, for example through ChangeOrganization.
        /// </summary>
        event EventHandler<CurrentOrganizationChangedEventArgs> CurrentOrganizationChanged;

        event EventHandler ActiveViewChanged;

        # endregion

        # region Methods

        void RefreshModels(IEnumerable<BaseEntity> modelsToRefresh);

        void RefreshModels(IEnumerable<BaseEntity> modelsToRefresh, ISyncOnDemand syncOnDemand);

        void RefreshCloneListFromCacheList<T>(IEnumerable<T> cacheList, IList<T> cloneList) where T : BaseEntity;

        /// <summary>
        /// The navigation key identifies which navigation entry to show after the switch.
        /// </summary>
        void ChangeOrganization(Organization organization, string navigationKey);

        /// <summary>
        /// When a save of data occurs one of the very first steps is to call this method in order 
        /// to prompt for any fields that must have focus before the save process completes. In 
        /// the case of prompting due to a Save Page command you pass through false and the result
        /// will be the presentation of a dialog, other cleanup events, and a set of reactions 
        /// based on what the user selects to do. In the case where you are prompting due to a 
        /// request to close you pass through true. Again, the result is the presentation of a 
        /// dialog and other cleanup processes.
        /// </summary>
        /// <returns>true indicates that all cleanups are complete and the save process should continue. false indicates the process should terminate</returns>
        bool PromptForSave(bool promptOnSaveError = false);

        /// <summary>
        /// Settable. When true, the company profiles view treats its modifier as local.
        /// </summary>
        bool IsSingleFacility { get; set; }

        /// <summary>
        /// Value indicates whether you are to display the Facility Delivery node in the 
        /// configuration block tree view of navigation control.
        /// </summary>
        ObservableObject<bool> DisplayFacilityDeliveryNode { get; }

        /// <summary>
        /// Completes when the transfer center module has started. Prefer
        /// AddTCModuleContinuationTask to attach work to it.
        /// </summary>
        System.Threading.Tasks.Task<TransferCenterConfigurationModule> TransferCenterModuleTask { get; }

        /// <summary>
        /// Connects an action to the Transfer Center Module start task.
        /// </summary>
        /// <param name="continuationAction">
        /// The continuation delegate that will be invoked when the Module task completes, passed the completed task as an argument.
        /// </param>
        /// <param name="continuationOptions">
        /// Options for when the continuation is scheduled and how it behaves.
        /// </param>
        /// <returns>The new continuation Task.</returns>
        System.Threading.Tasks.Task AddTCModuleContinuationTask(Action<System.Threading.Tasks.Task<TransferCenterConfigurationModule>> continuationAction, System.Threading.Tasks.TaskContinuationOptions continuationOptions = System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);

        OrganizationNavigationViewModel NavigationViewModel { get; set; }

        bool UseProjectGroups { get; }

        bool IsDataWarehouseAvailable { get; }

        #endregion
    }
}
