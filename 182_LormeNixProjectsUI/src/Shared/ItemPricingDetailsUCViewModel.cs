/*
 * Backs an item's pricing and cost editor with a view model built from the controller's cloned
 * order transaction and cloned selected item. The constructor works out, once, which fields are
 * shown, enabled or editable, from the item's kind, the user's price and cost column privileges,
 * the trading country and feature suppression. Edits reach CalculatePrice through
 * PricingChangedCommand. It compares the edited field against a cloned snapshot, asks the
 * controller's pricing engine to reprice, rebuilds the wrapper, and publishes PricingChangedEvent.
 * Other instances showing the same item rebuild their wrapper from that event, and Cleanup must be
 * called to drop the subscription.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.ViewHelpers.Controllers;
using LormeNix.Administration.ViewModels.Controllers;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BusinessEntities.Settings;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.UI.Controllers;
using Prism.Commands;
using Prism.Events;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Projects.UI.ViewModels;
using BusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.BusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Holds no pricing logic of its own; every recalculation is delegated to the controller's
    /// PricingEngine, and this class only decides when and how to call it.
    /// </summary>
    public sealed class ItemPricingDetailsUCViewModel : ValidatableViewModel, ICleanupable
    {

        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectsController _controller;
        private readonly BusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly PriceService _priceService;

        private readonly bool _isIndividualItem;
        private readonly bool _isManufactured;
        private readonly bool _isTransactionService;
        private readonly bool _isCostEditable;
        private readonly bool _isPriceFieldsEnabled;
        private readonly bool _individualItemHasDeliveryDistribution;
        private readonly Visibility _showTradingCurrencyFields;
        private readonly Visibility _priceFieldsVisibility;
        private readonly Visibility _costFieldsVisibility;
        private readonly Visibility _costFieldsForTradingCurrencyVisibility;
        private readonly SubscriptionToken _token;
        private readonly DelegateCommand<PricingFields?> _pricingChangedCommand;

        private readonly OrderTransaction _orderTransaction;
        private readonly Facility _facility;
        private readonly Item _item;
        private readonly Country _defaultCountry;
        private readonly bool _displayWorkUnitMarkup;
        private readonly bool _displayWorkUnitMarkupForTradingCurrency;

        /// <summary>
        /// Last quantities seen, compared against the item to detect quantity edits; both are
        /// overwritten from the item in the constructor before any edit can arrive.
        /// </summary>
        private float _oldQuantity = 1f;
        private float _oldSetupQuantity = 1f;
        /// <summary>
        /// Captured once from the item at construction and not refreshed when PricingModel is
        /// rebuilt.
        /// </summary>
        private Pricing _pricing;
        private PricingWrapper _pricingModel;
        /// <summary>
        /// Clone of the wrapper as of the last rebuild, so CalculatePrice compares against the last
        /// edited values rather than the item's original ones.
        /// </summary>
        private PricingWrapper _oldPricingModel;
        private readonly bool _isPriceLocked;

        #endregion //Fields

        #region Constructors

        public ItemPricingDetailsUCViewModel(IEventAggregator eventAggregator, IProjectsController controller,
            BusinessOrganizationConfigurationService businessOrganizationConfigurationService, PriceService priceService)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _priceService = priceService;

            // Both values are the controller's clones, so repricing below changes these copies and
            // not the controller's originals.
            _orderTransaction = _controller.ClonedCurrentOrderTransaction;
            _item = (Item)_controller.ClonedSelectedEntity;

            // Handled on the UI thread, and only for events about this item that another instance
            // raised, so this instance ignores its own publications. The false argument lets Prism
            // hold the subscriber weakly.
            _token = _eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(OnPricingChanged,
                ThreadOption.UIThread, false, args => this != args.Sender && Item != null && Item.Id == args.EntityId);

            //Lock the price if the align is part of it
            var align = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                .GetStructureFromOrderTransaction(_item.StructureId, _orderTransaction);

            // CanEditPrice is derived solely from this flag on the item's structure.
            _isPriceLocked = align.IsPriceLocked;

            bool noDeliveryDistribution = (_orderTransaction.DeliveryCostCalculation.DistributionLevel == DistributionLevel.None);

            // True when the structure holds at least one item whose type is Manufactured; it
            // suppresses the delivery distribution flag below.
            bool IsManufacturedComponentItemExist = (ComponentItem)align.Items.FirstOrDefault(item => item.ItemType == ItemAndPieceType.Manufactured) != null;

            if (Item is IndividualItem)
            {
                _isIndividualItem = true;
            }

            // Both the Common and the Individual item types count as manufactured here, which
            // later blocks cost editing.
            if (Item.ItemType == ItemAndPieceType.Common || Item.ItemType == ItemAndPieceType.Individual)
            {
                _isManufactured = true;
            }

            var componentItem = Item as ComponentItem;
            if (componentItem != null)
            {
                _oldSetupQuantity = componentItem.SetupQuantity;
            }

            if (Item is TransactionService)
            {
                _isTransactionService = true;
            }

            // The facility feeds the privilege lookups and every PricingWrapper built by this
            // class, so it must be set before either.
            _facility = _businessOrganizationConfigurationService.GetFacility(OrderTransaction);

            _defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);

            _showTradingCurrencyFields = OrderTransaction.TradingCountryId == _defaultCountry.Id
                                             ? Visibility.Collapsed
                                             : Visibility.Visible;

            var priviledge = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagement_Item_View_CostColumn, _facility);
            // True only when the structure has no manufactured item and the order transaction
            // distributes delivery cost at some level other than None.
            _individualItemHasDeliveryDistribution = !IsManufacturedComponentItemExist && !noDeliveryDistribution;
            // The properties read here return fields assigned above, so these assignments must
            // stay ahead of this line. Because && binds tighter than ||, the condition is
            // IsTransactionService || (IsIndividualItem && no distribution). For example, a
            // transaction service whose type is neither Common nor Individual is editable when the
            // user can edit the cost column. Any other item is never editable.
            _isCostEditable = IsTransactionService || IsIndividualItem && !IndividualItemHasDeliveryDistribution
                ? PriviledgeExtensions.CanEdit(priviledge) && !IsManufactured
                : false;

            priviledge = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagement_Item_View_PriceColumn, _facility);
            // Enabling price fields needs create rights on the price column, while showing them
            // needs only read rights.
            _isPriceFieldsEnabled = PriviledgeExtensions.HasCreatePrivilege(priviledge);
            // An aggregate item that belongs to an aggregate set hides its price fields even when
            // the user can read them; cost fields below follow the same rule.
            _priceFieldsVisibility = priviledge.HasReadPrivilege() && !( Item is IAggregateItem aggregateItem && aggregateItem.AggregateSetId != null ) 
                                             ? Visibility.Visible
                                             : Visibility.Collapsed;
            priviledge = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagement_Item_View_CostColumn, _facility);
            _costFieldsVisibility = priviledge.HasReadPrivilege() && !( Item is IAggregateItem costAggregateItem && costAggregateItem.AggregateSetId != null ) 
                                             ? Visibility.Visible
                                             : Visibility.Collapsed;
            // Trading currency cost fields need both visible cost fields and a trading country
            // other than the default one.
            _costFieldsForTradingCurrencyVisibility = _costFieldsVisibility == Visibility.Visible && _showTradingCurrencyFields == Visibility.Visible
                                                          ? Visibility.Visible
                                                          : Visibility.Collapsed;

            _oldQuantity = Item.TotalQuantity;

            _pricing = Item.Pricing;
            _pricingModel = new PricingWrapper(_item, _facility.Id);

            // The snapshot has to be taken right after the first wrapper is built, since
            // CalculatePrice compares against it on the first edit.
            SetOldPricing(_pricingModel);

            _pricingChangedCommand = new DelegateCommand<PricingFields?>(CalculatePrice);

            // Requires visible cost fields, a component item whose markup method excludes work
            // units from the parent item, and the work unit markup feature not suppressed above
            // facility level.
            _displayWorkUnitMarkup = _costFieldsVisibility == Visibility.Visible && componentItem != null && componentItem.MarkupCalculationMethod == MarkupCalculationMethod.ExcludeWorkUnitsFromParentItem && 
                                             !new FeatureSuppressionSettingsHelper().GetIsControlSuppressedAboveLevel(null, FeatureSuppressionTypes.MarkupOnWorkUnits, FeatureSuppressionLevel.FacilityLevel);
            _displayWorkUnitMarkupForTradingCurrency = _displayWorkUnitMarkup && _showTradingCurrencyFields == Visibility.Visible;
        }

        #endregion //Constructors

        #region Properties

        public Country DefaultCountry
        {
            get { return _defaultCountry; }
        }

        public OrderTransaction OrderTransaction
        {
            get { return _orderTransaction; }
        }

        public bool IsIndividualItem
        {
            get { return _isIndividualItem; }
        }

        public bool IsManufactured
        {
            get { return _isManufactured; }
        }

        public bool IsTransactionService
        {
            get { return _isTransactionService; }
        }

        public bool IsCostEditable
        {
            get { return _isCostEditable; }
        }

        public bool IndividualItemHasDeliveryDistribution
        {
            get { return _individualItemHasDeliveryDistribution; }
        }
        /// <summary>
        /// False when the item's structure was found price locked at construction; later changes to
        /// the lock are not picked up.
        /// </summary>
        public bool CanEditPrice
        {
            get
            {
                return _isPriceLocked == false;
            }
        }
        public Item Item
        {
            get { return _item; }
        }

        public Pricing Pricing
        {
            get { return _pricing; }
        }

        public PricingWrapper PricingModel
        {
            get { return _pricingModel; }
            set { Set(ref _pricingModel, value); }
        }

        public Visibility ShowTradingCurrencyFields
        {
            get { return _showTradingCurrencyFields; }
        }

        public bool IsPriceFieldsEnabled
        {
            get { return _isPriceFieldsEnabled; }
        }

        public Visibility PriceFieldsVisibility
        {
            get { return _priceFieldsVisibility; }
        }

        public Visibility CostFieldsVisibility
        {
            get { return _costFieldsVisibility; }
        }

        public Visibility CostFieldsForTradingCurrencyVisibility
        {
            get { return _costFieldsForTradingCurrencyVisibility; }
        }

        public string TotalSellingPriceLabel
        {
            // The label embeds the total quantity, so CalculatePrice raises change notification
            // for it when the quantity changes.
            get { return string.Format(Resource.Item_TotalSellingPriceLabel, Item.TotalQuantity); }
        }

        public ICommand PricingChangedCommand
        {
            get { return _pricingChangedCommand; }
        }

        public bool DisplayWorkUnitMarkup
        {
            get { return _displayWorkUnitMarkup; }
        }

        public bool DisplayWorkUnitMarkupForTradingCurrency
        {
            get { return _displayWorkUnitMarkupForTradingCurrency; }
        }

        #endregion //Properties

        #region IViewModel Members

        /// <summary>
        /// Must be called when the view closes. Otherwise this instance keeps receiving pricing
        /// events for the item until the weak reference is collected.
        /// </summary>
        public void Cleanup()
        {
            _eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(_token);
        }

        #endregion //IViewModel Members

        #region Private Methods

        private void SetOldPricing(PricingWrapper pricingModel)
        {
            // Stores a clone rather than the reference, because the live wrapper is edited in
            // place by bindings and would otherwise always equal the snapshot.
            this._oldPricingModel = (PricingWrapper)pricingModel.Clone();
        }

        /// <summary>
        /// Recalculates Labor details based on Labor Scheme Rule
        /// </summary>
        /// <returns></returns>
        private bool RecalculateLabor()
        {
            // Labor is recalculated only for component items, and only when setup quantity or
            // total quantity differs from the last recorded values.
            if (Item is ComponentItem item)
            {
                if (_oldSetupQuantity != item.SetupQuantity || _oldQuantity != item.TotalQuantity)
                {
                    // Recording the new quantities first makes a repeated call with unchanged
                    // quantities return false.
                    _oldSetupQuantity = item.SetupQuantity;
                    _oldQuantity = item.TotalQuantity;
                    LaborCostScheme laborCostScheme = null;

                    if (item.LaborCostSchemeId != null)
                    {
                        // Without a scheme id, the engine is called with a null scheme.
                        laborCostScheme = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().RefreshLaborCostScheme(item.LaborCostSchemeId.Value);
                    }
                    _controller.PricingEngine.UpdatePricingForChangingLaborCostSchemeAtItem(Item, OrderTransaction, laborCostScheme);

                    // Announces the labor repricing at once. CalculatePrice then publishes again,
                    // so one edit can raise two events.
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(
                        new PricingChangedEventArgs(this, Item.Id, _controller.ShellId));

                    return true;
                }
            }
            else if (_oldQuantity != Item.TotalQuantity)
            {
                _oldQuantity = Item.TotalQuantity;
            }

            return false;
        }

        private void OnPricingChanged(PricingChangedEventArgs args)
        {
            // Rebuilds from the shared item so this view shows what another instance just priced,
            // then re-snapshots so the next local edit compares against those values.
            PricingModel = new PricingWrapper(Item, _facility.Id);
            SetOldPricing(PricingModel);
        }

        private void CalculatePrice(PricingFields? pricingFieldChanged)
        {
            // _oldPricingModel maintains previous edited values. Check comparer should use previous values instead of original item's Markup
            bool isUnitChange = false;
            bool isLaborUnitchange = false;

            // only perform logic when pricing actually changed. Note that changing qty field does not change Markup but we still want to run logic.
            PropertyInfo pi = _oldPricingModel.GetType().GetProperty(pricingFieldChanged.ToString());
            if (pi != null)
            {
                object oldValue = pi.GetValue(_oldPricingModel, null);
                object newValue = _pricingModel.GetType().GetProperty(pricingFieldChanged.ToString()).GetValue(_pricingModel, null);
                // The old and new values are compared as boxed objects, so any difference in the
                // stored value counts as a change.
                isUnitChange = ! oldValue.Equals(newValue);

                // The intent is to avoid the going further via SetPrice() call in case the Displayed value and the underlying value that was changed are actually the same
                if (isUnitChange && ( pricingFieldChanged.IsMarginPercentField() && AreEqualPercentValues(oldValue, newValue) ))
                {
                    isUnitChange = false;
                }
            }
            else
            {// changing the quantity should still force a price/cost update if the values are the same
                // This check has to run before RecalculateLabor, which overwrites _oldQuantity and
                // would hide the change.
                if (_oldQuantity != Item.TotalQuantity)
                {
                    isUnitChange = true;
                    OnPropertyChanged(() => TotalSellingPriceLabel);
                }
            }

            isLaborUnitchange = RecalculateLabor();

            if (isUnitChange || isLaborUnitchange)
            {
                // After a labor recalculation the engine has already repriced the item, so the
                // field-specific pricing is skipped.
                if (!isLaborUnitchange)
                {
                    PropertyInfo prop = _pricingModel.GetType().GetProperty(pricingFieldChanged.ToString());
                    if (prop == null)
                    {
                        _controller.PricingEngine.SetPriceForQuantityChange(Item, OrderTransaction);
                    }
                    else
                    {
                        // The matching wrapper property must hold a boxed decimal for this cast to
                        // succeed.
                        decimal newValue = (decimal)prop.GetValue(PricingModel, null);
                        _controller.PricingEngine.SetPrice(pricingFieldChanged.Value, OrderTransaction, Item, newValue );
                        if(Item.ItemType == ItemAndPieceType.Individual && pricingFieldChanged == PricingFields.UnitPrice)
                        {
                            // Flags a manual unit price change on individual items so it is kept
                            // on the item's status; the flags are combined with OR and never
                            // cleared here.
                            Item.ManualCostChangeStatus |= ManualCostChangeStatus.IndividualItemUnitPriceChange;
                        }
                    }
                }

                // Compares the edited wrapper against the snapshot, so the flag is set only when
                // this edit actually changed the labor cost.
                if (Item is TransactionService && _pricingModel.Pricing.LaborCost != _oldPricingModel.Pricing.LaborCost)
                {
                    Item.ManualCostChangeStatus |= ManualCostChangeStatus.TransactionLaborCostChange;
                }
            }
            // These closing steps run even when nothing changed: rebuild the wrapper from the
            // item, publish, re-snapshot, check the margin threshold on the cloned transaction,
            // and validate.
            PricingModel = new PricingWrapper(Item, _facility.Id);

            _eventAggregator.GetEvent<PricingChangedEvent>().Publish(
                new PricingChangedEventArgs(this, Item.Id, _controller.ShellId));

            SetOldPricing(PricingModel);

            _priceService.CheckMarginPercentBelowThreshold(_controller.ClonedCurrentOrderTransaction, _controller.ShellId);

            Validate();
        }

        /// <summary>
        /// Performs a big decimal checonversion between old and new values to account for conversion precision
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool AreEqualPercentValues(object oldValue, object newValue)
        {
            decimal oldVal, newVal;
            // Both values are parsed from their string form. A null or unparsable value yields
            // false, so the edit still counts as a change. For example, 12.50000001 against 12.5
            // differs by 0.00000001, below 0.0000001, so they count as equal.
            if( oldValue != null && newValue != null
                && decimal.TryParse( oldValue.ToString(), out oldVal )
                && decimal.TryParse( newValue.ToString(), out newVal )
                && Math.Abs( oldVal - newVal ) < 0.0000001m )
            {
                return true;
            }

            return false;
        }

        #endregion

    }

}
