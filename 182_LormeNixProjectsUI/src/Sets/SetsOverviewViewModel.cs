/*
 * Backs the overview screen for one set and edits the controller's cloned selected entity, not the
 * original. The constructor captures the set, subscribes to pricing-change events for this shell,
 * shows price fields only when the user has Execute on pricing access, builds the set-type list
 * filtered by the kind of set, and prepares an audit wrapper. Note edits are routed through the
 * audit service. Price commands read a stored value by reflection, push it to the pricing engine
 * and then refresh the stored pricing. Cleanup must run to remove the event subscription.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Infrastructure.AuditTracking;
using Prism.Commands;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Projects.UI.Services;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Events;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared;
using LormeNix.Management.Common.UI;

namespace LormeNix.Projects.UI.Sets
{
    public class SetsOverviewViewModel : OverviewWithPricingViewModel, ICleanupable
    {
        #region Private Members

        /// <summary>
        /// Starts collapsed and is switched to visible only in the constructor, so the user's
        /// privilege is decided once per instance.
        /// </summary>
        private readonly Visibility _priceFieldsVisibility = Visibility.Collapsed;
        private readonly DelegateCommand<object> _pricingChangedCommand;
        private readonly AuditManager _auditManager;
        private readonly Set _set;

        /// <summary>
        /// Kept so Cleanup can unsubscribe the exact handler registered in the constructor.
        /// </summary>
        private readonly SubscriptionToken _pricingChangedToken;
                                            
        private readonly ListCollectionView _setTypes;

        /// <summary>
        /// Audit target for note edits, carrying the facility id and a description built from the
        /// set's parent chain.
        /// </summary>
        private readonly SetWrapper _auditSet;
        private bool _focusSelectAllNameTextbox;
        #endregion

        #region Constructor
        
        /// <summary>
        /// Order matters here: _set must be assigned before the set-type filter and the audit
        /// wrapper are built, because both read it.
        /// </summary>
        public SetsOverviewViewModel(IEventAggregator eventAggregator
                                    , IProjectsController controller
                                    , IStructureService structureService
                                    , AuditManager auditManager)
            : base(eventAggregator, controller, structureService)
        {
            _auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            _set = (Set)_controller.ClonedSelectedEntity;

            _pricingChangedCommand = new DelegateCommand<object>(OnPricingChangedCommand);
            // The filter limits OnRecalc to events from this controller's shell. The false
            // argument registers a weak subscriber reference, and handlers run on the UI thread.
            _pricingChangedToken = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(OnRecalc, ThreadOption.UIThread, false, args => args.ShellId == _controller.ShellId);

            // The project's facility serves both the pricing privilege check and the audit
            // wrapper's facility id.
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .Get(OrderTransaction.ProjectId, OrderTransaction.ProjectDbId, false).Facility;

            LormeNix.Infrastructure.Entity.Privilege privilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.Project_PricingFieldAccess, facility);
            // Flag test, so any privilege that includes Execute qualifies. For example, Read
            // combined with Execute makes the fields visible.
            if ((privilege & Privilege.Execute) == Privilege.Execute)
            {
                _priceFieldsVisibility = Visibility.Visible;
            }
            // Called again after each price push and on every recalculation event, so OldPricing
            // follows the set's latest pricing.
            SetOldPricing(Set);

            // Set-type items are narrowed by SetTypeFilter and materialised once with ToList. The
            // view does not re-query if the category changes later.
            _setTypes = new ListCollectionView(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.SetType, false).Where(a => SetTypeFilter(a)).ToList());
            _focusSelectAllNameTextbox = controller.IsNewEntity;
            _auditSet = new SetWrapper(_set, facility.Id, GetAuditDescription(_set));
        }

        #endregion

        #region Public Properties

        public ICommand PricingChangedCommand => _pricingChangedCommand;
        public bool FocusSelectAllNameTextbox => _focusSelectAllNameTextbox;

        public ICollectionView SetTypeCollectionView => _setTypes;

        public Visibility PriceFieldsVisibility => _priceFieldsVisibility;

        public Set Set => _set;

        /// <summary>
        /// False when the set already has one of the five special types. For example, a set typed
        /// as an aggregate cannot have its type changed from the screen.
        /// </summary>
        public bool EnableSetTypeSelection =>
            (_set.SetType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeAggregate) &&
            (_set.SetType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeAggregateSnapIn) &&
            (_set.SetType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCart) &&
            (_set.SetType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCartGroup) &&
            (_set.SetType.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMMaterialGroup);

        public ApplicationSelectionListItem SelectedSetType
        {
            get { return _set.SetType; }
            set
            {
                // The equality guard avoids raising a change notification when the same item is
                // chosen again.
                if (_set.SetType != value)
                {
                    _set.SetType = value;
                    OnPropertyChanged("SelectedSetType");
                }
            }
        }

        public string SetNote
        {
            get => _set.Note;

            set
            {
                // The audit context is created from the wrapper before the note changes and
                // processed after it. There is no equality check, so even an unchanged value goes
                // through the audit procedure.
                var auditContext = StaticAuditService.Instance.CreateAuditContext(_auditSet, "NoteValue");
                _set.Note = value;
                StaticAuditService.Instance.BaseAuditProcedure(auditContext, _set, _auditManager, true, false, null, true);
            }
        }
        #endregion

        #region Public Methods

        public override void Cleanup()
        {
            base.Cleanup();
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_pricingChangedToken);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the set's runtime type to the set types it may use. An AggregateSet may use the
        /// aggregate and aggregate snap-in types. Each BOM set class may use only its own matching
        /// type.
        /// </summary>
        private bool SetTypeFilter(ApplicationSelectionListItem a)
        {
            var result = false;

            if (_set is AggregateSet)
            {
                result = a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeAggregate
                         || a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeAggregateSnapIn;
            }
            else if (_set is BOMShoppingCart)
            {
                result = a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCart;
            }
            else if (_set is BOMShoppingCartGroup)
            {
                result = a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCartGroup;
            }
            else if (_set is BOMMaterialGroup)
            {
                result = a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.SetTypeStreamLineBOMMaterialGroup;
            }
            else
            {
                // Any other set gets every type except the five reserved for the special set
                // classes.
                result = a.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeAggregate
                      && a.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeAggregateSnapIn
                      && a.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCart
                      && a.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMShoppingCartGroup
                      && a.ApplicationSelectionListItemType != ApplicationSelectionListItemType.SetTypeStreamLineBOMMaterialGroup;
            }

            return result;
        }

        private void OnPricingChangedCommand(object parameter)
        {
            // A null command parameter is ignored, leaving the pricing untouched.
            if (parameter == null)
                return;

            var pricingField = (PricingFields) parameter;
            // The PricingFields name must match a decimal property on OldPricing. A missing
            // property throws a NullReferenceException, and a non-decimal property fails the
            // unboxing cast.
            var value = (decimal) OldPricing.GetType().GetProperty(pricingField.ToString()).GetValue(OldPricing, null);
            _controller.PricingEngine.SetPrice(pricingField, OrderTransaction, Set, value);
            // The stored pricing is refreshed so the next command reads the values just pushed.
            SetOldPricing(Set);
        }
        
        private void OnRecalc(PricingChangedEventArgs args)
        {
            SetOldPricing(Set);
        }

        /// <summary>
        /// Builds the description recursively up the parent chain. For example, set C inside set P
        /// inside structure S gives "#" plus S's audit description, then " - " plus the name label,
        /// ": " and P. C's own name is not included.
        /// </summary>
        private string GetAuditDescription(Set theSet)
        {
            var description = string.Empty;

            if (theSet.IsChildOfStructure)
            {
                // Single throws unless exactly one structure on the order transaction matches the
                // set's StructureId.
                var structure = SetManagerBC.GetOrderTransactionBySet(theSet).Structures.Single(s => s.Id == theSet.StructureId);
                // The structure's job number is updated before its AuditDescription is read.
                ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().UpdateJobNumber(structure, null);
                description += "#" + structure.AuditDescription;
            }

            if(theSet.IsChildOfSet)
            {
                var parentSet = (Set) SetManagerBC.GetParentOfSet(theSet);
                description += GetAuditDescription(parentSet);
                description += " - " + LormeNix.Administration.Resources.Resource.NamePropertyName + ": " + parentSet.Name;
            }

            return description;
        }

        #endregion
    }
}
