/*
 * Tree node for a project group such as a delivery, invoice, quote or purchase order group. Its
 * Reference label comes from TreeLabelHelper when the group type maps to a tree business object
 * type, and from the group itself otherwise. It listens through EventManager to the group, and to
 * an invoice group's Pricing. Each change refreshes the helper for the current project, publishes
 * ProjectTreeEntityInfoChangedEvent and re-raises Reference. OrderTransactionViewChangedEvent also
 * re-raises Reference, and structure delivery groups get a banding pack command. Dispose releases
 * the listeners and the subscription.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Projects.UI.Events;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.ProjectManagement.BusinessEntities.Settings;
using Prism.Events;
using Prism.Commands;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Common.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Services;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class GroupViewModel : TreeViewModel, IHasSuppressionType
    {
        private const string ReferenceProperty = "Reference";

        private readonly Management.Common.UI.Helpers.SubscriptionTokenCollection _subscriptions;
        private readonly IEventAggregator _eventAggregator;
        private readonly Group _group;
        private readonly Guid _shellId;
        private readonly FeatureSuppressionTypes _suppressionType;
        private readonly ICommand _createBandingPackCommand;
        private readonly NewService _newService;
        private readonly TreeLabelHelper _labelHelper;
        /// <summary>
        /// Null for group types with no label mapping; Reference then falls back to the group's own
        /// Reference.
        /// </summary>
        private readonly Administration.BusinessEntities.BusinessOrganizationConfiguration.TreeBusinessObjectType? _groupTreeType;
        private readonly IProjectsController _projectsController;

        public GroupViewModel(IEventAggregator eventAggregator, Group group, TreeViewModel parent, Guid shellId, NewService newService, TreeLabelHelper labelHelper, IProjectsController projectsController)
            : base(group, parent)
        {
            _eventAggregator = eventAggregator;
            _group = group;
            _shellId = shellId;
            _labelHelper = labelHelper;
            _projectsController = projectsController;
            // GroupType reads _group, so this call must follow the assignment above. Unsupported
            // group types throw NotSupportedException here, so this node can only be built for the
            // types that GetSuppressionType maps.
            _suppressionType = GetSuppressionType(GroupType);

            // Both structure delivery types offer banding pack creation, and the new group is
            // always a StructureDeliveryGroup.
            if (_group.GroupType == GroupType.StructureDelivered || _group.GroupType == GroupType.StructureDeliveryGroup)
            {
                // The delegate reads _newService only when it runs, so it sees the value assigned
                // later in this constructor.
                _createBandingPackCommand = new DelegateCommand(delegate()
                {
                    _newService.CreateNewGroup(GroupType.StructureDeliveryGroup);
                }, CanCreateBandingPack);

                ContextMenuItems.Add(new ContextMenuViewModel(Resource.ProjectTree_CreateBandingPack, _createBandingPackCommand));
            }

            // StructureDelivered shares the Delivery mapping, while StructureDeliveryGroup gets
            // none, so a StructureDeliveryGroup node always shows _group.Reference.
            if (_group.GroupType == GroupType.Delivery || _group.GroupType == GroupType.StructureDelivered)
            {
                _groupTreeType = Administration.BusinessEntities.BusinessOrganizationConfiguration.TreeBusinessObjectType.Delivery;
            }
            else if (_group.GroupType == GroupType.InvoiceDelivery || _group.GroupType == GroupType.InvoiceDelivered)
            {
                _groupTreeType = Administration.BusinessEntities.BusinessOrganizationConfiguration.TreeBusinessObjectType.Invoice;
            }
            else if (_group.GroupType == GroupType.QuoteDelivery)
            {
                _groupTreeType = Administration.BusinessEntities.BusinessOrganizationConfiguration.TreeBusinessObjectType.Quote;
            }
            else if (_group.GroupType == GroupType.PurchaseOrderDelivery)
            {
                _groupTreeType = Administration.BusinessEntities.BusinessOrganizationConfiguration.TreeBusinessObjectType.PurchaseOrder;
            }

            _newService = newService;
            
            // The handler raises Reference, which reads _groupTreeType and _labelHelper; both are
            // set by this point.
            _subscriptions = new Management.Common.UI.Helpers.SubscriptionTokenCollection(
                _eventAggregator.GetEvent<OrderTransactionViewChangedEvent>().Subscribe(HandleOrderTransactionViewChangedEvent)
            );
        }

        public string Reference
        {
            get
            {
                string displayValue = string.Empty;
                // The helper is asked only when a tree type exists. A missing type or a false
                // result yields the group's own Reference, so displayValue is used only on
                // success.
                if (!_groupTreeType.HasValue || !_labelHelper.TryGetDisplayValue(_groupTreeType.Value, _group.Id,
                    out displayValue))
                {
                    return _group.Reference;
                }
                return displayValue;
            }
        }

        public GroupType GroupType
        {
            get { return _group.GroupType; }
        }

        public FeatureSuppressionTypes SuppressionType
        {
            get { return _suppressionType; }
        }

        public override object GetModel()
        {
            return _group;
        }

        /// <summary>
        /// Static so GroupingViewModel maps its group type the same way. Delivery and both
        /// structure delivery types map to DeliveryGroups, the two invoice types to InvoiceGroups,
        /// QuoteDelivery to Quote and PurchaseOrderDelivery to SupplierGroups; any other type
        /// throws.
        /// </summary>
        public static FeatureSuppressionTypes GetSuppressionType(GroupType groupType)
        {
            FeatureSuppressionTypes suppressionType;
            switch (groupType)
            {
                case GroupType.Delivery:
                case GroupType.StructureDelivered:
                case GroupType.StructureDeliveryGroup:
                    suppressionType = FeatureSuppressionTypes.DeliveryGroups;
                    break;
                case GroupType.InvoiceDelivery:
                case GroupType.InvoiceDelivered:
                    suppressionType = FeatureSuppressionTypes.InvoiceGroups;
                    break;
                case GroupType.QuoteDelivery:
                    suppressionType = FeatureSuppressionTypes.Quote;
                    break;
                case GroupType.PurchaseOrderDelivery:
                    suppressionType = FeatureSuppressionTypes.SupplierGroups;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Feature suppression does not support {0}.", groupType));
            }

            return suppressionType;
        }

        protected override void InitializeEvents()
        {
            EventManager.AddPropertyChangedListener(_group, OnGroupPropertyChanged);

            // Invoice groups also route Pricing changes into OnGroupPropertyChanged, so a pricing
            // change refreshes labels and publishes just as a group change does.
            InvoiceGroup invoiceGroup = _group as InvoiceGroup;
            if (invoiceGroup != null)
            {
                EventManager.AddPropertyChangedListener(invoiceGroup.Pricing, OnGroupPropertyChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventManager.RemoveListeners(_group);

                InvoiceGroup invoiceGroup = _group as InvoiceGroup;
                if (invoiceGroup != null)
                {
                    // Mirrors InitializeEvents, so the Pricing listener added there is removed as
                    // well.
                    EventManager.RemoveListeners(invoiceGroup.Pricing);
                }

                this._subscriptions.Unsubscribe();
            }

            base.Dispose(disposing);
        }
        
        

        private void HandleOrderTransactionViewChangedEvent(OrderTransactionViewChangedEventArgs eventArgs)
        {
            // The event arguments are not used; the event only makes bindings re-read Reference.
            OnPropertyChanged<string>(() => Reference);
        }
        
        private void OnGroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The published parent type skips synthetic grouping nodes. Under a GroupingViewModel
            // it is the type of the first non-grouping model that GetParentModel finds; otherwise
            // it is the type of the parent's own model.
            Type modelType;
            GroupingViewModel parentgroupingViewModel = Parent as GroupingViewModel;
            if (parentgroupingViewModel != null)
            {
                modelType = parentgroupingViewModel.GetParentModel().GetType();
            }
            else
            {
                modelType = Parent.GetModel().GetType();
            }

            // This fires only when the group's Reference changes; Reference is raised again below
            // for every change, after the label helper has been refreshed.
            if (e.PropertyName == ReferenceProperty)
            {
                OnPropertyChanged(ReferenceProperty);
            }

            // Runs for any property name, not just Reference, but only for group types that have a
            // label mapping.
            if(_groupTreeType.HasValue)
            _labelHelper.RefreshGroupTypeLevel(_groupTreeType.Value, _projectsController.CachedCurrentProject.Id);
            
            // Published for every property change of the group or its pricing, and carries this
            // shell's id and the group's parent ids.
            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged, _group.GetType(), modelType, _group, _group.ParentId, _shellId, _group.ParentDbId));
            
            OnPropertyChanged<string>(() => Reference);
        }

        private bool CanCreateBandingPack()
        {
            // Enabled by default; only a group object that is a StructureDeliveryGroup is checked
            // against locks.
            bool isSdEnabled = true;
            if (_group != null && _group is StructureDeliveryGroup)
            {
                EntityLock entityLock = GetLockIfExists((StructureDeliveryGroup)_group);
                // Disabled when a lock exists and it is not an edit lock, is a checkout lock, or
                // belongs to another user, or when the current user holds it from another shell.
                // An edit lock held by the current user in this shell keeps the command enabled,
                // and so does having no lock.
                if (entityLock != null && (!entityLock.IsEditLock || entityLock.IsCheckoutLock || !entityLock.IsLockOwnerCurrentUser) || (entityLock!=null && entityLock.IsLockOwnerCurrentUser && entityLock.LockOwnerShellId != _shellId.ToString()))
                {
                    isSdEnabled = false;
                }
            }
            return isSdEnabled;
        }

        private EntityLock GetLockIfExists(StructureDeliveryGroup structureDeliveryGroup)
        {
            // The lookup keyed by the group id and this shell's id is tried first; GetEntityLock
            // for the single id is asked only when that returns null.
            EntityLock entityLock = LockHelper.FindEntityLock(structureDeliveryGroup.Id, _shellId.ToString());
            if (entityLock == null)
            {
                entityLock = LormeNix.Infrastructure.ManagerBC.LockHelper.GetEntityLock(new[] { structureDeliveryGroup.Id });
            }
            return entityLock;
        }
    }
}
