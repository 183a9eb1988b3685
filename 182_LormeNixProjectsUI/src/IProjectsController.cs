/*
 * Controller contract for the projects shell, combining cleanup, file attachment, shell control
 * and selection tracking. It holds the current level's state, namely the change flag, the
 * new-entity flag and the lock. It also holds cached and cloned copies of the current order
 * transaction and project, the pricing engine, feature-suppression lookups and the active
 * multi-quotes. Saves go through ExecuteShellSave or the multi-family variant. Events report level
 * saves, multi-quote saves, data changes, tree refreshes and the choice of the current tree node.
 */
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Views;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Reporting.ReportEngine.DataContext;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Dialogs.MultiFamily;

namespace LormeNix.Projects.UI
{
    public interface IProjectsController : ICleanupable, IFileAttachableContainer, IShellController, ISelectionContainer
    {
        #region Events

        event EventHandler<EventArgs> CurrentLevelDataHasChanged;
        /// <summary>
        /// Subscribers receive a ResultInfo for the save of the current level.
        /// </summary>
        event EventHandler<ResultInfo> CurrentLevelSaved;
        event EventHandler<bool> MultiQuoteSaved;

        #endregion

        #region Properties

        /// <summary>
        /// This flag has a setter, so callers outside the controller can mark or clear pending
        /// changes on the current level.
        /// </summary>
        bool CurrentLevelHasChanges { get; set; }
        bool IsNewEntity { get; set; }
        string SelectedLibrary { get; set; }
        ManagementUserSettings ManagementUserSettings { get; }
        TreeViewModel SelectedTreeViewModel { get; set; }
        EntityLock CurrentLevelLock { get; }

        ICommand SaveCommand { get; }
        ICommand UnlockCommand { get; }

        ObservableCollection<ListItem> UserSelectedEntities { get; }
        OrderTransaction CachedCurrentOrderTransaction { get; }
        /// <summary>
        /// A separate property from CachedCurrentOrderTransaction, matching the
        /// cloned-versus-cached pair on ISelectionContainer.
        /// </summary>
        OrderTransaction ClonedCurrentOrderTransaction { get; }
        Project CachedCurrentProject { get; }

        DataContextPart ReportingDataContext { get; }

        Dictionary<string, FeatureSuppressionTypes> SuppressibleFeatures { get; }

        #endregion

        #region Methods

        /// <summary>
        /// selectionChanged defaults to false, and the returned bool is the outcome of the save.
        /// </summary>
        bool ExecuteShellSave(bool selectionChanged = false);
        /// <summary>
        /// Same save, but it also reports through processedChanges whether any changes were
        /// processed.
        /// </summary>
        bool ExecuteShellSave(bool selectionChanged, out bool processedChanges);
        bool CanExecuteShellSave();

        bool UpdateProjectUDFChanges();
        BaseEntity GetClonedEntity(BaseEntity entity);
        void ActivateRibbonGroup(Type type);
        void DeactivateRibbonGroup(Type type);
        string GetLocalizedEntityName(string entityType);

        IPricingEngine PricingEngine { get; }

        bool CreatingNewGroup { get; set; }
        bool UseProjectGroups { get; }

        void SignalEntityAsUpdated(Type type);
        void UpdateStructureTotalPrice();

        #endregion

        #region Properties (for TreeView)

        event EventHandler RefreshTree;
        /// <summary>
        /// The Guid payload identifies the tree node to make current.
        /// </summary>
        event EventHandler<Guid> SetCurrentTreeNode;

        #endregion

        #region Properties (For Multi-Quote requests)

        List<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote> ActiveMultiQuotes { get; }
        List<TransactionMultiQuote> ActiveTransactionMultiQuotes { get; }

        #endregion

        /// <summary>
        /// Both facilityId and checkUpToSuppressionLevel are nullable, so a check can leave out the
        /// facility or the level cap.
        /// </summary>
        bool GetIsSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel);

        void RefreshEmailTabHeader();

        bool VerifyReportingTargetSyncStatusIsOK();

        /// <summary>
        /// The facility is part of the lookup, so the privilege returned applies to that facility.
        /// </summary>
        Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Guid facilityId);

        /// <summary>
        /// Multi-family counterpart of ExecuteShellSave; it takes the planner node to save and
        /// returns nothing.
        /// </summary>
        void ExecuteMultiFamilyShellSave(ProjectPlannerNode projectNode);

        /// <summary>
        /// Remove the order transaction from the level
        /// </summary>
        /// <param name="orderTransaction"></param>
        void RemoveOTFromLevel(OrderTransaction orderTransaction);

        /// <summary>
        /// Gets the Facility ID to use for all project-specific data.
        /// </summary>
        /// <returns></returns>
        Guid GetCurrentManufacturingFacilityId();
    }
}
