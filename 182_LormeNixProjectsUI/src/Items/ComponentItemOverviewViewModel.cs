/*
 * Backs the overview screen of one component item: it edits the controller's cloned selected item
 * and builds an audit wrapper for it. It also works out from the user's privilege bits whether the
 * summary fields are shown and editable, and pulls the list of entity types allowed for the
 * component. Data-change and model-sync events mark the view model as changed and re-raise
 * ComponentItem. The quantity, setup-link, entity-type and user-defined-value commands write to
 * the item and push pricing changes through the pricing details view model's command. Cleanup must
 * run when the screen closes, to drop the event subscriptions, release the child view models and
 * dispose the audit manager.
 */
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.Events;
using LormeNix.EntityTypes;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using Prism.Commands;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Projects.UI.Items
{
    public sealed class ComponentItemOverviewViewModel : OverviewWithPricingViewModel, ICleanupable, IHistoryRecordsContainerProvider
    {
        #region Private Fields
        /// <summary>
        /// Bit tested in the user's privilege value; the summary fields are visible only when this
        /// bit is set.
        /// </summary>
        private const int ItemOverviewReadAllowed = 16;
        /// <summary>
        /// Bit tested for editing, and only when the read bit is set. For example, 272 (16|256)
        /// gives visible and editable, while 256 alone gives neither.
        /// </summary>
        private const int ItemOverviewWriteAllowed = 256;
        private readonly ItemPricingDetailsUCViewModel _itemPricingDetailsUCViewModel;
        private readonly SchedulingDetailsGridUCViewModel _schedulingDetailsGridUCViewModel;
        private readonly AuditManager _auditManager;
        private readonly DelegateCommand<string> _entityTypeChangedCommand;
        private readonly DelegateCommand _quantityChangedCommand;
        private readonly DelegateCommand<object> _linkSetupQtyToQtyChangedCommand;
        private readonly DelegateCommand _refreshUserDefinedValuesCommand;
        /// <summary>
        /// Tokens kept so Cleanup can unsubscribe exactly these three subscriptions.
        /// </summary>
        private readonly SubscriptionToken _tokenSchedulingDetailsChangeEvent;
        private readonly SubscriptionToken _tokenItemDataChangedEvent;
        private readonly SubscriptionToken _modelSyncToken;
        /// <summary>
        /// The clone taken from the controller at construction; every command and property on this
        /// view model edits this instance.
        /// </summary>
        private readonly ComponentItem _componentItem;
        private readonly ItemWrapper _auditItem;
        private readonly ListCollectionView _validEntityTypes;
        /// <summary>
        /// Set once in the constructor from system settings and privileges; they are not recomputed
        /// later.
        /// </summary>
        private readonly bool _canEditEntityType;
        private readonly bool _areItemSummaryFieldsVisible;
        private readonly bool _areItemSummaryFieldsEditable;
        private readonly UserDefinedValuesHelper _userDefinedValuesHelper;
        #endregion

        #region Constructor
        public ComponentItemOverviewViewModel(IEventAggregator eventAggregator,
                                              IProjectsController controller,
                                              IStructureService structureService,
                                              ItemPricingDetailsUCViewModel itemPricingDetailsUCViewModel,
                                              SchedulingDetailsGridUCViewModel schedulingDetailsGridUCViewModel,
                                              AuditManager auditManager,
                                              UserDefinedValuesHelper userDefinedValuesHelper)
           : base(eventAggregator, controller, structureService)
        {
            // Only auditManager is null-checked; the other injected services are used as given.
            _auditManager = auditManager ?? throw new System.ArgumentNullException(nameof(auditManager));
            // The delegate reads the current project's FacilityId each time it is invoked, not
            // once here; Cleanup clears it before disposing the manager.
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = () => _controller.CachedCurrentProject.FacilityId;

            _itemPricingDetailsUCViewModel = itemPricingDetailsUCViewModel;
            _schedulingDetailsGridUCViewModel = schedulingDetailsGridUCViewModel;

            // This subscription keeps a token, so Cleanup can unsubscribe it by token.
            _tokenItemDataChangedEvent = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(HandleDataChanged, ThreadOption.UIThread, false, args => args.ShellId == ShellId && ComponentItem == args.Data);
            // Uses the same handler as the subscription above but filters on the scheduling grid
            // being the sender, so grid edits also mark the item as changed.
            _tokenSchedulingDetailsChangeEvent = _eventAggregator.GetEvent<DataChangedEvent>().Subscribe(HandleDataChanged, ThreadOption.UIThread, false, args => args.ShellId == ShellId && _schedulingDetailsGridUCViewModel == args.Sender);
            // The filter reads ComponentItem.StructureId when an event is published, not when
            // subscribing, so it does not matter that _componentItem is assigned further down.
            _modelSyncToken = _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Subscribe(HandleModelSync, ThreadOption.UIThread, false, args => args.StructureId == ComponentItem.StructureId);

            _linkSetupQtyToQtyChangedCommand = new DelegateCommand<object>(LinkSetupQtyToQtyChanged);
            _quantityChangedCommand = new DelegateCommand(ChangeQuantity);
            _entityTypeChangedCommand = new DelegateCommand<string>(ChangeEntityType);
            _refreshUserDefinedValuesCommand = new DelegateCommand(RefreshUserDefinedValues);

            // The cast throws if the controller's cloned selected entity is not a ComponentItem.
            _componentItem = (ComponentItem)_controller.ClonedSelectedEntity;
            Structure structure = ItemManagerBC.GetStructureByItem(_componentItem);

            ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().UpdateJobNumber(structure, null);

            _auditItem = new ItemWrapper(_componentItem,_controller.CachedCurrentProject.FacilityId, structure.AuditDescription);

            // Copies the structure's audit description onto the item, matching what was passed to
            // the audit wrapper just above.
            _componentItem.StructureAuditDescription = structure.AuditDescription;
            _schedulingDetailsGridUCViewModel.UpdateSchedulingUnitWrappers();

            // Only entity type names defined for this component's usage category are offered.
            _validEntityTypes = new ListCollectionView(EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypeNames(ComponentItem.Component.UsageCategory).ToArray());
            _canEditEntityType = false;

            if (ApplicationModel.SystemSetting.CanEditTrussTypeAndFamily && ComponentItem != null)
            {
                // Editing needs the truss type/family system setting, plus either this component's
                // own permission or the global all-entity-types setting.
                _canEditEntityType = ComponentItem.Component.EntityTypeResults.CanEditEntityType || ApplicationModel.SystemSetting.CanEditAllEntityTypes;
            }

            var userPrivilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectsItemsOverview, _controller.CachedCurrentProject.Facility);

            _areItemSummaryFieldsVisible = ItemOverviewReadAllowed == ((int)userPrivilege & ItemOverviewReadAllowed);

            if (_areItemSummaryFieldsVisible)
            {
                _areItemSummaryFieldsEditable = ItemOverviewWriteAllowed == ((int)userPrivilege & ItemOverviewWriteAllowed);
            }

            //Get Assembly Work Stations Names
            foreach (IdValuePair station in ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, FacilityWorkStation>().GetFacilityWorkStationIdAndNames(controller.CachedCurrentProject.FacilityId, false, false, false, false, false))
            {
                if (!ApplicationModel.AssemblyWorkStationsNames.Any(a => a.Id == station.Id))
                    ApplicationModel.AssemblyWorkStationsNames.Add(station);
            }
            SetOldPricing(_componentItem);

            // The helper gets the audit manager before the first refresh so it already holds it
            // while values are assigned; Cleanup sets it back to null.
            _userDefinedValuesHelper = userDefinedValuesHelper;
            _userDefinedValuesHelper.AuditManager = auditManager;
            RefreshUserDefinedValues();
        }
        #endregion
        /// <summary>
        /// Exposes the audit manager as the history records container.
        /// </summary>
        public IHistoryRecordsContainer Container { get { return _auditManager; } }

        #region Public Properties
        public PricingWrapper AuditPricing => _itemPricingDetailsUCViewModel.PricingModel;

        public ItemWrapper AuditItem => _auditItem;

        public bool AreItemSummaryFieldsEditable => _areItemSummaryFieldsEditable;

        public bool AreItemSummaryFieldsVisible => _areItemSummaryFieldsVisible;

        public ComponentItem ComponentItem => _componentItem;

        /// <summary>
        /// Setup quantity is editable only for non-package items whose setup quantity is not linked
        /// to quantity.
        /// </summary>
        public bool EnableSetupQuantity => !ComponentItem.IsPackageItem && ComponentItem.LinkSetupQuantityToQuantity == false;

        public Visibility ShowLinkToSetupQuantityFields
        {
            get
            {
                // The type pattern also guards against a null item; only factory-produced or
                // factory-assembled products show the link fields.
                if (ComponentItem is ComponentItem componentItem)
                {
                    if (componentItem.Component.ProductType == ProductCategoryEnum.FactoryProduced || componentItem.Component.ProductType == ProductCategoryEnum.FactoryAssembled)
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        public ItemPricingDetailsUCViewModel ItemPricingDetailsUCViewModel => _itemPricingDetailsUCViewModel;

        public ListCollectionView ValidEntityTypes => _validEntityTypes;

        public bool CanEditEntityType => _canEditEntityType;

        public SchedulingDetailsGridUCViewModel SchedulingDetailsGridUCViewModel => _schedulingDetailsGridUCViewModel;

        public ICommand LinkSetupQtyToQtyChangedCommand => _linkSetupQtyToQtyChangedCommand;

        public ICommand PricingChangedCommand => _itemPricingDetailsUCViewModel.PricingChangedCommand;

        public ICommand QuantityChangedCommand => _quantityChangedCommand;

        public ICommand EntityTypeChangedCommand => _entityTypeChangedCommand;

        public ICommand RefreshUserDefinedValuesCommand => _refreshUserDefinedValuesCommand;

        public ObservableCollection<Shared.UserDefinedValues.UserDefinedValueWrapper> UserDefinedValueWrappers => _userDefinedValuesHelper.UserDefinedValueWrappers;

        public string ItemNote
        {
            get => _componentItem.Note;
            set
            {
                // The NoteValue audit context is created before the note changes and handed to
                // BaseAuditProcedure after it, so the audit call brackets the assignment.
                var pac = StaticAuditService.Instance.CreateAuditContext(_auditItem, "NoteValue");
                _componentItem.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(pac, _componentItem, _auditManager, true, false, null, true);
            }
        }
        #endregion

        /// <summary>
        /// Tears down in order: base cleanup, the three event unsubscriptions, the child view
        /// models, user-defined values, and the validator. The facility delegate is cleared last,
        /// just before the audit manager is disposed, so the view model is not usable afterwards.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_tokenItemDataChangedEvent);
            _eventAggregator.GetEvent<DataChangedEvent>().Unsubscribe(_tokenSchedulingDetailsChangeEvent);
            _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Unsubscribe(_modelSyncToken);
            _itemPricingDetailsUCViewModel.Cleanup();
            _schedulingDetailsGridUCViewModel.Cleanup();

            //Clear out user defined values before leaving overview.
            _userDefinedValuesHelper.AuditManager = null;
            _userDefinedValuesHelper.ClearUserDefinedValueWrappers();

            Validator = null;
			
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = null;
            _auditManager.Dispose();
        }

        public void OnItemDetailsGotFocus()
        {
            // Points the audit manager at the item wrapper while the item details have focus; the
            // pricing handler below switches it to the pricing wrapper.
            _auditManager.BusinessEntity = _auditItem;
        }

        public void OnPricingDetailsGotFocus()
        {
            _auditManager.BusinessEntity = AuditPricing;
        }

        private void RefreshUserDefinedValues()
        {
            // Reassigns user-defined values for the item and the current facility, then signals
            // the order transaction type as updated.
            _userDefinedValuesHelper.AssignUserDefinedValues(_componentItem, _controller.CachedCurrentProject.Facility);
            SignalEntityAsUpdated(typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction));
        }

        private void HandleDataChanged(DataChangedEventArgs args)
        {
            // Both event handlers ignore their arguments and share the same reaction.
            ComponentItemDataChanged();
        }

        private void HandleModelSync(StructureSyncedWithModelEventArgs eventArgs)
        {
            ComponentItemDataChanged();
        }

        private void ComponentItemDataChanged()
        {
            // Marks unsaved changes and re-raises ComponentItem so bindings re-read the whole
            // item.
            HasChanges = true;
            OnPropertyChanged(() => ComponentItem);
        }

        private void LinkSetupQtyToQtyChanged(object obj)
        {
            // EnableSetupQuantity is raised on every toggle because it depends on the link flag.
            // Only turning the link on copies the quantity: with TotalQuantity 12, SetupQuantity
            // becomes 12 and setup-quantity pricing is recomputed.
            OnPropertyChanged("EnableSetupQuantity");
            // The command parameter must be a boxed bool, or the cast throws.
            if ((bool)obj)
            {
                ComponentItem.SetupQuantity = ComponentItem.TotalQuantity;
                PricingChangedCommand.Execute(PricingFields.SetupQuantity);
            }
        }

        private void ChangeQuantity()
        {
            // Auto set the setup quantity to the new quantity
            if (ComponentItem.LinkSetupQuantityToQuantity)
            {
                // Keeps a linked setup quantity equal to the total quantity before pricing runs,
                // so the pricing pass sees both values.
                ComponentItem.SetupQuantity = ComponentItem.TotalQuantity;
            }

            PricingChangedCommand.Execute(PricingFields.Quantity);

            // Product property values are recomputed for the whole cached order transaction, not
            // only this item.
            ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>().SetProductPropertyValue(_controller.CachedCurrentOrderTransaction);
            
        }

        private void ChangeEntityType(string newEntityTypeName)
        {
            Component component = ComponentItem.Component;
            // Entity types are looked up by usage category plus name; an unknown name returns null
            // and leaves the item unchanged.
            EntityType entityType = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType(component.UsageCategory, newEntityTypeName);

            // Choosing the type the component already has is a no-op and does not set HasChanges.
            if (entityType != null && component.EntityTypeId != entityType.ID)
            {
                ComponentItemManagerBC.ChangeCurrentEntityType(component, entityType);
                HasChanges = true;
            }
        }
    }
}
