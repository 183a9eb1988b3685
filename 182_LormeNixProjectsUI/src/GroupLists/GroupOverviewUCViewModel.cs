/*
 * Backs a list of groups (production, delivery and other group kinds) with commands to open,
 * delete, send to production, recall from production and refresh status. Each command receives the
 * view's current selection as its parameter. Sending calls the management production API
 * synchronously, stamps one status on every sent group and saves the shell. Recalling starts a bus
 * endpoint if needed, requests group info, sends a cancellation request and marks the groups.
 * Cancellation results come back through an endpoint callback. SelectedProductionGroups is shared
 * state: send and recall write it, and the send check and cancellation handler read it.
 */
using GroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.UI;
using LormeNix.Infrastructure.BusConfiguration.DataAccess.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.IntegrationMessaging.Endpoints;
using LormeNix.IntegrationMessaging.MassTransit;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.ManagementHandlers;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.Projects.UI;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.GroupLists
{
    /// <summary>
    /// Serves as the audit history container provider by handing out its AuditManager as Container.
    /// </summary>
    public sealed class GroupOverviewUCViewModel : EmptyViewModel, IHistoryRecordsContainerProvider
    {
        #region Fields
        private readonly IProjectsController _controller;
        private readonly IEventAggregator _eventAggregator;
        private readonly DelegateCommand<object> _selectedItemDoubleClickCommand;
        private readonly DelegateCommand<object> _deleteSelectedItemsCommand;
        private readonly DelegateCommand _refreshGroupsCommand;
        private readonly DelegateCommand<object> _sendSelectedItemsCommand;
        private readonly DevExpress.Mvvm.AsyncCommand<object> _recallFromProductionCommand;
        private readonly DelegateCommand<object> _sendAndCreate;
        /// <summary>
        /// Overwritten by every send and recall. The cancellation handler reads it later to turn
        /// ids into references, so a notification that arrives after a newer selection resolves
        /// against that newer list.
        /// </summary>
        private List<StructureGroup> _selectedProductionGroups;
        private object _parentDataContext;
        
        /// <summary>
        /// Starts as an empty view so ProductionGroupIds and bindings have something to enumerate
        /// before a real source is assigned.
        /// </summary>
        private ListCollectionView _groupItemSource = new ListCollectionView(new List<object>());
        /// <summary>
        /// Fixed once in the constructor from whether the production queue lookup succeeded.
        /// </summary>
        private readonly bool _sendIsVisible;
        private IProjectTreeDeleteService _projectTreeDeleteService;
        private readonly AuditManager _auditManager;
        /// <summary>
        /// Starts as an order-transaction wrapper and is replaced by SetDeleteOperationWrapper when
        /// a group is deleted; the replacement stays for later deletes.
        /// </summary>
        private GenericOperationWrapper _auditDeleteOperationWrapper;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly IManagementProductionAPI _managementProductionAPI;
        private readonly IEndpointConfigurator _configurator;
        private readonly IRequiredReasonService _requiredReasonService;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IProductionIntegrationService _productionIntegrationService;
        private readonly GroupProductionEndpoint _endpoint;
        private readonly IProductionRegistrationManagerBC _productionRegistrationManagerBC;
        #endregion Fields

        #region Constructors
        public GroupOverviewUCViewModel(IProjectsController controller, IEventAggregator eventAggregator,
            IProjectTreeDeleteService projectTreeDeleteService,
            AuditManager auditManager,
            IProductionRegistrationManagerBC productionRegistrationManagerBC,
            IManagementProductionAPI managementProductionAPI,
            IRequiredReasonService requiredReasonService,
            IBusConfigurationSettingsManagerBC busConfigurationSettingsManagerBC,
            IMessageBoxService messageBoxService,
            IGroupManagerBC groupManagerBC,
            IEndpointConfigurator endpointConfigurator,
            IProductionIntegrationService productionIntegrationService)
        {
            this._controller = controller;
            this._eventAggregator = eventAggregator;
            this._groupManagerBC = groupManagerBC;
            this._productionRegistrationManagerBC = productionRegistrationManagerBC;
            this._managementProductionAPI = managementProductionAPI;
            this._requiredReasonService = requiredReasonService;
            this._messageBoxService = messageBoxService;
            this._configurator = endpointConfigurator;
            // The endpoint is only built here with its two response callbacks; StartEndPoint
            // starts it on the first recall.
            this._endpoint = new GroupProductionEndpoint(new NetFrameworkIntegrationJsonSerializer(), HandleGroupProductionResponse,HandleGroupCancellationNotification, busConfigurationSettingsManagerBC);
            this._projectTreeDeleteService = projectTreeDeleteService;
            this._productionIntegrationService = productionIntegrationService;
            this._projectTreeDeleteService = projectTreeDeleteService;
            this._auditManager = auditManager;
            // The delete service and audit manager must hold the same wrapper instance, so it is
            // created before being handed to the delete service.
            _auditDeleteOperationWrapper = new OrderTransactionWrapper();
            this._projectTreeDeleteService.AuditManager = this._auditManager;
            this._projectTreeDeleteService.AuditDeleteOperationWrapper = _auditDeleteOperationWrapper;
            this._deleteSelectedItemsCommand = new DelegateCommand<object>(this.OnDeleteSelectedItems);
            this._selectedItemDoubleClickCommand = new DelegateCommand<object>(this.OnSelectedItemDoubleClick);
            this._recallFromProductionCommand = new DevExpress.Mvvm.AsyncCommand<object>(RecallFromProduction);
            this._sendSelectedItemsCommand = new DelegateCommand<object>(x => this.SendProductionGroup(x, false));
            this._sendAndCreate = new DelegateCommand<object>(x => this.SendProductionGroup(x, true));
            this._refreshGroupsCommand = new DelegateCommand(this.OnRefreshGroups);

            // Probes the production queue for the current facility; any exception hides the send
            // commands for the lifetime of this view model.
            try
            {
                _productionIntegrationService.GetProductionQueue(_controller.GetCurrentManufacturingFacilityId());
                _sendIsVisible = true;
            }
            catch
            {
                _sendIsVisible = false;
            }
        }
        #endregion Constructors
        
        #region Properties


        /// <summary>
        /// Read from the controller's cached selection on every access; it is Unknown unless the
        /// selected tree node is a GroupingViewModel.
        /// </summary>
        public GroupType GroupType
        {
            get
            {
                if (_controller.CachedSelectedObject is GroupingViewModel groupTreeNode)
                {
                    return groupTreeNode.GroupType;
                }
                return GroupType.Unknown;
            }
        }
        public bool SendIsVisible => this._sendIsVisible;
        public List<StructureGroup> SelectedProductionGroups
        {
            get { return _selectedProductionGroups; }
            set { Set(ref this._selectedProductionGroups, value); }
        }
        public object ParentDataContext
        {
            get { return _parentDataContext; }
            set { SetObject(ref this._parentDataContext, value); }
        }
        /// <summary>
        /// The items for the group list.
        /// </summary>
        public ListCollectionView GroupUCItemsSource
        {
            get { return this._groupItemSource; }

            set
            {
                Set(ref _groupItemSource, value);
            }
        }

        public IHistoryRecordsContainer Container
        {
            get
            {
                return _auditManager;
            }
        }

        public GenericOperationWrapper AuditDeleteOperationWrapper
        {
            get
            {
                return _auditDeleteOperationWrapper;
            }
        }


        public DelegateCommand<object> SendProductionGroupCommand
        {
            get
            {
                return this._sendSelectedItemsCommand;
            }
        }
        public DelegateCommand<object> SendAndCreateCommand
        {
            get
            {
                return this._sendAndCreate;
            }
        }
        public DevExpress.Mvvm.AsyncCommand<object> RecallFromProductionCommand
        {
            get
            {
                return this._recallFromProductionCommand;
            }
        }

        public DelegateCommand RefreshGroupsCommand
        {
            get
            {
                return this._refreshGroupsCommand;
            }
        }

        public DelegateCommand<object> DeleteSelectedItemsCommand
        {
            get { return _deleteSelectedItemsCommand; }
        }
        public DelegateCommand<object> SelectedItemDoubleClickCommand
        {
            get { return _selectedItemDoubleClickCommand; }
        }

        /// <summary>
        /// Recomputed on each read from the production groups in the list whose status is Pending,
        /// SentToProduction or CancellationFailed, dropping those without a database id. Example:
        /// Pending id 5, NotSentToProduction id 6 and SentToProduction with no id give [5].
        /// </summary>
        public List<long> ProductionGroupIds => 
            GroupUCItemsSource.OfType<StructureProductionGroup>().Where(pg =>
               pg.ProductionStatus == ProductionStatus.Pending ||
               pg.ProductionStatus == ProductionStatus.SentToProduction ||
               pg.ProductionStatus == ProductionStatus.CancellationFailed)
                .Select(pg => pg.DatabaseId)
                .Where(x => x != null)
                .Select(y => y.Value)
                .ToList();
        #endregion Properties

        #region Event Handlers

        // Toolbar
        private void OnDeleteSelectedItems(object parameter)
        {
            // The parameter must be an IList of BaseEntity items, or the cast throws. An empty
            // selection or any answer other than Yes ends without deleting.
            List<BaseEntity> selectedItems = ((IList<object>)parameter).Cast<BaseEntity>().ToList();

            if (selectedItems == null || !selectedItems.Any() || MessageBoxEx.ShowWarningMessage(Infrastructure.Resources.Resource.System_Delete_Warning_Msg) != MessageBoxEx.ResultValue.Yes)
                return;

            // Non-group entities are deleted as they were passed in.
            List<BaseEntity> deleteOrderItems = new List<BaseEntity>(selectedItems);

            // Only the first selected item's type picks the audit wrapper and the lookup, so a
            // mixed selection is handled as that first item's kind.
            if (selectedItems.Any() && selectedItems.First() is Group)
            {
                var selectedGroup = selectedItems.First() as Group;
                SetDeleteOperationWrapper(selectedGroup);
                if (selectedGroup is StructureProductionGroup)
                {
                    // Swaps the selected items for the instances with matching ids in the cloned
                    // order transaction, which is the transaction passed to the delete service.
                    deleteOrderItems =
                       _controller.ClonedCurrentOrderTransaction.Structures
                       .SelectMany(st => st.ProductionGroups).Where(pg => selectedItems.Select(si => si.Id).Contains(pg.Id)).ToList<BaseEntity>();
                }
                else if (selectedGroup is StructureDeliveryGroup)
                {
                    deleteOrderItems =
                        _controller.ClonedCurrentOrderTransaction.Structures
                            .SelectMany(st => st.DeliveryGroups).Where(pg => selectedItems.Select(si => si.Id).Contains(pg.Id))
                            .ToList<BaseEntity>();

                    // With auto-populated structure delivery groups, selecting every listed
                    // delivery group still leaves one in place. Example: 3 listed, 3 selected, so
                    // the first is dropped and 2 are deleted.
                    if (_controller.CachedCurrentProject.Facility.AutoPopulateSdg)
                    {
                        if (deleteOrderItems.Count() == GroupUCItemsSource.Count)
                        {
                            deleteOrderItems.RemoveAt(0);
                        }
                    }
                }
            }

            EntityLock entityLock = null ;
            // Each item's lock is checked separately; an item under an edit lock is skipped
            // without a message while the rest are still deleted.
            foreach (BaseEntity item in deleteOrderItems)
            {
                entityLock = LockHelper.GetEntityLock(new[] { item.Id });
                if (entityLock == null || !entityLock.IsEditLock)
                    _projectTreeDeleteService.Delete(item, _controller.ClonedCurrentOrderTransaction, _controller.ShellId,true);
            }
        }

        /// <summary>
        /// A Group of any other kind keeps the previous wrapper, but that wrapper is still pushed
        /// to the delete service and the audit manager.
        /// </summary>
        private void SetDeleteOperationWrapper(Group group)
        {
            if (group is StructureProductionGroup)
                _auditDeleteOperationWrapper = new ProductionGroupWrapper();
            else if (group is StructureDeliveryGroup)
                _auditDeleteOperationWrapper = new DeliveryGroupWrapper();
            else if (group is BandingPack)
                _auditDeleteOperationWrapper = new BandingPackWrapper();
            else if (group is InvoiceGroup)
                _auditDeleteOperationWrapper = new InvoiceGroupWrapper();
            else if (group is SupplierGroup)
                _auditDeleteOperationWrapper = new SupplierGroupWrapper();

            this._projectTreeDeleteService.AuditDeleteOperationWrapper = _auditDeleteOperationWrapper;
            this._auditManager.BusinessEntity = _auditDeleteOperationWrapper;
        }

        private void OnSelectedItemDoubleClick(object parameter)
        {
            // A null parameter, such as a double click outside a row, publishes nothing; otherwise
            // the parent data context goes along as the new selection's context.
            if(parameter != null)
                _eventAggregator
                .GetEvent<SelectedItemChangedEvent>()
                .Publish(new SelectedItemChangedEventArgs(this._parentDataContext, parameter, _controller.ShellId, typeof(ProjectsModule).FullName));
        }

        private void SendProductionGroup(object parameter, bool autoCreate)
        {
            // SelectedProductionGroups is set before the check because CanSendProductionGroups
            // reads the property, not the local list.
            var productionGroups = ((IEnumerable<object>)parameter).Cast<StructureGroup>().ToList();
            SelectedProductionGroups = productionGroups;
            var productionId = _controller.GetCurrentManufacturingFacilityId();
            if (productionGroups.Count > 0)
            {
               if(CanSendProductionGroups())
               {
                  // Every group needs a database id here, since Value throws on a missing one. The
                  // sequence is evaluated lazily inside the API call.
                  var productionGroupDbIds = productionGroups.Select(productionGroup => productionGroup.DatabaseId.Value);
                  var response = _managementProductionAPI.SendProductionGroupsToProductionApplication(_productionIntegrationService.GetProductionQueue(_controller.GetCurrentManufacturingFacilityId()), productionGroupDbIds, autoCreate);

                  // One status covers the whole batch. Example: two groups and one returned error
                  // leave both Rejected; no errors leave both SentToProduction.
                  var status = response.Errors.Any() ? ProductionStatus.Rejected : ProductionStatus.SentToProduction;
                  if (response.Errors.Length > 0)
                  {
                     _messageBoxService.ShowErrorMessage(String.Format(Fusion.Resources.Resource.SendToProductionApplication_ConfirmationMessage, string.Join("\n", response.Errors)) ?? "");
                  }
                  foreach (var productionGroup in productionGroups.ToList())
                  {
                     productionGroup.ProductionStatus = status;
                  }
                  // Persists the new statuses through the shell save, whether the groups were
                  // rejected or sent.
                  _controller.ExecuteShellSave(false);
               }
            }
        }

        /// <summary>
        /// Runs two checks in order and stops at the first failure. Groups with no items are listed
        /// by reference, one per line, inside the confirmation text. After that, every group must
        /// still be NotSentToProduction.
        /// </summary>
        private bool CanSendProductionGroups()
        {
            var groupsWithEmptyItems = SelectedProductionGroups.Where(pg => pg.GroupItems.Count < 1).Select(x=>x.Reference);


            if(groupsWithEmptyItems.Any())
            {
                string message = String.Format(Fusion.Resources.Resource.SendToProduction_SendGroupWithUnassignedItems, string.Join("\n", groupsWithEmptyItems));
                _messageBoxService.ShowErrorMessage(String.Format(Fusion.Resources.Resource.SendToProductionApplication_ConfirmationMessage, message) ?? "");
                return false;
            }

            if(SelectedProductionGroups.All(x=>x.ProductionStatus == ProductionStatus.NotSentToProduction) == false)
            {
                _messageBoxService.ShowInformationMessage(ProjectManagement.Resources.Resource.ProductionGroupAlreadySent);
                return false;
            }
            return true;
        }

        private async Task RecallFromProduction(object parameter)
        {
            var selectedItems = ((IEnumerable<object>)parameter).Cast<StructureGroup>().ToList();
            SelectedProductionGroups = selectedItems;
            // Recall needs a non-empty selection where every group is Pending or SentToProduction;
            // anything else shows the denial message and sends nothing.
            if (selectedItems.Count > 0 && selectedItems.All(x => x.ProductionStatus == ProductionStatus.Pending || x.ProductionStatus == ProductionStatus.SentToProduction))
            {
                // The endpoint is started before the cancellation request because that request is
                // sent through the same endpoint.
                await StartEndPoint();
                await SendCancellationRequest(selectedItems);
                foreach (var productionGroup in selectedItems.ToList())
                {
                    // Marked locally once the request is sent; this method does not save it, and
                    // the outcome arrives later in HandleGroupCancellationNotification.
                    productionGroup.ProductionStatus = ProductionStatus.RecallFromProduction;
                }
            }
            else
            {
                _messageBoxService.ShowInformationMessage(Fusion.Resources.Resource.RecallFromProductionApplication_DeniedMessage ?? "");
            }
        }

        private async Task StartEndPoint()
        {
            // Starts only with the production-exchange licence, when the endpoint is not already
            // running and the configurator reports it is configured.
            if (Administration.BusinessManagers.LicenseManager.ManagementLicenseManager.Instance.IsLicensedForProductionExchange && !_endpoint.IsRunning)
            {
                var config = (EndpointConfig)_configurator.GetEndpointConfiguration();
                config.Name = string.Empty;

                if (_configurator.IsConfigured())
                {
                    await _endpoint.StartAsync(config);
                }
            }
            // Sent even if the endpoint was not started, and it covers every qualifying group in
            // the list, not only the selection.
            await _productionIntegrationService.SendProductionGroupInfoRequest(_controller.GetCurrentManufacturingFacilityId(), _endpoint, ProductionGroupIds);
        }

        private async Task SendCancellationRequest(List<StructureGroup> selectedItems)
        {
            // Every selected group must have a database id, as Value throws otherwise.
            var productionIds = selectedItems.Select(pg => pg.DatabaseId.Value).ToList();
            // The reason comes from the required-reason service with both flags set to true.
            var reason = _requiredReasonService.GetRequiredReason(true, true);
            await _endpoint.SendGroupCancellationRequest(productionIds, reason, _productionIntegrationService.GetProductionQueue(_controller.GetCurrentManufacturingFacilityId()));
            
        }

        /// <summary>
        /// Group info responses are accepted and discarded.
        /// </summary>
        private Task HandleGroupProductionResponse(GroupProductionInfoResponse groupProductionInfoResponse)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Reloads each production group's status from the database; a group without a database id
        /// is skipped.
        /// </summary>
        private void OnRefreshGroups()
        {
            foreach (var group in GroupUCItemsSource.OfType<StructureProductionGroup>().Where(pg => pg.DatabaseId.HasValue))
            {
                // Makes one manager call per group; the new status is assigned straight onto the
                // listed entity.
                group.ProductionStatus = _groupManagerBC.GetProductionStatusByProductionGroupId(group.DatabaseId.Value);
            }
        }

        private Task HandleGroupCancellationNotification(GroupCancellationResponse groupCancellationResponse)
        {
            // The callback comes from the endpoint, so the message is built and shown on the UI
            // dispatcher, and Invoke blocks until that finishes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Duplicate ids are listed once. Example: ids 7, 7, 9 with 7 selected as reference
                // PG-A give "PG-A, 9, " after the resource text.
                var groupIds = groupCancellationResponse.GroupIds.Distinct();
                string messageText = string.Empty;
                if (groupCancellationResponse.CancellationCompleted)
                {
                    messageText = ProjectManagement.Resources.Resource.ProductionGroupsRecalledMessage;
                    foreach (var groupId in groupIds)
                    {
                        // An id not in SelectedProductionGroups is listed by its id instead of its
                        // reference.
                        messageText += (SelectedProductionGroups?.FirstOrDefault(pg=>pg.DatabaseId == groupId)?.Reference ?? groupId.ToString()) + ", ";
                    }
                    // The reply text from production is quoted on its own line after the trailing
                    // separator.
                    messageText += $"\nproduction stated \"{groupCancellationResponse.Message}\"";
                    _messageBoxService.ShowInformationMessage(messageText);
                }
                else
                {
                    messageText = ProjectManagement.Resources.Resource.ProductionGroupsNotRecalledMessage;
                    foreach (var groupId in groupIds)
                    {
                        messageText += (SelectedProductionGroups?.FirstOrDefault(pg=>pg.DatabaseId == groupId)?.Reference ?? groupId.ToString()) + ", ";
                    }
                    // The contact text follows the last ", " separator directly, with no line
                    // break.
                    messageText += ProjectManagement.Resources.Resource.PleaseContactProductionFacilityMessage;
                    _messageBoxService.ShowInformationMessage(messageText);
                }
            });

            return Task.CompletedTask;
        }
        #endregion Event Handlers
    }

}
