/*
 * Turns user commands for creating projects, order transactions, structures, sets, groups, tract
 * quotes and tract releases into calls on the job creator, multi-family, group and set managers,
 * and then reports each result through the Prism event aggregator. The creating commands first ask
 * the controller to save the shell and stop when that save returns false. After a success, the
 * code usually publishes a tree-change event naming the new entity and its parent, then a
 * selection-change event carrying the cached copy of that entity, so the tree and the detail view
 * move to it. Work under an order transaction takes a soft lock on it and releases only locks it
 * took itself. Group creation is a chain: pick a parent and defaults from the current selection,
 * ask the group manager for a group and a reference number, let the user confirm or edit the
 * reference, then insert the group and refresh scheduling units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Prism.Regions;
using System.Windows.Input;
using System.Text;
using System.Windows;
using Unity;
using Unity.Resolution;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.ManagementApp.Interfaces.Views;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Settings;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.TractBuilder;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Events.Integration;
using LormeNix.Projects.UI.Events.ProjectSelection;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Properties;
using LormeNix.Projects.UI.Services.Enums;
using LormeNix.Projects.UI.Services.MultiFamily;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.Resources;
using LormeNix.IntegrationMessaging.Messages;
using System.Linq.Expressions;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.ViewModels;
using LormeNix.Reporting.UI.Helper;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.Reporting.UI;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Relies on its base for _controller and for helpers used below such as GetStructure,
    /// CanEnableAutoGroupButton and FindActiveWindow. The file path service, controller,
    /// organization configuration service and security API are handed to that base rather than
    /// stored here.
    /// </summary>
    public class NewService : StructureServiceBase, INewService
    {
        #region Fields

        /// <summary>
        /// Used only to resolve dialog views, with Prism/Unity parameter overrides that supply
        /// their constructor arguments by name.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// Carries every notification this service raises: tree changes, selection changes,
        /// unsuppressed groups, tract release refreshes and open-entity requests.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Runs the dialog-driven creation of projects, order transactions and structures, and also
        /// holds the audit objects exposed by the two properties below.
        /// </summary>
        private readonly JobCreatorService _jobCreatorService;
        private readonly SaveAsService _saveAsService;
        /// <summary>
        /// Opens the multi-family project set-up window and returns the project built there.
        /// </summary>
        private readonly IMultiFamilyProjectShellService _multiFamilyProjectShellService;
        private readonly ManagementUserSettings _userSettings;
        /// <summary>
        /// Picks an export file (using _userSettings), reports import errors and deletes the import
        /// working directory when an import is abandoned.
        /// </summary>
        private readonly InputOutputProcessHelper _inputOutputProcessHelper;

        #endregion

        #region FacilityManagerBC
        /// <summary>
        /// Obtained once per instance from the manager mapper. It is only used to fetch the home
        /// facility for the block-type check before an order transaction is created.
        /// </summary>
        private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the injected collaborators. The base receives the controller and the other
        /// services that this class reads through inherited members.
        /// </summary>
        public NewService(IUnityContainer container, IEventAggregator eventAggregator, IProjectsController controller, JobCreatorService jobCreatorService, FilepathService filepathService, SaveAsService saveAsService, IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, ISecurityAPI securityAPI, IMultiFamilyProjectShellService multiFamilyProjectShellService, ManagementUserSettings userSettings, InputOutputProcessHelper inputOutputProcessHelper)
            : base(filepathService, controller, businessOrganizationConfigurationService, securityAPI)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _jobCreatorService = jobCreatorService;
            _saveAsService = saveAsService;
            _multiFamilyProjectShellService = multiFamilyProjectShellService;
            _userSettings = userSettings;
            _inputOutputProcessHelper = inputOutputProcessHelper;
        }

        /// <summary>
        /// Passes nulls to the base and leaves every injected field unset. Only _facilityManagerBC
        /// gets a value. Members that read the other fields need the injecting constructor.
        /// </summary>
        public NewService()
            : base(null, null, null, null)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Pass-through to the job creator service, so the audit manager set here is the one that
        /// service uses during copy operations.
        /// </summary>
        public AuditManager CopyAuditManager
        {
            get
            {
                return _jobCreatorService.AuditManager;
            }
            set
            {
                _jobCreatorService.AuditManager = value;
            }
        }

        /// <summary>
        /// Pass-through in the same way as CopyAuditManager, for the copy-operation wrapper that
        /// the job creator service keeps.
        /// </summary>
        public CopyOperationWrapper AuditCopyOperationWrapper
        {
            get
            {
                return _jobCreatorService.AuditCopyOperationWrapper;
            }
            set
            {
                _jobCreatorService.AuditCopyOperationWrapper = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the database id of the new group, or null when the shell save, parent lookup,
        /// reference entry or creation stops the process; all the work is in DoCreateNewGroup.
        /// </summary>
        public long? CreateNewGroup(GroupType groupType, Project project = null, BaseEntity parent = null, OrderTransaction orderTransaction = null)
        {
            return DoCreateNewGroup(groupType, project, parent, orderTransaction);
        }

        /// <summary>
        /// Creates an order transaction under the cached current project. Multi-family order
        /// projects are diverted to the tract release builder instead of the ordinary dialog.
        /// </summary>
        public void CreateNewOrderTransaction(Guid shellId)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewOrderTransaction|Create new order transaction selected|");

                Project currentProject = _controller.CachedCurrentProject;
                // For a multi-family order project, the request becomes a tract release, built
                // from the result of Clone on the cached project, and the block-type check is
                // skipped.
                if (currentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyOrder)
                {
                    CreateNewTractRelease((Project)_controller.CachedCurrentProject.Clone(), shellId);
                    return;
                }

                // Both constructor arguments are the shared application model instance. If the
                // home facility lacks any block type, an error is shown and nothing is created.
                var configurationBlockManagerBC = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
                if (!configurationBlockManagerBC.CheckOrganizationHasAllAvailableBlockTypes(_facilityManagerBC.GetHomeFacility()))
                {
                    MessageBoxEx.ShowErrorMessage(LormeNix.Fusion.Resources.Resource.OrderTransaction_Cannot_Creat_BlockAvailable);
                    return;
                }

                // When an order transaction is currently open, its customer profile is loaded so
                // the creation dialog receives it. Otherwise the dialog gets null.
                CompanyProfile clonedCustomer = null;
                if (_controller.ClonedCurrentOrderTransaction != null)
                {
                    clonedCustomer = (ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()).Get(_controller.ClonedCurrentOrderTransaction.CustomerId);
                }
                OrderTransaction newOrderTransaction;
                ResultInfo result = _jobCreatorService.CreateNewOrderTransactionUsingDialog(currentProject, clonedCustomer, out newOrderTransaction);

                // A result without errors can still return no transaction. In that case nothing is
                // published.
                if (!result.HasError)
                {
                    if (newOrderTransaction != null)
                    {
                        // The tree event names the new transaction as an OrderTransaction added
                        // under a Project, keyed by its ProjectId and ProjectDbId, so the tree can
                        // find the parent node to update.
                        ProjectTreeEntityInfoChangedEventArgs entityChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                            typeof(OrderTransaction), typeof(Project), newOrderTransaction, newOrderTransaction.ProjectId, shellId, newOrderTransaction.ProjectDbId);

                        _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(entityChangedEventArgs);

                        // The selection event carries the cached instance looked up by id, not the
                        // object returned by the dialog. The previously selected object is passed
                        // along with it.
                        var cachedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newOrderTransaction.Id);
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, cachedOrderTransaction, _controller.CachedSelectedObject, _controller.ShellId, typeof(ProjectsModule).FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same order as CreateNewOrderTransaction (save, block check, cloned customer,
        /// dialog) but first asks for an export file and passes its import details to the dialog.
        /// It has no multi-family branch.
        /// </summary>
        public void CreateNewOrderTransactionFromExportFile(Guid shellId)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewOrderTransactionFromExportFile|Create new order transaction from export file selected|");

                var configurationBlockManagerBC = new ConfigurationBlockManagerBC(ApplicationModel.Instance, ApplicationModel.Instance);
                if (!configurationBlockManagerBC.CheckOrganizationHasAllAvailableBlockTypes(_facilityManagerBC.GetHomeFacility()))
                {
                    MessageBoxEx.ShowErrorMessage(LormeNix.Fusion.Resources.Resource.OrderTransaction_Cannot_Creat_BlockAvailable);
                    return;
                }

                // Null means no file was chosen, so there is no working directory yet and nothing
                // to clean up.
                var importExportFileDetails = _inputOutputProcessHelper.GetImportFileDetails(_userSettings);
                if (importExportFileDetails == null)
                {
                    return;
                }

                CompanyProfile clonedCustomer = null;
                if (_controller.ClonedCurrentOrderTransaction != null)
                {
                    clonedCustomer = (ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>()).Get(_controller.ClonedCurrentOrderTransaction.CustomerId);
                }

                Project project = _controller.CachedCurrentProject;
                OrderTransaction newOrderTransaction;
                ResultInfo result = _jobCreatorService.CreateNewOrderTransactionFromExportFileUsingDialog(project, clonedCustomer, importExportFileDetails.DataToImportDetails, out newOrderTransaction);
                // Only the first error is shown. The import working directory is deleted before
                // returning, because no later step will use it.
                if (result.HasError)
                {
                    _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, true, Resource.ImportExport_ImportProcessFailedError, result.Errors.First()));
                    _inputOutputProcessHelper.CleanUpAfterImportExport(importExportFileDetails.ImportWorkingDirectoryPath);
                    return;
                }

                // On success the working directory is left in place, and the file details travel
                // inside ImportSelectedExportFileEventArgs to whoever handles the selection.
                if (newOrderTransaction != null)
                {
                    ProjectTreeEntityInfoChangedEventArgs entityChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                        typeof(OrderTransaction), typeof(Project), newOrderTransaction, newOrderTransaction.ProjectId, shellId, newOrderTransaction.ProjectDbId);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(entityChangedEventArgs);

                    var cachedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newOrderTransaction.Id);
                    _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new ImportSelectedExportFileEventArgs(this, cachedOrderTransaction, _controller.CachedSelectedObject, importExportFileDetails, _controller.ShellId, typeof(ProjectsModule).FullName));
                }
                else
                {
                    // No transaction was created, so the extracted import files are deleted here.
                    _inputOutputProcessHelper.CleanUpAfterImportExport(importExportFileDetails.ImportWorkingDirectoryPath);
                }
            }
        }

        /// <summary>
        /// isTractProject is passed straight to the creation dialog. The selection event uses the
        /// overload without a previous selection, because a new project replaces whatever was open.
        /// </summary>
        public void CreateNewProject(Guid shellId, bool isTractProject)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewProject|Create new project selected|");

                OrderTransaction newOrderTransaction;
                ResultInfo result = _jobCreatorService.CreateNewProjectUsingDialog(isTractProject, out newOrderTransaction);

                if (!result.HasError)
                {
                    if (newOrderTransaction != null)
                    {
                        var cachedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newOrderTransaction.Id);
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, cachedOrderTransaction, shellId, typeof(ProjectsModule).FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CreateNewOrderTransactionFromExportFile, but it has no block check and
        /// no customer. The selection event passes null as the previous selection.
        /// </summary>
        public void CreateNewProjectFromExportFile(Guid shellId)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewProjectFromExportFile|Create new project from export file selected|");

                var importExportFileDetails = _inputOutputProcessHelper.GetImportFileDetails(_userSettings);
                if (importExportFileDetails == null)
                {
                    return;
                }

                OrderTransaction newOrderTransaction;
                // Here too, on error only the first message is shown and the import directory is
                // cleaned up. On success the file details go with the event.
                ResultInfo result = _jobCreatorService.CreateNewProjectFromExportFileUsingDialog(importExportFileDetails.DataToImportDetails, out newOrderTransaction);
                if (result.HasError)
                {
                    _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, true, Resource.ImportExport_ImportProcessFailedError, result.Errors.First()));
                    _inputOutputProcessHelper.CleanUpAfterImportExport(importExportFileDetails.ImportWorkingDirectoryPath);
                    return;
                }

                if (newOrderTransaction != null)
                {
                    var cachedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newOrderTransaction.Id);
                    _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new ImportSelectedExportFileEventArgs(this, cachedOrderTransaction, null, importExportFileDetails, shellId, typeof(ProjectsModule).FullName));
                }
                else
                {
                    _inputOutputProcessHelper.CleanUpAfterImportExport(importExportFileDetails.ImportWorkingDirectoryPath);
                }
            }
        }

        /// <summary>
        /// Opens the multi-family set-up window. A null result, an error or a null project ends the
        /// command silently.
        /// </summary>
        public void CreateNewMultiFamilyProject(Guid shellId)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewMultiFamilyProject|Create new multi-family project selected|");

                Project project;
                ResultInfo result = _multiFamilyProjectShellService.OpenSetUpWindow(out project);

                if (result != null && !result.HasError && project != null)
                {
                    // The first order transaction of the new project is selected when there is
                    // one. Otherwise the cached project itself is selected.
                    if (project.OrderTransactions.Any())
                    {
                        var groupedProduct = project.OrderTransactions.First();
                        var cachedOrderTransaction =
                            EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(groupedProduct.Id);
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this,
                            cachedOrderTransaction, shellId, typeof(ProjectsModule).FullName));
                    }
                    else
                    {
                        var cachedProject = EntityCacheFactory.Instance.GetCache<Project>().GetValue(project.Id);
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, cachedProject, shellId, typeof(ProjectsModule).FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Copies the given project through the job creator's copy dialog, then selects the cached
        /// copy of the new order transaction when one was returned.
        /// </summary>
        public void CopyNewProject(Guid shellId, Project project)
        {
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CopyNewProject|Copy new project selected|");

                OrderTransaction newOrderTransaction;
                ResultInfo result = _jobCreatorService.CopyNewProjectUsingDialog(out newOrderTransaction, project);

                if (!result.HasError)
                {
                    if (newOrderTransaction != null)
                    {
                        var cachedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(newOrderTransaction.Id);
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, cachedOrderTransaction, shellId, typeof(ProjectsModule).FullName));
                    }
                }
            }
        }

        /// <summary>
        /// Create new set
        /// </summary>
        public void CreateNewSet()
        {
            // Publishes the tree event only when a set came back and the result has no error.
            // DoCreateNewSet publishes the selection event itself.
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewSet|Create new set selected|");

                Set set = null;
                // The set stays null when DoCreateNewSet returns early (no parent, no open
                // transaction, or lock refused). The set != null test then skips the tree update
                // before the result is read.
                ResultInfo result = DoCreateNewSet(ref set);

                if (set != null && !result.HasError)
                {
                    // now update the parent node in the tree
                    ProjectTreeEntityInfoChangedEventArgs entityChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                        typeof(Set), set.ParentType, set, set.ParentId, _controller.ShellId, set.ParentDbId.Value);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(entityChangedEventArgs);
                }
            }
        }

        /// <summary>
        /// Create new structure
        /// </summary>
        public void CreateNewStructure(Guid shellId)
        {
            // Creates a structure under the controller's cloned current order transaction while
            // holding an edit lock on it.
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CreateNewStructure|Create new structure selected|");

                OrderTransaction parentOrderTransaction = _controller.ClonedCurrentOrderTransaction;

                // A lock without edit rights means someone else holds the transaction. The user is
                // told its reference and nothing is created.
                var entityLock = GetOrderTransactionLock(parentOrderTransaction);
                if (!entityLock.IsEditLock)
                {
                    MessageBoxEx.ShowInformationMessage(string.Format(Resource.LockedOT_CannotCreateNewEntry, parentOrderTransaction.Reference));
                    return;
                }

                Structure structure;
                ResultInfo result = _jobCreatorService.CreateNewStructureUsingDialog(parentOrderTransaction, out structure);

                // The lock is released straight after the dialog, whether or not a structure was
                // made, and before any events go out.
                ReleaseLock(entityLock);

                if (!result.HasError && structure != null)
                {
                    // The tree event uses the returned structure, while the selection event uses
                    // the cached instance looked up by its id.
                    var createdStructure = EntityCacheFactory.Instance.GetCache<Structure>().GetValue(structure.Id);
                    ProjectTreeEntityInfoChangedEventArgs entityChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded, typeof(Structure), typeof(OrderTransaction), structure, structure.TransactionsId, _controller.ShellId, structure.TransactionsDbId);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(entityChangedEventArgs);

                    _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, createdStructure, _controller.CachedSelectedObject, _controller.ShellId, typeof(ProjectsModule).FullName));

                    // Marks the parent order transaction as updated in the controller, because it
                    // now has a new child structure.
                    _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }
            }
        }

        /// <summary>
        /// Asks the group manager for a new group, its sequence number and the items it uses. It
        /// then routes the result by error: no error, or one of two numbering-system messages,
        /// leads to EditReferenceAndSaveGroup. Any other error is returned unsaved.
        /// </summary>
        public static IEnumerable<BrokenRule> CreateNewGroup(ref BaseEntity parent, GroupType groupType, OrderTransaction orderTransaction, ApplicationSelectionListItem selectionList, Guid? laborCostSchemesId, Guid? cuttingSortsId, 
            
            
            
            string paymentTermText, Guid? paymentTermId, Guid? workStationsId, Guid? suppliersId, Guid shellId, bool autoPopulateSdg, out Group group, string caption, string presetGroupReference,
            CheckItem checkItem = null)
        {
            var errors = new List<BrokenRule>();

            Project project;
            string sequenceNumber;
            IList<IGroupItem> itemsUsed;
            BrokenRule errorBrokenRule = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>()
                .CreateNewGroup(parent, out project, orderTransaction, groupType, selectionList, laborCostSchemesId, cuttingSortsId, paymentTermText,
                paymentTermId, workStationsId, suppliersId, false, autoPopulateSdg, false,
                out group, out sequenceNumber, out itemsUsed, false, "NewService.CreateNewGroup");

            if (errorBrokenRule != null)
            {
                // Error messages are shown even when the process continues. The user sees the
                // numbering warning before being asked for a reference.
                NumberingSystemManagerBC.ShowErrorMessages(errorBrokenRule, checkItem);
                var result = errorBrokenRule.Entity as NumberingSystem;
                // Example: with "NumberingSystem_Threshold_Limit_Is_Reached", the group still goes
                // on to reference entry. "NumberingSystem_NoSequentialNumberWarning" does the same
                // only when the rule's entity is a NumberingSystem whose method is System.
                if (errorBrokenRule.MessageOrMessageID == "NumberingSystem_Threshold_Limit_Is_Reached"
                    || (result != null && result.NumberingMethod == NumberingMethod.System && errorBrokenRule.MessageOrMessageID == "NumberingSystem_NoSequentialNumberWarning"))
                {
                    errors.AddRange(EditReferenceAndSaveGroup(ref parent, project, group, sequenceNumber,
                                               orderTransaction, shellId, groupType, caption, presetGroupReference));
                }
                else
                {
                    // For any other broken rule, only that rule is returned and the group is
                    // neither edited nor saved here.
                    errors.Add(errorBrokenRule);
                }
            }
            else
            {
                errors.AddRange(EditReferenceAndSaveGroup(ref parent, project, group, sequenceNumber,
                                               orderTransaction, shellId, groupType, caption, presetGroupReference));
                // Tracking points are updated only on the path without errors, and only when the
                // facility auto-populates structure delivery groups and this group is a structure
                // delivery one.
                if (autoPopulateSdg && group.BusinessObjectType == BusinessObjectType.StructureDelivery)
                {
                    //we are forced to use parentless Tracking bc to call a method in package
                    var trackingBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TrackingPoint).Name) as TrackingPointBC;
                    // update corresponding new group's parent(if has one) with required tracking points
                    if (trackingBC != null)
                    {
                        // Passes the items used by the new group and an empty GroupItem list,
                        // together with the group itself.
                        trackingBC.UpdateParentTrackingPointDetails(itemsUsed, new List<GroupItem>(), group, BusinessObjectType.StructureDelivery, autoPopulateSdg);
                    }
                }
            }

            return errors;
        }
        
        /// <summary>
        /// Returns true only when the argument is a SortSchemeData with at least one sort scheme
        /// and the inherited CanEnableAutoGroupButton check also passes. Null or any other type
        /// gives false.
        /// </summary>
        public bool CanAutoGroup(object sortSchemeData)
        {
            bool isValid = false;
            if (sortSchemeData is SortSchemeData)
            {
                if ((sortSchemeData as SortSchemeData).SortSchemes.Count() > 0)
                {
                    isValid = CanEnableAutoGroupButton();
                }
            }

            return isValid;
        }

        /// <summary>
        /// Returns the working order transaction from the tract quote dialog when the user accepts
        /// it. Otherwise it returns null, including when the save fails, the project is not a
        /// multi-family quote with transactions, a privilege is missing, or the sync warning is
        /// declined.
        /// </summary>
        public OrderTransaction CopyTractQuote(Project project, OrderTransaction sourceQuoteCopy, Guid shellId, bool createNewOT = true)
        {
            OrderTransaction resultOrderTransaction = null;
            if (_controller.ExecuteShellSave(false))
            {
                Log.Info("NewService.CopyTractQuote|Copy tract quote selected|");
                if (project != null && project.Category?.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyQuote && project.OrderTransactions.Any())
                {
                    // Copying needs both the save and the delete tract quote privileges for the
                    // project's facility.
                    bool copyOptionValid = CheckPrivilege(project.Facility, ProjectManagementPermission.SaveTractQuote) && CheckPrivilege(project.Facility, ProjectManagementPermission.DeleteTractQuote);
                    if (copyOptionValid)
                    {
                        bool showTractOptionsDialog = true;
                        // When the transactions or structures differ in pricing settings, the user
                        // is warned. Any answer other than Yes skips the dialog, and null is
                        // returned.
                        if (ShowSyncPriceSettings(project))
                        {
                            if (MessageBoxEx.ShowQuestionMessage(LormeNix.Fusion.Resources.Resource.SyncPriceSettings_WarningMessage) != MessageBoxEx.ResultValue.Yes)
                            {
                                showTractOptionsDialog = false;
                            }
                        }

                        if (showTractOptionsDialog)
                        {
                            // The override names must match the dialog's constructor parameters. A
                            // null source becomes a new empty OrderTransaction. The dialog
                            // receives the result of Clone on freshly loaded system settings.
                            var tractQuoteTab = _container.Resolve<TractQuoteTab>(new ParameterOverride("masterProject", project), new ParameterOverride("shellId", shellId),
                            new ParameterOverride("sourceQuoteCopy", sourceQuoteCopy ?? new OrderTransaction()), new ParameterOverride("createNewOT", createNewOT), 
                            new ParameterOverride("systemSettings", GetRequiredSystemSettingFieldValues.Clone() as SystemSettings));

                            tractQuoteTab.ShowDialog();
                            // A null DialogResult counts as not accepted.
                            if (tractQuoteTab.DialogResult ?? false)
                            {
                                resultOrderTransaction = tractQuoteTab.ViewModel.WorkingOrderTransaction;
                            }
                        }
                    }
                }
            }

            return resultOrderTransaction;
        }

        /// <summary>
        /// Creating a tract quote is a copy with no source quote and with createNewOT left true, so
        /// it goes through the same save, type and privilege checks.
        /// </summary>
        public OrderTransaction CreateNewTractQuote(Project project, Guid shellId)
        {
            Log.Info("NewService.CreateNewTractQuote|Create new tract quote selected|");
            return CopyTractQuote(project, null, shellId);
        }

        /// <summary>
        /// Finds the master project for a tract release, shows the release builder, then refreshes
        /// tract releases. A new project is opened when the user accepted, the source is not an
        /// order project and the builder was not only reviewing.
        /// </summary>
        public void CreateNewTractRelease(Project project, Guid shellId, OrderTransaction transaction = null)
        {
            if (_controller.ExecuteShellSave(false) && project.OrderTransactions.Any())
            {
                Log.Info("NewService.CreateNewTractRelease|Create new tract release selected|");

                bool hasToShowDialog = true;
                Project masterProject = null;
                // A multi-family quote project is its own master. Any other project has its master
                // found first (tract project) and then reloaded.
                if (project == null || project.Category?.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultiFamilyQuote)
                {
                    Project tractProject;
                    // For a multi-family order, the transaction argument is replaced by the open
                    // order transaction or, without one, the project's first transaction. The
                    // master is the project of that transaction's parent quote transaction.
                    if (project?.Category?.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyOrder)
                    {
                        transaction = _controller.ClonedCurrentOrderTransaction ?? project.OrderTransactions.First();
                        KeyValuePair<Guid, long> parentReference = new KeyValuePair<Guid, long>();
                        if (transaction != null)
                        {
                            // ParentTransactionId must have a value here. The parent quote
                            // transaction is loaded only to obtain its project id and database id.
                            var relatedQuoteTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                                .Get(transaction.ParentTransactionId.Value, transaction.ParentTransactionDbId);
                            parentReference = new KeyValuePair<Guid, long>(relatedQuoteTransaction.ProjectId,
                                relatedQuoteTransaction.ProjectDbId);
                        }

                        //Retrieving from DB to get the full project information
                        tractProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(parentReference.Key, parentReference.Value);
                    }
                    else
                    {
                        // Any other project type uses the cached current project as the tract
                        // project.
                        tractProject = _controller.CachedCurrentProject;
                    }

                    if (tractProject != null)
                    {
                        // The master is always reloaded through the project manager by id and
                        // database id, so the builder receives a project obtained from that
                        // manager rather than the cached or passed instance.
                        masterProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(tractProject.Id, tractProject.DatabaseId);
                    }
                    else
                    {
                        hasToShowDialog = false;
                        // With no tract project, the user sees an error and no dialog is shown.
                        MessageBoxEx.ShowErrorMessage(LormeNix.Fusion.Resources.Resource.CreateTractRelease_ErrorMessage);
                    }
                }
                else
                {
                    masterProject = project;
                }

                if (hasToShowDialog)
                {
                    // The builder is given the master, the project the command started from, and
                    // the transaction, which may have been replaced above. Its owner is the active
                    // window, so it stays modal over it.
                    var tractBuilder = _container.Resolve<TractReleaseBuilderView>
                        (new ParameterOverride("masterProject", masterProject), new ParameterOverride("parentProject", project), new ParameterOverride("parentTransaction", transaction));
                    tractBuilder.Owner = FindActiveWindow();
                    tractBuilder.ShowDialog();

                    // Tract releases are refreshed after every close of the builder, whether it
                    // was accepted or cancelled.
                    _eventAggregator.GetEvent<RefreshTractReleasesEvent>().Publish(EventArgs.Empty);

                    TractReleaseBuilderViewModel viewModel = tractBuilder.ViewModel;
                    Project newProject = viewModel.ProjectModel.Entity as Project;
                    // Order projects never open the new project here. The open-entity request also
                    // needs an accepted dialog, a Project in the view model and a builder that was
                    // not only reviewing.
                    if (tractBuilder.DialogResult == true && project?.Category?.ApplicationSelectionListItemType != ApplicationSelectionListItemType.MultiFamilyOrder && newProject != null && !viewModel.IsReviewing)
                    {
                        // A missing database id is sent as 0 in the key passed to the project
                        // shell.
                        _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(
                            new KeyValuePair<Guid, long>(newProject.Id, newProject.DatabaseId.GetValueOrDefault()), ProjectsModule.ProjectShellName, shellId));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the tract options dialog for the given project, owned by the active window, with
        /// no shell save and no event afterwards.
        /// </summary>
        public void ShowTractOptionsDialog(Project project)
        {
            var tractBuilder = _container.Resolve<TractBuilderDialog>(new ParameterOverride("project", project));
            tractBuilder.Owner = FindActiveWindow();
            tractBuilder.ShowDialog();
        }

        /// <summary>
        /// True only when the Execute flag is among the privilege flags the controller reports for
        /// this user, permission and facility.
        /// </summary>
        private bool CheckPrivilege(Facility facility, ProjectManagementPermission permission)
        {
            var privilege = ProjectsController.GetCurrentUserPrivilege(permission, facility);
            return privilege.HasFlag(Privilege.Execute);
        }

        /// <summary>
        /// Finds a parent for a new set from the current selection. In order: a selected
        /// transaction's first structure, a selected item's set or structure, a structure found
        /// from a group node, then a selected structure or set. It then inserts a default set under
        /// the locked open transaction.
        /// </summary>
        private ResultInfo DoCreateNewSet(ref Set set)
        {
            var result = ResultInfo.ValidResult;
            BaseEntity parent = null;
            var cachedOrderTransaction = (_controller.CachedSelectedObject as OrderTransaction);

            if (cachedOrderTransaction != null)
            {
                // A selected transaction with no structures gives a null parent, and nothing is
                // created.
                parent = (cachedOrderTransaction.Structures.FirstOrDefault());
            }
            else
            {
                var item = _controller.CachedSelectedObject as Item;
                if (item != null)
                {
                    // An item inside a set puts the new set under that set. Otherwise the set goes
                    // under the item's structure, both taken from the entity cache.
                    if (item.SetId.HasValue)
                    {
                        parent = EntityCacheFactory.Instance.GetCache<Set>().GetValue(item.SetId.Value);
                    }
                    else
                    {
                        parent = EntityCacheFactory.Instance.GetCache<Structure>().GetValue(item.StructureId);
                    }
                }
                else
                {
                    parent = GetParentStructureFromGroupNode();
                    if (parent == null)
                    {
                        object baseEntity = _controller.CachedSelectedObject;
                        if ((baseEntity is Structure) || (baseEntity is Set))
                        {
                            parent = (BaseEntity)baseEntity;
                        }
                    }
                }
            }

            // With no parent, or with no open transaction, the method returns the initial
            // ValidResult and set stays null.
            if (parent != null)
            {
                cachedOrderTransaction = _controller.ClonedCurrentOrderTransaction;

                if (cachedOrderTransaction != null)
                {
                    var entityLock = GetOrderTransactionLock(cachedOrderTransaction);
                    // When the edit lock is refused, the method returns null without creating
                    // anything. The caller's set-null check stops it from reading that result.
                    if (!entityLock.IsEditLock)
                    {
                        MessageBoxEx.ShowInformationMessage(string.Format(Resource.LockedOT_CannotCreateNewEntry, cachedOrderTransaction.Reference));
                        return null;
                    }

                    // The set business component creates a default set under the parent. It then
                    // gets the Repeating item from the SetType selection list and a default name
                    // built from the parent and the Set_Name resource.
                    var setBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Set).Name) as SetBC;
                    var defaultSet = setBC.CreateEntityByParent(parent) as Set;

                    var setType = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.SetType);
                    defaultSet.SetType = setType.First(i => i.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Repeating);

                    if (defaultSet != null)
                    {
                        defaultSet.Name = SetBC.CreateDefaultSetName(parent, defaultSet, Resource.Set_Name);
                    }

                    // Create new set
                    var commonService = new CommonService();
                    // Insertion goes through CommonService. Only after a successful insert is the
                    // ref argument set and the transaction timestamp refreshed from the order
                    // transaction manager.
                    result = commonService.Insert(defaultSet);
                    if (!result.HasError)
                    {
                        set = defaultSet;

                        // update ot timestamp for the new set
                        cachedOrderTransaction.TimeStamp = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().UpdateTransactionTimeStamp(cachedOrderTransaction.Id);
                    }

                    // The lock is released before the selection event, and also when the insert
                    // failed.
                    ReleaseLock(entityLock);

                    if (!result.HasError)
                    {
                        _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, defaultSet, _controller.CachedSelectedObject, _controller.ShellId, typeof(ProjectsModule).FullName));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get parent structure from group node
        /// </summary>
        /// <returns>A base entity (structure) instance</returns>
        private BaseEntity GetParentStructureFromGroupNode()
        {
            Structure structureToCreateDefaultGroup = null;

            Group group = _controller.CachedSelectedObject as Group;
            if (group != null)
            {
                var cachedStructure = EntityCacheFactory.Instance.GetCache<Structure>();
                // Other group types fall through and return null, so the caller goes on to test
                // whether the selection is itself a structure or set.
                switch (group.GroupType)
                {
                    case GroupType.StructureDeliveryGroup:
                    case GroupType.StructureProductionGroup:
                        structureToCreateDefaultGroup = cachedStructure.GetValue(group.GroupContainerId);
                        break;
                    // If the subgroup's container is not a cached structure, it is looked up as a
                    // cached group, and that group's container is tried as the structure.
                    case GroupType.ProductionSubGroup:
                        structureToCreateDefaultGroup = cachedStructure.GetValue(group.GroupContainerId);
                        if (structureToCreateDefaultGroup == null)
                        {
                            var productionGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(group.GroupContainerId);
                            if (productionGroup != null)
                            {
                                structureToCreateDefaultGroup = cachedStructure.GetValue(productionGroup.GroupContainerId);
                            }
                        }
                        break;
                    case GroupType.ShipWithSet:
                    case GroupType.ShipWithStructure:
                        // Example: a ship-with group under a transaction with two structures
                        // yields null, since the right structure cannot be chosen.
                        var ot = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(group.GroupContainerId);
                        if (((ot != null) && (ot != null)) && (ot.Structures.Count() == 1))
                        {
                            structureToCreateDefaultGroup = ot.Structures.First();
                        }
                        break;
                }
            }
            else
            {
                // A grouping view model is resolved through its parent model: a structure is used
                // directly, and a transaction is used only when it has exactly one structure.
                var groupingVM = _controller.CachedSelectedObject as GroupingViewModel;
                if (groupingVM != null)
                {
                    var parent = groupingVM.GetParentModel();
                    if (parent is Structure)
                    {
                        structureToCreateDefaultGroup = (Structure)parent;
                    }
                    else if (parent is OrderTransaction)
                    {
                        var ot = (OrderTransaction)parent;
                        if ((ot != null) && (ot.Structures.Count() == 1))
                        {
                            structureToCreateDefaultGroup = ot.Structures.First();
                        }
                    }
                }
            }

            return structureToCreateDefaultGroup;
        }

        /// <summary>
        /// Builds a group of the given type in steps. It saves the shell, picks a parent by type,
        /// lifts any admin suppression, finds the order transaction, checks the feature lock,
        /// gathers defaults from the selection, calls the static CreateNewGroup, then reports
        /// errors or publishes events. It returns the new group's database id or null.
        /// </summary>
        private long? DoCreateNewGroup(GroupType groupType, Project project = null, BaseEntity parent = null, OrderTransaction orderTransaction = null)
        {
            // ProductionSeries groups, and calls without a controller, skip the shell save. For
            // the others, a failed save ends the method with null.
            if (_controller != null && groupType != GroupType.ProductionSeries 
                && !_controller.ExecuteShellSave(false))
            {
                return null;
            }

            if (project == null)
            {
                project = _controller.CachedCurrentProject;
            }
            

            Structure structure;
            List<BrokenRule> errors = new List<BrokenRule>();
            Group group = null;
            BrokenRule errorBrokenRule = null;

            if (parent == null)
            {
                switch (groupType)
                {
                    // Itemised shipping and no-production groups belong to the project and receive
                    // the result of ShallowClone on it. A null project leaves the parent null, so
                    // the method returns null.
                    case GroupType.ItemisedShipping:
                    case GroupType.ProductionNone:
                        parent = project != null ? project.ShallowClone() : null;
                        break;
                    case GroupType.StructureDeliveryGroup:
                    case GroupType.StructureProductionGroup:
                    case GroupType.ProductionSeries:
                        parent = GetStructure();
                        break;
                    // A subgroup goes under the selected delivery group, or under the delivery
                    // group found in the cache by the selected group's container id. A selected
                    // itemised shipping group is not used. Without one, it falls back to the
                    // inherited structure lookup.
                    case GroupType.ProductionSubGroup:
                        parent = null;
                        Group selectedGroup = _controller.CachedSelectedObject as Group;
                        if ((selectedGroup != null) && (selectedGroup.GroupType != GroupType.ItemisedShipping))
                        {
                            parent = (selectedGroup as StructureDeliveryGroup) ?? EntityCacheFactory.Instance.GetCache<StructureDeliveryGroup>().GetValue(selectedGroup.GroupContainerId);
                        }
                        if (parent == null)
                        {
                            parent = GetStructure();
                        }
                        break;
                    // Before a ship-with-structure group is made, each system-managed invoice
                    // group of the open transaction has its manage level set to None and is saved
                    // through the group manager.
                    case GroupType.ShipWithStructure:
                        parent = _controller.ClonedCurrentOrderTransaction;
                        GroupManagerBC groupBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
                        foreach (InvoiceGroup defaultShipAsSetGroup in _controller.ClonedCurrentOrderTransaction.InvoiceGroups.Where(x => x.IsSystemManaged))
                        {
                            defaultShipAsSetGroup.SystemManageLevel = GroupManageLevel.None;
                            groupBC.Update(defaultShipAsSetGroup);
                        }
                        break;
                    case GroupType.ShipWithSet:
                        parent = _controller.ClonedCurrentOrderTransaction;
                        break;
                }
            }

            // If admin settings suppress this group type for the project's facility, the
            // suppression is switched to Enabled for the current user and announced, so the new
            // group is not hidden.
            if (_controller != null)
            {
                // If the group is disabled by Admin suppression then we need to enable it as the new group is going to be created
                var featureSuppressionSettingsHelper = new FeatureSuppressionSettingsHelper();
                if (featureSuppressionSettingsHelper.IsGroupTypeSuppressed(project.FacilityId, _controller.SuppressibleFeatures, groupType.ToString()))
                {
                    featureSuppressionSettingsHelper.SaveSuppressionValue(_controller.SuppressibleFeatures[groupType.ToString()], FeatureSuppressionLevel.Enabled, ApplicationModel.CurrentUser.UserId, false);

                    var unsuppressGroupEventArgs = new UnsuppressGroupWhenGroupCreatedEventArgs
                        (_controller.SuppressibleFeatures[groupType.ToString()], _controller.ShellId);
                    _eventAggregator.GetEvent<UnsuppressGroupWhenGroupCreatedEvent>().Publish(unsuppressGroupEventArgs);
                }
            }

            

            // Without a parent nothing can be created, although any unsuppression above has
            // already been saved.
            if (parent == null)
            {
                return null;
            }
            structure = parent as Structure;
            // The order transaction comes from the argument, then from the open cloned
            // transaction, then from the cache via the structure's ParentId, with the structure
            // looked up again if the parent was not one.
            if (orderTransaction == null && _controller != null)
            {
                orderTransaction = _controller.ClonedCurrentOrderTransaction;
            }

            if (orderTransaction == null && _controller != null)
            {
                if (structure == null)
                {
                    structure = GetStructure();
                }

                if (structure != null)
                {
                    orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().GetValue(structure.ParentId);
                }
            }

            // The result variables are reset here, so nothing earlier in the method feeds into
            // them.
            errors = new List<BrokenRule>();
            group = null;
            errorBrokenRule = null;

            // Only no-production and structure production groups check the adding-new-group
            // feature lock. The lock is keyed by the transaction's project id, or by the parent's
            // id when there is no transaction.
            if (groupType == GroupType.ProductionNone || groupType == GroupType.StructureProductionGroup)
            {
                EntityLock projectTreeLock;
                if (FeatureLockHelper.IsFeatureLocked(FeatureLockHelper.Feature.AddingNewGroup,
                    orderTransaction == null ? parent.Id : orderTransaction.ProjectId, out projectTreeLock))
                {
                    // The owner name in the message stays empty when the helper reports a lock but
                    // returns no lock record.
                    var owner = string.Empty;
                    if (projectTreeLock != null)
                    {
                        owner = projectTreeLock.LockOwnerLoginName;
                    }
                    errorBrokenRule = new BrokenRule(string.Format(Resource.CreateGroup_GroupCreationUnavailable, owner));
                }
            }
            // A lock error is only shown. Group stays null, so the method returns null below.
            if (errorBrokenRule != null)
            {
                NumberingSystemManagerBC.ShowErrorMessages(errorBrokenRule);
            }
            else
            {
                ApplicationSelectionListItem selectionList = null;
                Guid? laborCostSchemeId = null, cuttingSortId = null, workStationId = null, suppId = null;
                // Defaults start from the structure's labor cost scheme and the transaction's
                // payment terms. The selected node can then replace them.
                if (structure != null && structure.LaborCostSchemeId != null)
                {
                    laborCostSchemeId = structure.LaborCostSchemeId;
                }

                string paymentTermText = orderTransaction == null ? null : orderTransaction.PaymentTermText;
                Guid? paymentTermId = orderTransaction == null ? null : orderTransaction.PaymentTermsId;
                if (_controller != null)
                {
                    // A selected selection-list node supplies its list item, unless the facility
                    // disables group types for this delivery or production group type, or the type
                    // is ProductionSeries.
                    var selList =
                        this._controller.CachedSelectedObject as SelectionListGroupingViewModel;
                    if (selList != null)
                    {
                        if ((groupType == GroupType.StructureDeliveryGroup && project.Facility.NoGroupTypeForDeliveryGroups) ||
                            (groupType == GroupType.StructureProductionGroup &&
                             project.Facility.NoGroupTypeForProductionGroups) || groupType == GroupType.ProductionSeries)
                        {
                            selectionList = null;
                        }
                        else
                        {
                            selectionList = selList.SelectionListItem;
                        }
                    }
                    else
                    {
                        // A selected structure group supplies its list item under the same
                        // facility rules. A production group also supplies its labor cost scheme,
                        // cutting sort and workstation.
                        var group1 =
                            _controller.ClonedSelectedEntity as StructureGroup;
                        if (group1 != null)
                        {
                            if ((groupType == GroupType.StructureDeliveryGroup && project.Facility.NoGroupTypeForDeliveryGroups) ||
                                (groupType == GroupType.StructureProductionGroup &&
                                 project.Facility.NoGroupTypeForProductionGroups))
                            {
                                selectionList = null;
                            }
                            else
                            {
                                selectionList = group1.SelectionListItem;

                                var productionGroup = group1 as StructureProductionGroup;
                                if (productionGroup != null)
                                {
                                    laborCostSchemeId = productionGroup.LaborCostSchemesId;
                                    cuttingSortId = productionGroup.CuttingSortsId;
                                    workStationId = productionGroup.WorkStationsId;

                                    if (workStationId.HasValue && workStationId.HasValue)
                                    {
                                        // Example: a production group on a workstation whose
                                        // facility entry has ProductionGroupTypeID set gets that
                                        // production group type as its selection list item. This
                                        // replaces the one copied from the selected group.
                                        FacilityWorkStation fws = project.Facility.FacilityWorkStations.FirstOrDefault(item => item.WorkStationID == workStationId.Value);
                                        if (fws != null && fws.ProductionGroupTypeID.HasValue)
                                        {
                                            selectionList =
                                                ApplicationSelectionListItemManagerBC
                                                    .GetApplicationSelectionListItemsByCategory(
                                                        ApplicationSelectionListCategoryType.ProductionGroupType)
                                                    .FirstOrDefault(
                                                        item => item.Id == fws.ProductionGroupTypeID.Value);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A selected invoice group replaces the transaction's payment terms. A
                            // selected supplier group supplies only its supplier id.
                            var invoiceGroup1 =
                                _controller.ClonedSelectedEntity as InvoiceGroup;
                            if (invoiceGroup1 != null)
                            {
                                paymentTermText = invoiceGroup1.PaymentTermText;
                                paymentTermId = invoiceGroup1.PaymentTermId;
                            }
                            else
                            {
                                var supplierGroup =
                                    _controller.ClonedSelectedEntity as SupplierGroup;
                                if (supplierGroup != null)
                                {
                                    suppId = supplierGroup.SuppliersId;
                                }
                            }
                        }
                    }
                }

                // The caption and preset reference are empty strings. The facility's auto-populate
                // flag decides whether tracking points are updated after a structure delivery
                // group is saved.
                errors.AddRange(
                    CreateNewGroup(ref parent, groupType, orderTransaction, selectionList, laborCostSchemeId, cuttingSortId,
                        paymentTermText, paymentTermId, workStationId, suppId, _controller?.ShellId ?? Guid.Empty,
                        project.Facility.AutoPopulateSdg,out group, "", ""));
            }

            // A null group or a blank reference means creation stopped or the reference dialog was
            // cancelled, where the reference is set to null. Both return null.
            if (group == null || string.IsNullOrWhiteSpace(group.Reference))
            {
                return null;
            }

            // Errors are joined one per line into a single information box, and no tree or
            // selection events are sent. The group's database id is still returned.
            if (errors.Any())
            {
                StringBuilder msg = new StringBuilder();
                foreach (BrokenRule br in errors)
                {
                    msg.AppendLine(br.MessageOrMessageID);
                }
                MessageBoxEx.ShowInformationMessage(msg.ToString());
            }
            else
            {
                // now update the parent node in the tree
                if (_controller != null && group.GroupType != GroupType.ProductionSeries)
                {
                    // The parent type comes from the actual parent object. For a subgroup that is
                    // the delivery group that EditReferenceAndSaveGroup may have put back through
                    // ref.
                    ProjectTreeEntityInfoChangedEventArgs entityChangedEventArgs = new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                        typeof(Group), parent.GetType(), group, group.ParentId, _controller.ShellId, group.ParentDbId);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(entityChangedEventArgs);
                    _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(new SelectedItemChangedEventArgs(this, group, _controller.CachedSelectedObject, _controller.ShellId, typeof(ProjectsModule).FullName));

                    _controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }
            }

            return group.DatabaseId;
        }

        /// <summary>
        /// Decides how the group's reference is set: a preset reference, the user in AddGroupView,
        /// or the generated sequential number. It then inserts the group under its parent and
        /// refreshes scheduling units for the types that need it. It returns the insert's broken
        /// rules.
        /// </summary>
        private static IEnumerable<BrokenRule> EditReferenceAndSaveGroup(ref BaseEntity parent, Project project, Group group, string sequenceNumber, OrderTransaction orderTransaction, Guid shellId, GroupType groupType, string caption, string presetGroupReference)
        {
            List<BrokenRule> errors = new List<BrokenRule>();
            var groupBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            NumberingSystem referenceNumberingSystem = null;

            NumberingMethod? numberingMethod = null;

            // handle special case for Tax Details - ignore reference
            if (group.GroupType == GroupType.TaxDetail)
            {
                numberingMethod = NumberingMethod.System;
            }
            else
            {
                referenceNumberingSystem =
                    ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>()
                        .GetNumberingSystemUsedForGeneratingReference(project.Facility, groupBC.GetCategoryTypeFromGroupType(groupType));

                // With no numbering system, or one without selected reference items whose method
                // is not User, an error is shown and numberingMethod stays null. In that case the
                // group is not inserted here.
                if (referenceNumberingSystem == null || ((!referenceNumberingSystem.SelectedReferenceItems.Any())
                    && referenceNumberingSystem.NumberingMethod != NumberingMethod.User))
                {
                    string groupTypeName = groupBC.GetGroupTypeNameFromGroupType(groupType);

                    MessageBoxEx.ShowErrorMessage(string.Format(Resource.CreateGroup_NoSelectedReferenceItems,
                        groupTypeName));
                }
                else
                {
                    numberingMethod = referenceNumberingSystem.NumberingMethod;
                }
            }

            bool? dialogResult = true;
            if (numberingMethod != null)
            {
                var owningEntityId = parent.Id;

                // A non-empty preset reference wins only when it is unique for this numbering
                // system, group, project, transaction and parent. The generated reference is then
                // handed back as unused before it is overwritten.
                if (group != null && !String.IsNullOrEmpty(presetGroupReference) && NumberingSystemManagerBC.IsReferenceUnique(referenceNumberingSystem, presetGroupReference, group.DatabaseId, project.Id, orderTransaction.Id,
                        owningEntityId))
                {
                    if (group.GroupType != GroupType.TaxDetail)
                    {
                        ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>()
                            .HandleUnusedReferenceNumber(group.Reference, referenceNumberingSystem, orderTransaction.Id, project.Id, owningEntityId);

                    }
                    group.Reference = presetGroupReference;
                }
                else if (numberingMethod != NumberingMethod.Sequential)
                {
                    var groupWindow = ApplicationModel.UnityContainer.Resolve<AddGroupView>(new ParameterOverride("shellId", shellId));
                    groupWindow.ViewModel.SequenceNumber = sequenceNumber;
                    groupWindow.ViewModel.Initialize(group, caption);
                    groupWindow.Owner = WindowHelper.GetActiveWindow();
                    //when adding new group to OT, mouse cursor is still in this ProgressWait mode and showed as 'busy' look when the window pop up
                    var currentCursor = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = null;
                    dialogResult = groupWindow.ShowDialog();
                    // The saved cursor is put back once the dialog closes, whatever the user
                    // chose.
                    Mouse.OverrideCursor = currentCursor;
                }

                // will not be saved since it is cancelled - set to null
                if (dialogResult == false)
                {
                    group.Reference = null;
                }
                else if (group != null && !string.IsNullOrWhiteSpace(group.Reference))
                {

                    // A subgroup's parent is replaced by the transaction's cloned delivery group
                    // for the group's container id. Because parent is passed by ref, callers see
                    // that replacement too.
                    if (groupType == GroupType.ProductionSubGroup)
                    {
                        parent = groupBC.GetClonedParentDeliveryGroup(orderTransaction, group.GroupContainerId);
                    }

                    // The group is attached to its parent before it is inserted. Any broken rules
                    // from the insert are returned and stop the scheduling updates below.
                    groupBC.AddGroupToParent(group, parent);
                    errors.AddRange(groupBC.Insert(group));
                }
            }

            if (!errors.Any() && dialogResult.Value)
            {
                var schedulingUnitBC = ManagerBCMapper.Instance.GetManagerBC<SchedulingUnitManagerBC, SchedulingUnit>();
                // Structure delivery and production groups rebuild scheduling units against their
                // parent and refresh their item summaries. Itemised shipping and no-production
                // groups rebuild by facility. Ship-with, series and other types get no update.
                switch (groupType)
                {
                    case GroupType.ShipWithStructure:
                    case GroupType.ShipWithSet:
                    case GroupType.ProductionSeries:
                        break;
                    case GroupType.StructureDeliveryGroup:
                        //update scheduling units
                        schedulingUnitBC.RemoveCreateAndUpdateSchedulingUnits((StructureGroup)group, parent);
                        //update item summaries
                        groupBC.UpdateItemSummaries(group.GroupType, new List<StructureGroup>() { (StructureGroup)group });
                        break;
                    case GroupType.StructureProductionGroup:
                        //update scheduling units
                        schedulingUnitBC.RemoveCreateAndUpdateSchedulingUnits((StructureGroup)group, parent);
                        //update item summaries
                        groupBC.UpdateItemSummaries(group.GroupType, new List<StructureGroup>() { (StructureGroup)group });
                        break;
                    case GroupType.ItemisedShipping:
                    case GroupType.ProductionNone:
                        schedulingUnitBC.RemoveCreateAndUpdateSchedulingUnits(group, project.FacilityId, null, null);
                        break;
                }
            }

            return errors;
        }

        /// <summary>
        /// Reuses the controller's current-level lock when it already covers this transaction.
        /// Otherwise it takes a full-control soft lock tied to this shell, with a description of
        /// the form "type - reference #number".
        /// </summary>
        private EntityLock GetOrderTransactionLock(OrderTransaction orderTransaction)
        {
            if (_controller.CurrentLevelLock != null && _controller.CurrentLevelLock.LockedEntityId == orderTransaction.Id)
            {
                return _controller.CurrentLevelLock;
            }

            return LockHelper.LockEntity(orderTransaction.Id, _controller.ShellId.ToString(), orderTransaction.GetType(), SoftLockingHelper.FullControlGroup,
                string.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, orderTransaction.Reference));
        }

        private void ReleaseLock(EntityLock entityLock)
        {
            // Only locks taken by GetOrderTransactionLock are unlocked. The controller's
            // current-level lock stays held, because the controller owns it.
            if (entityLock != _controller.CurrentLevelLock)
            {
                LockHelper.UnlockEntity(entityLock);
            }
        }

        /// <summary>
        /// Returns true when the project's transactions disagree on pricing settings. Each other
        /// transaction is compared with the first one on tax, discount and markup rate groups,
        /// wastage schemes and buried discount, and structures are compared with the first
        /// structure of the first transaction.
        /// </summary>
        private bool ShowSyncPriceSettings(Project project)
        {
            bool showSyncPrice = false;
            // The project must have at least one transaction. CopyTractQuote checks this before
            // calling.
            var orderTransaction = project.OrderTransactions.First();
            var structure = orderTransaction.Structures.FirstOrDefault();
            var currentTaxRateGroupId = orderTransaction.TaxRateGroupId;
            var currentDiscountRateGroupId = orderTransaction.DiscountRateGroupId;
            var currentMarkupRateGroupId = orderTransaction.MarkupRateGroupId;
            var currentQuantityRoundingWastageSchemeId = orderTransaction.QuantityRoundingWastageSchemeId;
            var currentIsDiscountBuried = orderTransaction.IsDiscountBuried;
            var currentCostWastageSchemeId = orderTransaction.CostWastageSchemeId;
            var currentLengthRoundingWastageSchemeId = orderTransaction.LengthRoundingWastageSchemeId;

            foreach (OrderTransaction transaction in project.OrderTransactions)
            {
                if (transaction.Id != orderTransaction.Id)
                {
                    // Example: two transactions with different tax rate groups give true at once.
                    // If only structure cost effective dates differ, the structure loop finds it
                    // instead.
                    if (transaction.TaxRateGroupId != currentTaxRateGroupId
                        || transaction.DiscountRateGroupId != currentDiscountRateGroupId
                        || transaction.MarkupRateGroupId != currentMarkupRateGroupId
                        || transaction.QuantityRoundingWastageSchemeId != currentQuantityRoundingWastageSchemeId
                        || transaction.IsDiscountBuried != currentIsDiscountBuried
                        || transaction.CostWastageSchemeId != currentCostWastageSchemeId
                        || transaction.LengthRoundingWastageSchemeId != currentLengthRoundingWastageSchemeId)
                    {
                        showSyncPrice = true;
                        break;
                    }
                }

                // Without a first structure, only the transaction-level fields are compared.
                if (structure != null)
                {
                    foreach (Structure structure1 in transaction.Structures)
                    {
                        if (structure1.Id != structure.Id &&
                                 (structure1.CostEffectiveDate != structure.CostEffectiveDate
                                || structure1.LaborCostSchemeId != structure.LaborCostSchemeId)
                            || structure1.MaterialCostSchemeId != structure.MaterialCostSchemeId)
                        {
                            showSyncPrice = true;
                            break;
                        }
                    }
                }

                // The outer loop stops at the first difference. The inner break only leaves the
                // structure loop.
                if (showSyncPrice)
                {
                    break;
                }
            }

            return showSyncPrice;
        }
        #endregion

        /// <summary>
        /// The system settings record, whose fields (the default tract quote status among them)
        /// the tract quote dialog reads and sets on its own copy.
        /// </summary>
        private SystemSettings GetRequiredSystemSettingFieldValues
        {
            // Each read loads the settings again from the system settings manager. CopyTractQuote
            // then passes the dialog the result of calling Clone on them.
            get { return ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>().Get(); }
        }
    }
}
