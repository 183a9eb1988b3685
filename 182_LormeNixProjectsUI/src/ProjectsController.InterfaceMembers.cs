/*
 * Implements the shell-controller and projects-controller members of the projects controller.
 * These cover saving the entity that is currently cloned for editing, showing and hiding ribbon
 * tabs, tree and name lookups, the reporting-sync check before a save, saving the multi-family
 * planner tree, and working out the manufacturing facility. Most members read state held elsewhere
 * in the class, chiefly the cloned selected entity, the current level lock, and the cached project
 * and order transaction. A shell save runs only when an entity is cloned, an edit lock is held and
 * the user may update it; it validates, refreshes the lock, then picks a save path from the
 * entity's runtime type before clearing history and raising the saved event. The multi-family save
 * walks the planner nodes and, for each changed node, swaps the selected cache and clone, takes
 * the level lock, applies the node and releases the lock before moving on.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.FrequentlyUsedData;
using LormeNix.Common.BusinessEntities.Settings;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Defaults;
using LormeNix.Common.BusinessManagers.Manufacturing;
using LormeNix.Common.BusinessManagers.RuleManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.BusinessManagers.Widget;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Security.FMW;
using LormeNix.Common.UI.Security.Services;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI.WorkFlow;
using LormeNix.Fusion.MessageBusiness.BusMessageProcessor;
using LormeNix.Fusion.MessageBusiness.Verbs;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.UI.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel.EditDisplayString;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.Metadata.Collections;
using LormeNix.Infrastructure.BusinessEntities.OrganizationConfiguration;
using LormeNix.Infrastructure.BusinessEntities.Paging;
using LormeNix.Infrastructure.BusinessEntities.SQL;
using LormeNix.Infrastructure.BusinessManagers.Metadata;
using LormeNix.Infrastructure.BusinessManagers.OrganizationConfiguration;
using LormeNix.Infrastructure.BusConfiguration;
using LormeNix.Infrastructure.BusinessEntities.Security;
using LormeNix.Infrastructure.Commands;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.Views;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityEvaluator.Providers;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.IntegrationMessaging.Messages.F1Messages;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.UI;
using LormeNix.Fusion.Resources.Helpers;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Configuration;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Common.UI.Parameters;
using LormeNix.Management.Common.UI.Serialization;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Management.Diagnostics;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.EditDisplayString;
using LormeNix.Projects.UI.Dialogs.Inventory.ReleaseConfirmation;
using LormeNix.Projects.UI.Dialogs.Inventory.ReleaseOwnership;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Dialogs.ProjectProperties;
using LormeNix.Projects.UI.Dialogs.VerifyCUSIPDeliveryDates;
using LormeNix.Projects.UI.Groups;
using LormeNix.Projects.UI.Inventory.ConfirmationTab;
using LormeNix.Projects.UI.Main;
using LormeNix.Common.UI;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Shell.Properties;
using LormeNix.Projects.UI.Shell.ReferenceLine;
using LormeNix.Projects.UI.Shell.Ribbon.ProjectRibbon;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Projects.UI.Shell.TrackingPoints;
using LormeNix.Projects.UI.TrackingPoints;
using LormeNix.Projects.UI.UserDefinedColumns;
using LormeNix.Projects.UI.WallCheck;
using LormeNix.Projects.UI.WallTemplateDetail;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Customers;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Inventory;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Enums;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.InventorySettings;
using LormeNix.ProjectManagement.BusinessEntities.Job;
using LormeNix.ProjectManagement.BusinessEntities.Notes;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Settings;
using LormeNix.ProjectManagement.BusinessEntities.Structures;
using LormeNix.ProjectManagement.BusinessEntities.Summary;
using LormeNix.ProjectManagement.BusinessEntities.TrackGroup;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.UserDefinedFields;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.CommonProjectManagement;
using LormeNix.ProjectManagement.BusinessManagers.Configuration;
using LormeNix.ProjectManagement.BusinessManagers.Connectors;
using LormeNix.ProjectManagement.BusinessManagers.DesignChecklist;
using LormeNix.ProjectManagement.BusinessManagers.Generation;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Inventory;
using LormeNix.ProjectManagement.BusinessManagers.InventorySettings;
using LormeNix.ProjectManagement.BusinessManagers.Job;
using LormeNix.ProjectManagement.BusinessManagers.Labels;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Notes;
using LormeNix.ProjectManagement.BusinessManagers.Orders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Report.Enumerations;
using LormeNix.ProjectManagement.BusinessManagers.Reporting;
using LormeNix.ProjectManagement.BusinessManagers.Structures;
using LormeNix.ProjectManagement.BusinessManagers.Summary;
using LormeNix.ProjectManagement.BusinessManagers.TrackGroup;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.UserDefinedFields;
using LormeNix.ProjectManagement.BusinessManagers.Utilities;
using LormeNix.ProjectManagement.BusinessManagers.Validation;
using LormeNix.ProjectManagement.BusinessManagers.Validation.Enumerations;
using LormeNix.ProjectManagement.Resources.Helpers;
using LormeNix.Projects.UI.Shell;
using LormeNix.Projects.UI.Workspaces.ProjectsWorkspace;
using LormeNix.Projects.UI.Workspaces.ProjectsWorkspace.Tab_Selections;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessEntities.MaterialLib;
using LormeNix.Administration.BusinessEntities.Structure;
using LormeNix.Administration.BusinessEntities.ConnectorCalibration;
using LormeNix.Administration.BusinessManagers.ConnectorCalibration;
using LormeNix.Admin.UI.Project;
using LormeNix.Administration.BusinessLogic;
using LormeNix.Common.UI.Serialization.Custom;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Management.Settings;
using LormeNix.Projects.UI.Shell.Ribbon.ProjectConfigurationRibbon;
using LormeNix.SortEngine.BusinessEntities;
using LormeNix.Administration.UI;
using LormeNix.ProjectManagement.BusinessManagers.Roof;
using LormeNix.Projects.Core;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections;
using LormeNix.ProjectManagement.BusinessEntities.Reference;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.UI.Dialogs.AdvancedProjectCopy;
using LormeNix.Admin.UI.Settings;
using LormeNix.Projects.UI.GroupByAttributes;
using LormeNix.Projects.UI.Labels;
using LormeNix.Common.UI.Layouts;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// Controller that contains common logic and actions for the Projects module.
    /// </summary>
    sealed public partial class ProjectsController : IProjectsController, ICleanupable
    {
        #region IShellController

        /// <summary>
        /// Determines if the shell controller can execute the shell save.
        /// </summary>
        /// <returns>True if the controller can execute the shell save, false otherwise.</returns>
        public bool CanExecuteShellSave()
        {
            // Starts as false, so a missing clone, a missing lock or a lock that is not an edit
            // lock all block the save.
            var canExecute = false;

            // All three must hold before the update-permission check on the clone is even
            // consulted: a cloned entity to save, a lock object, and that lock being an edit lock.
            if (_clonedSelectedEntity != null && _currentLevelLock != null && _currentLevelLock.IsEditLock)
                canExecute = SecurityLogicAPI.CanUpdate(_clonedSelectedEntity);

            return canExecute;
        }

        /// <summary>
        /// Executes the shell save.
        /// </summary>
        /// <remarks>
        /// Returning a false value will indicate that the shell save process has been cancelled from the business logic 
        /// and any on completion delegates should be cancelled.
        /// </remarks>
        public bool ExecuteShellSave(bool selectionChanged, out bool processedChanges)
        {
            // Starts as true, so any branch that does not report ProcessedChanges leaves the
            // caller treating the save as processed; only the group and default branches can
            // overwrite it.
            processedChanges = true;
            // Set only in the Project branch; at the end it decides whether Project or
            // OrderTransaction is signalled as updated.
            bool projectSave = false;
            // Stays at the valid default when CanExecuteShellSave fails, so the method then
            // returns true without having saved anything.
            var result = ResultInfo.ValidResult;

            if (CanExecuteShellSave())
            {
                Log.Trace(String.Concat(Log.CurrentMethodFullName, "|start|"));

                // Makes the focused input field commit its pending edit before validation reads
                // the values; a value still sitting in the editor would otherwise be left out of
                // both validation and save.
                _presentationManager.RaiseLostFocusOnCurrentFocusedInputField();

                // validate
                var brokenRules = this.Validate();
                // A null list and an empty list both count as no broken rules.
                if (brokenRules != null && brokenRules.Any())
                {
                    MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, brokenRules);
                    // The result carries the broken rules out to the final return, and the save
                    // paths below are skipped.
                    result = new ResultInfo(brokenRules);
                }
                else
                {
                    // Refresh the edit lock for the current level before proceeding with this save process.
                    var currentLevelLock = LockHelper.RefreshLock(_currentLevelLock);

                    // The freshly refreshed lock is checked, not the stored field. If the edit
                    // lock is gone, the user is told who holds it and nothing is saved; result
                    // stays at its valid default here, so the method still returns true.
                    if(!currentLevelLock.IsEditLock) // somehow our current level lock has been released...
                    {
                        MessageBoxEx.ShowInformationMessage(string.Format(LormeNix.Fusion.Resources.Resource.SoftLocking_UnsavedData_Msg, 
                            currentLevelLock.LockInfo), MessageBoxEx.MessageBoxExButton.OK);
                    }
                    else
                    {
                        // Picks the save path from the runtime type of the clone. Any type not
                        // matched by a case below falls to the default, which saves through the
                        // order-transaction path.
                        switch (_clonedSelectedEntity)
                        {
                            // Projects are saved through the common service together with the
                            // collected history records, then the category change is followed up.
                            case Project project:
                                {
                                    projectSave = true;
                                    // A new service instance is created for each project save.
                                    CommonService commonService = new CommonService();

                                    // collect the history records
                                    var entityHistory = GetHistoryRecords();

                                    // before realizing the entity
                                    var updatedCategory = _cachedCurrentProject.CategoryId != project.CategoryId;

                                    // do an incremental update
                                    result = commonService.Update(_clonedSelectedEntity, entityHistory);

                                    // if we are saving the category and the update itself was a validresult, then we need to 
                                    // check if any new jobnames are breaking the project job name rules so we can call them out early.
                                    if (!result.HasError && updatedCategory)
                                    {
                                        // Broken rules are collected across all order transactions
                                        // of the project so they can be reported together as one
                                        // result.
                                        var brokenRulesList = new List<BrokenRule>();

                                        // For each order transaction, it is realized from its
                                        // shallow load, repriced through the pricing engine, and
                                        // its structures' job names are rebuilt against the
                                        // project's new category.
                                        foreach (var orderTransaction in project.OrderTransactions)
                                        {
                                            // Realizes the shallow-loaded order transaction before
                                            // its price and structure job names are touched.
                                            _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction);
                                            _orderTransactionManagerBC.SetTotalPriceForStructureRecost(PricingEngine, orderTransaction);
                                            brokenRulesList.AddRange(_structureManagerBC.UpdateStructureJobNames(orderTransaction.Structures, project,
                                                orderTransaction, true));

                                            // this is for a bit of safety net, in case the category name rule allows for blank per engineer; so revalidate as we go 
                                            // to see if any of the OTs took the project out of a blank while doing the structure save above...
                                            if (brokenRulesList.Any())
                                                break;
                                        }

                                        // only run through the file creation if there aren't any broken validation rules...
                                        if (!brokenRulesList.Any())
                                        {
                                            // Engineering job files are created only after every
                                            // order transaction has passed the job name rules; one
                                            // failure stops file creation for all of them.
                                            foreach (var currentOrderTransaction in project.OrderTransactions)
                                            {
                                                // Uses the static manager rather than the instance
                                                // field used in the loop above.
                                                OrderTransactionManagerBC.CreateEngineeringJobFiles(currentOrderTransaction, project);
                                            }
                                        }
                                        else
                                        {
                                            // Replaces the successful update result, so the caller
                                            // sees the job name failures even though the project
                                            // itself was stored.
                                            result = new ResultInfo(brokenRulesList);
                                        }
                                    }

                                    // After the project save, the project view's pending changes
                                    // are accepted so it no longer reports itself as changed.
                                    var projectDataContext = this.GetDataContextFromWorkingRegion<ITractProject>();
                                    if (projectDataContext != null)
                                    {
                                        // AcceptChanges is called only when the view actually
                                        // holds changes.
                                        if (projectDataContext.HasChanges)
                                        {
                                            projectDataContext.AcceptChanges();
                                        }
                                    }

                                    // The projects overview, if open in the working region, saves
                                    // its own pending changes separately from the project update.
                                    var projectsOverviewDataContext = GetDataContextFromWorkingRegion<ProjectsOverviewViewModel>();
                                    if(projectsOverviewDataContext != null && projectsOverviewDataContext.HasChanges)
                                    {
                                        projectsOverviewDataContext.Save();
                                    }

                                    // The Project branch never changes processedChanges, so it
                                    // stays true for project saves.
                                    break;
                                }
                            // The group is saved first; item list changes are saved only if the
                            // group save succeeded.
                            case Group group:
                                result = SaveGroup();
                                if (!result.HasError)
                                {
                                    // The item list tab is looked up in the working region; when
                                    // it is absent or unchanged, only the group itself is saved.
                                    var itemListTabViewModel = GetDataContextFromWorkingRegion<ItemListTabViewModel>();
                                    if(itemListTabViewModel != null && itemListTabViewModel.HasDataChanges)
                                    {
                                        // Overwrites the group result, so a later
                                        // order-transaction error is what gets reported and
                                        // returned.
                                        result = SaveOrderTransaction();

                                        // ProcessedChanges is nullable; only an explicit value
                                        // from the order-transaction save replaces the default of
                                        // true.
                                        if(result.ProcessedChanges != null)
                                            processedChanges = (bool)result.ProcessedChanges;

                                        // Clear out UDF changes to prevent updating Item Lines when changes are not meant to update then when editing a Group.
                                        itemListTabViewModel.HasDataChanges = false;
                                    }
                                }

                                break;
                            // Multi quotes are saved from the two active lists rather than from
                            // the clone itself.
                            case TransactionMultiQuote multiQuote:
                                // Stays false unless there are active entries and either the save
                                // was not caused by a selection change or the user agreed to save.
                                var multiQuoteModified = false;

                                // With both active lists empty there is nothing to save, and no
                                // prompt is shown.
                                if(ActiveTransactionMultiQuotes.Any() || ActiveMultiQuotes.Any())
                                {
                                    // When the save was triggered by moving the selection, the
                                    // user is asked first; an explicit save goes ahead without
                                    // asking.
                                    if (selectionChanged)
                                    {
                                        var saveResult = MessageBoxEx.ShowSaveMessageAndYesNoConfirmation("Do you wish to save your changes?");

                                        // Any answer other than Yes leaves the flag false, so the
                                        // active entries are not written but are still cleared
                                        // below.
                                        if (saveResult == MessageBoxEx.ResultValue.Yes)
                                        {
                                            multiQuoteModified = true;
                                        }
                                    }
                                    else
                                    {
                                        multiQuoteModified = true;
                                    }
                                }

                                if (multiQuoteModified)
                                {
                                    // Each active transaction multi quote is updated individually
                                    // through its manager.
                                    foreach (var activeTransactionMultiQuote in ActiveTransactionMultiQuotes)
                                    {
                                        _transactionMultiQuoteManagerBC.Update(activeTransactionMultiQuote);
                                    }

                                    foreach (var activeMultiQuote in ActiveMultiQuotes)
                                    {
                                        _multiQuoteManagerBC.Update(activeMultiQuote);
                                    }
                                    // Raised only when the entries were written, passing along
                                    // whether the selection changed.
                                    MultiQuoteSaved(this, selectionChanged);
                                }

                                // Both lists are emptied on every path through this case, whether
                                // or not they were saved, so the next save starts from an empty
                                // set.
                                ActiveTransactionMultiQuotes.Clear();
                                ActiveMultiQuotes.Clear();
                                break;
                            // Levels and phases are updated directly; result is not reassigned, so
                            // these paths always take the success branch below.
                            case MultiFamilyLevel level:
                                _multiFamilyLevelManagerBC.Update(level);
                                break;
                            case MultiFamilyPhase phase:
                                _multiFamilyPhaseManagerBC.Update(phase);
                                break;
                            default:
                                // Every other entity type is saved through the order-transaction
                                // path, which can also report whether any changes were processed.
                                result = SaveOrderTransaction();

                                if(result.ProcessedChanges != null)
                                    processedChanges = (bool)result.ProcessedChanges;

                                break;
                        }
                        // On error the messages are shown and history and the change flag are
                        // kept; on success history is cleared and the level is marked unchanged.
                        if (result.HasError)
                        {
                            MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, result.Errors);
                        }
                        else
                        {
                            ClearHistoryRecords();
                            CurrentLevelHasChanges = false;
                        }

                        // Raised after both success and failure, once the lock check has passed,
                        // with the result that was shown to the user.
                        CurrentLevelSaved?.Invoke(this, result);
                    }
                }

                Log.Debug(String.Concat(Log.CurrentMethodFullName, "|finish|"));
            }

            // Signals an update only when the result explicitly reports processed changes. Project
            // saves signal Project; every other path, including group and multi-family saves,
            // signals OrderTransaction.
            if (result.ProcessedChanges != null && (bool)result.ProcessedChanges)
                SignalEntityAsUpdated(projectSave ? typeof(Project) : typeof(OrderTransaction));

            // True means the save succeeded or was skipped; false tells the caller to cancel any
            // on-completion work.
            return !result.HasError;
        }

        /// <summary>
        /// Updates any changes to a project's UDF values
        /// </summary>
        /// <returns>True if there isn't any errors while updating UDF values</returns>
        public bool UpdateProjectUDFChanges()
        {
            Log.Trace(Log.CurrentMethodFullName + "|start|");

            // Stays valid unless the user-defined value manager returns broken rules.
            var result = ResultInfo.ValidResult;

            // Only a project clone is handled; for any other entity the method returns true
            // without doing anything.
            var project = _clonedSelectedEntity as Project;
            if (project != null)
            {
                var udvManagerBc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedValue>();
                // Values are refreshed on the project before the new ones are added, so the add
                // step works against current data.
                udvManagerBc.RefreshUserDefinedValues(project);

                // The facility's user-defined field collection is the set of fields considered at
                // project level.
                var facilityUDFs = project.Facility.UserDefinedFieldCollection;

                // The cached project is passed alongside the clone as the parent entity held in
                // the cache.
                var cachedParentEntity = _entityCacheFactory.GetCache<Project>().GetValue(project.Id);

                // The calculators for the project are produced by a provider created without an
                // argument for this call.
                var dynamicPropertyCalculatorProvider = new DynamicPropertyCalculatorProvider(null);
                var brokenRulesUdf = udvManagerBc.AddNewUserDefinedValuesToParent(facilityUDFs,
                    LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedFieldLevel.Project, project, cachedParentEntity, project.Facility.Id, dynamicPropertyCalculatorProvider.GetCalculators(project));

                // Null and empty results both leave the result valid.
                if (brokenRulesUdf != null && brokenRulesUdf.Any())
                {
                    result = new ResultInfo(brokenRulesUdf);
                }
            }

            Log.Trace(Log.CurrentMethodFullName + "|finish|");
            return !result.HasError;
        }

        /// <summary>
        /// Activates the grouping tab in the Ribbon.
        /// </summary>
        public void ActivateRibbonGroup(Type type)
        {
            // Views are matched by exact type through GetType(), so a view of a derived type is
            // not found. When no view matches, the call does nothing.
            var ribbonRegion = _regionManager.Regions["RibbonRegion"];
            var tabItem = (from object v in ribbonRegion.Views
                           where v.GetType() == type
                           select v).FirstOrDefault();
            if (tabItem != null)
            {
                ribbonRegion.Activate(tabItem);
            }
        }

        /// <summary>
        /// Deactivates the grouping tab in the ribbon.
        /// </summary>
        public void DeactivateRibbonGroup(Type type)
        {
            // Same exact-type lookup as ActivateRibbonGroup; an unmatched type leaves the ribbon
            // unchanged.
            var ribbonRegion = _regionManager.Regions["RibbonRegion"];
            var tabItem = (from object v in ribbonRegion.Views
                           where v.GetType() == type
                           select v).FirstOrDefault();
            if (tabItem != null)
            {
                ribbonRegion.Deactivate(tabItem);
            }
        }

        #endregion

        #region IProjectsController

        /// <summary>
        /// Gets the project tree models.
        /// </summary>
        public IEnumerable<TreeViewModel> GetProjectTreeModels()
        {
            // Takes the first project tree view in the tree region. Each null-conditional step
            // yields null when the view, its view model or its tree is missing.
            var projectTreeModel = _regionManager.Regions["ProjectsTreeRegion"].Views
                .OfType<ProjectTreeUC>().FirstOrDefault()?.ViewModel?.ProjectTree;

            // Callers always get a sequence, which is empty when no tree could be found.
            return projectTreeModel ?? Enumerable.Empty<TreeViewModel>();
        }

        /// <summary>
        /// Translates the specified item type to its localized entity name.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        public string GetLocalizedEntityName(string entityType)
        {
            // Unknown entity types give an empty string rather than throwing a key-not-found
            // error.
            return _entityNameMapper.ContainsKey(entityType) ? _entityNameMapper[entityType] : string.Empty;
        }

        /// <summary>
        /// Passes straight through to a new settings helper created for each call; a null facility
        /// or level is handed on unchanged.
        /// </summary>
        public bool GetIsSuppressed(Guid? facilityId, FeatureSuppressionTypes suppressionType, FeatureSuppressionLevel? checkUpToSuppressionLevel)
        {
            var helper = new FeatureSuppressionSettingsHelper();
            return helper.GetIsSuppressed(facilityId, suppressionType, checkUpToSuppressionLevel);
        }

        /// <summary>
        /// Refreshes the header in the E-mail tab.
        /// </summary>
        public void RefreshEmailTabHeader()
        {
            // Uses the current clone as the entity whose email tab header is refreshed.
            RefreshEmailTabHeader(_clonedSelectedEntity);
        }

        /// <summary>
        /// Executes the syncing check for Item Line reporting.
        /// </summary>
        public bool VerifyReportingTargetSyncStatusIsOK()
        {
            // With the alert switched off in user settings, no structures are checked and the save
            // goes ahead directly.
            if (_managementUserSettings.ReportingSyncAlert)
            {
                Log.Trace(String.Concat(Log.CurrentMethodFullName, "|start|"));
                // Entity types not listed in the switch leave this true, so the save proceeds for
                // them without a check.
                bool isValid = true;

                // Each case reduces the clone to the structure or structures it belongs to and
                // asks whether any is out of sync.
                switch (_clonedSelectedEntity)
                {
                    case Project project:
                        // Checks every structure of every order transaction in the project; the
                        // first structure found out of sync ends the loop.
                        foreach (
                            Structure structure in project.OrderTransactions.SelectMany(ot => ot.Structures))
                        {
                            if (_structureManagerBC.IsStructureOutOfSync(structure))
                            {
                                isValid = false;
                                break;
                            }
                        }

                        break;
                    case OrderTransaction orderTransaction:
                        foreach (Structure structure in orderTransaction.Structures)
                        {
                            if (_structureManagerBC.IsStructureOutOfSync(structure))
                            {
                                isValid = false;
                                break;
                            }
                        }
                        break;
                    case Structure structure:
                        isValid = !_structureManagerBC.IsStructureOutOfSync(structure);
                        break;
                    // Sets and items are mapped to their containing structure through the
                    // structure manager before the check.
                    case Set _:
                    case Item _:
                        isValid = !_structureManagerBC.IsStructureOutOfSync(_structureManagerBC.GetStructure(_clonedSelectedEntity));
                        break;
                    case StructureGroup _:
                    case BandingPack _:
                        // StructureGroup and BandingPack are handled through a cast to Group, so
                        // the group manager can find the structure containing the group.
                        var structureFromGroup = _groupManagerBC.GetStructureContainingGroup((Group)_clonedSelectedEntity);
                        isValid = !_structureManagerBC.IsStructureOutOfSync(structureFromGroup);
                        break;
                }

                if (!isValid)
                {
                    var dialog = new OkDisableAlertDialog(LormeNix.Common.Resources.Resource.ReportingSync_Error);
                    // Resets the cursor to an arrow so a busy cursor is not shown over the modal
                    // dialog.
                    Mouse.OverrideCursor = Cursors.Arrow;
                    dialog.ShowDialog();

                    // Turning off the alert is stored in user settings whatever button the user
                    // then picks, so later saves skip the check.
                    if (dialog.IsAlertDisabled)
                    {
                        _managementUserSettings.ReportingSyncAlert = false;
                    }

                    // Anything other than OK cancels, and no save is attempted.
                    if (dialog.Result != MessageBoxEx.ResultValue.OK)
                    {
                        Log.Debug(String.Concat(Log.CurrentMethodFullName, "|finish - user declined reporting sync alert prompt|"));
                        return false;
                    }
                }
            }
            Log.Debug(String.Concat(Log.CurrentMethodFullName, "|finish|"));

            // Reached when the alert is off, when everything is in sync, or when the user accepted
            // the alert.
            return ExecuteShellSave(false);
        }

        /// <summary>
        /// Saves every changed, already-existing node of a multi-family planner tree: the project
        /// itself, then its phases, levels, order transactions and their structures. Each entity is
        /// saved the same way: it is made the selected entity, the level lock is taken, the node's
        /// values are applied, and the lock is released. The original selection is put back at the
        /// end.
        /// </summary>
        public void ExecuteMultiFamilyShellSave(ProjectPlannerNode projectNode)
        {
            Log.Trace(String.Concat(Log.CurrentMethodFullName, "|start"));

            // Remembers the original selection so it can be put back once all nodes have been
            // saved.
            BaseEntity initialLockedEntity = GetCachedSelectedEntity();
            // Holds the cached entity currently being saved.
            BaseEntity savedLockedEntity = null;
            // Tracks the entity selected before the current step, handed to
            // UpdateSelectedCacheAndClone as the second argument so each swap follows on from the
            // one before.
            BaseEntity entityToUpdate = initialLockedEntity;

            // Only nodes that have changes and are not new are saved here, and that applies at
            // every depth of the tree.
            if (projectNode.HasChanges && !projectNode.IsNew)
            {
                savedLockedEntity = CachedCurrentProject;
                // The project must become the selected cache and clone before LockLevel, since the
                // lock is taken for the current level.
                UpdateSelectedCacheAndClone(savedLockedEntity, entityToUpdate);
                // If the lock cannot be taken, the node's changes are not applied and the walk
                // carries on with the next node.
                if (LockLevel())
                {
                    UpdateProjectFromNode(projectNode);
                    UnlockLevel();
                }
                entityToUpdate = savedLockedEntity;
            }
            // The first configured text colour item is passed to every structure update; it is
            // null when none is configured.
            ApplicationSelectionListItem textColor = ApplicationSelectionListItemManagerBC.GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Text_Color).FirstOrDefault();
            // Direct children of the project node carry MultiFamilyPhase entities; nodes with
            // another entity type are skipped for saving but their children are still walked.
            foreach (ProjectPlannerNode level in projectNode.Children)
            {
                if (level.HasChanges && !level.IsNew)
                {
                    var phase = level.AssociatedEntity as MultiFamilyPhase;

                    if (phase != null)
                    {
                        // The phase is taken from the phase cache by id, so the cached instance,
                        // not the node's own entity, becomes the selection.
                        savedLockedEntity = _entityCacheFactory.GetCache<MultiFamilyPhase>().GetValue(phase.Id);
                        UpdateSelectedCacheAndClone(savedLockedEntity, entityToUpdate);
                        if (LockLevel())
                        {
                            UpdatePhaseFromNode(level);
                            UnlockLevel();
                        }
                        entityToUpdate = savedLockedEntity;
                    }
                }
                // The grandchildren carry MultiFamilyLevel entities and are handled the same way
                // as phases.
                foreach (ProjectPlannerNode phase in level.Children)
                {
                    if (phase.HasChanges && !phase.IsNew)
                    {
                        var multiFamilyLevel = phase.AssociatedEntity as MultiFamilyLevel;

                        if (multiFamilyLevel != null)
                        {
                            savedLockedEntity = _entityCacheFactory.GetCache<MultiFamilyLevel>().GetValue(multiFamilyLevel.Id);
                            UpdateSelectedCacheAndClone(savedLockedEntity, entityToUpdate);
                            if (LockLevel())
                            {
                                UpdateLevelFromNode(phase);
                                UnlockLevel();
                            }
                            entityToUpdate = savedLockedEntity;
                        }
                    }
                    // The next depth holds order transactions, each followed by its structures.
                    foreach (ProjectPlannerNode plan in phase.Children)
                    {
                        if (plan.HasChanges && !plan.IsNew)
                        {
                            var otLevel = plan.AssociatedEntity as OrderTransaction;

                            if (otLevel != null)
                            {
                                savedLockedEntity = _entityCacheFactory.GetCache<OrderTransaction>().GetValue(otLevel.Id);
                                // Sets the cached current order transaction so the id check below
                                // and the structure loop both work on this order transaction.
                                _cachedCurrentOrderTransaction = (OrderTransaction)savedLockedEntity;
                                UpdateSelectedCacheAndClone(savedLockedEntity, entityToUpdate);
                                if (LockLevel())
                                {
                                    UpdateOrderTransactionFromNode(plan);
                                    if (CachedCurrentOrderTransaction.Id == otLevel.Id)
                                    {
                                        // Signals an order-transaction update only when the saved
                                        // one is the cached current order transaction.
                                        SignalEntityAsUpdated(typeof(OrderTransaction));
                                    }
                                    UnlockLevel();
                                }
                                entityToUpdate = savedLockedEntity;
                                // Runs whether or not the lock for the order transaction was
                                // taken. Each structure is selected and locked in turn, then
                                // updated from the same plan node.
                                foreach (var structure in _cachedCurrentOrderTransaction.Structures)
                                {
                                    savedLockedEntity = structure;
                                    UpdateSelectedCacheAndClone(savedLockedEntity, entityToUpdate);
                                    if (LockLevel())
                                    {
                                        // All structures of one plan receive the same node values
                                        // and the same text colour.
                                        UpdateStructureFromNode(plan, textColor);
                                        UnlockLevel();
                                    }
                                    entityToUpdate = savedLockedEntity;
                                }
                            }
                        }
                    }
                }
            }

            // Looks the original selection up again in the general cache by id, so any update made
            // above is what gets restored.
            BaseEntity cachedLockedEntity = _entityCacheFactory.GetCache().GetValue(initialLockedEntity.Id);
            // The last saved entity is passed as the outgoing one, which closes the chain of
            // selection swaps.
            UpdateSelectedCacheAndClone(cachedLockedEntity, entityToUpdate);

            // The selection-changed event is published only when the original entity is still in
            // the cache.
            if (cachedLockedEntity != null)
            {
                // Published with the projects module name and this shell's id, so listeners treat
                // it as a selection made in this shell.
                _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, cachedLockedEntity, _cachedSelectedObject, _shellId, typeof(ProjectsModule).FullName));
            }
            Log.Debug(String.Concat(Log.CurrentMethodFullName, "|finish|"));
        }

        /// <summary>
        /// Used to resolve the configured rule associate name.
        /// </summary>
        /// <param name="associateId">Unique identifier of the rule associate.</param>
        public String ResolveAssociateName(Guid associateId) { return null; }

        /// <summary>
        /// Removes the specified OrderTransaction from the cached project 
        /// </summary>
        /// <param name="orderTransaction">The order transaction to remove</param>
        public void RemoveOTFromLevel(OrderTransaction orderTransaction)
        {
            // Searches the cached project's levels, not the clone, for the level that owns the
            // order transaction.
            foreach (MultiFamilyLevel level in _cachedCurrentProject.Levels)
            {
                // Matches the level's database id against the order transaction's level id; only
                // the first match is changed, and with no match nothing is removed.
                if (level.DatabaseId == orderTransaction.MultiFamilyLevelId)
                {
                    level.Releases.Remove(orderTransaction);
                    break;
                }
            }
        }

        /// <summary>
        /// Identifies and returns the Manufacturing Faclity relative to the current context.
        /// </summary>
        /// <returns>Manufacturing Facility id relative to the current context, Guid.Empty if a Manufacturing Facility cannot be 
        /// identified based on the current context.</returns>
        public Guid GetCurrentManufacturingFacilityId()
        {
            //the id we want to return
            Guid manufacturigFacilityId = Guid.Empty;

            //is the cached selected entity a valid entity type to get 
            //the MFId directly?
            if (ClonedSelectedEntity != null)
            {
                //if cached selected entity is a structure, just return it's MFId
                if (ClonedSelectedEntity is Structure structureEntity)
                {
                    // A structure carries the facility id itself, so no lookup is needed.
                    manufacturigFacilityId = structureEntity.ManufacturingFacilityId;
                }
                //is the cached selected entity a group?
                //get the structure containing this group syncronously due
                //to having to use the output of the call immediately
                else if (ClonedSelectedEntity is StructureGroup structureGroup
                    && _structureManagerBC.Get(structureGroup.ParentId, structureGroup.ParentDbId) is Structure structureFromGroup)
                {
                    // If the parent lookup returns nothing or something other than a Structure,
                    // this condition fails and a StructureGroup ends up in the final else, which
                    // asks the structure manager for its structure.
                    manufacturigFacilityId = structureFromGroup.ManufacturingFacilityId;
                }
                //we are refreshing from an "OrderTransaction" node because the 
                //cached selected entity is an OrderTransaction
                else if (ClonedSelectedEntity is OrderTransaction otEntity)
                {
                    // An order transaction carries its own facility id.
                    manufacturigFacilityId = otEntity.ManufacturingFacilityId;
                }
                //the structure hosting this cached selected entity is our "OrderTransaction"
                else
                {
                    // Covers sets, items and any other selected entity; if no structure is found,
                    // the result stays Guid.Empty.
                    var structure = _structureManagerBC.GetStructure(ClonedSelectedEntity);
                    if (structure != null)
                    {
                        manufacturigFacilityId = structure.ManufacturingFacilityId;
                    }
                }
            }
            //we are cold starting the module and don't have a cached selected entity
            else
            {
                //are we refreshing from a "Structure" node?
                if (SelectedTreeViewModel?.Parent is StructureViewModel structureNode
                    && structureNode.Structure is Structure structure)
                {
                    // With no clone, the parent of the selected tree node is checked for a
                    // structure node that holds a structure.
                    manufacturigFacilityId = structure.ManufacturingFacilityId;
                }
                //we are refreshing from an "OrderTransaction" node because we have an "OrderTransaction"
                //held in the shell and the cached selected entity is null
                else if (ClonedCurrentOrderTransaction != null)
                {
                    // Falls back to the cloned current order transaction held in the shell; if
                    // neither source is available, Guid.Empty is returned.
                    manufacturigFacilityId = ClonedCurrentOrderTransaction.ManufacturingFacilityId;
                }
            }

            //return the identified Manufacturing Facility Id
            return manufacturigFacilityId;
        }

        #endregion
    }
}
