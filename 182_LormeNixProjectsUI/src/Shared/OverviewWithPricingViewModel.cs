/*
 * Abstract base for overview view models that show pricing for the current order transaction. The
 * constructor takes a clone of the controller's current order transaction and the application's
 * default country, and fixes whether the trading country differs from it. The change flag is kept
 * in step with the controller: the getter reads the controller, the setter writes both sides, and
 * the controller's data-changed event copies its flag into the base. Refresh reloads tracking
 * points and then asks the project tree to refresh. Cleanup detaches the event handler. Derived
 * classes call SetOldPricing to keep a snapshot of pricing before edits.
 */
using System;
using System.Linq;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Prism.Events;

namespace LormeNix.Projects.UI.Shared
{
    public abstract class OverviewWithPricingViewModel : RestrictableViewModel, IRefreshable, ICleanupable
    {
        private Pricing _oldPricing;

        private readonly OrderTransaction _orderTransaction;
        private readonly Common.BusinessEntities.ContactInformation.Country _defaultCountry;
        private readonly bool _isTradingCurrencyDifferent;

        protected readonly IProjectsController _controller;
        protected readonly IEventAggregator _eventAggregator;

        public OverviewWithPricingViewModel(IEventAggregator eventAggregator,
                                            IProjectsController controller,
                                            IStructureService structureService) : base(controller, structureService, eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _controller = controller;
            _orderTransaction = _controller.ClonedCurrentOrderTransaction;
            _defaultCountry = Fusion.Model.ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            // Requires a country flagged IsDefault and a non-null cloned order transaction, since
            // both are dereferenced here; the result is computed once and never updated.
            _isTradingCurrencyDifferent = OrderTransaction.TradingCountryId != DefaultCountry.Id;

            // This subscription ties the view model to the controller's lifetime until Cleanup
            // removes it.
            _controller.CurrentLevelDataHasChanged += ControllerCurrentLevelDataHasChanged;
        }

        public override bool HasChanges
        {
            // The controller's flag is the source of truth; the base value is not read.
            get => _controller.CurrentLevelHasChanges;
            set
            {
                // Writing both keeps the base flag and the controller flag equal.
                base.HasChanges = value;
                _controller.CurrentLevelHasChanges = value;
            }
        }

        public Guid ShellId => _controller.ShellId;

        public Pricing OldPricing => _oldPricing;

        public OrderTransaction OrderTransaction => _orderTransaction;

        public Common.BusinessEntities.ContactInformation.Country DefaultCountry => _defaultCountry;

        public bool IsTradingCurrencyDifferent => _isTradingCurrencyDifferent;

        public virtual void Refresh()
        {
            // Only entities implementing ITrackableEntity get their tracking points reloaded.
            if (_controller.ClonedSelectedEntity is ITrackableEntity trackableEntity)
            {
                ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>()
                               .RefreshTrackingPoints(trackableEntity);
            }

            // The refresh event is built from the cached order transaction, not the clone held by
            // this view model, and reselect is false.
            var args = new ProjectTreeEntityInfoChangedEventArgs(
                    ProjectTreeEntityInfoChangedEventArgs.ChangeType.RefreshTree, typeof(OrderTransaction),
                    typeof(Project), _controller.CachedCurrentOrderTransaction,
                    _controller.CachedCurrentOrderTransaction.ProjectId, _controller.ShellId,
                    databaseId: _controller.CachedCurrentOrderTransaction.ProjectDbId, reselect: false);
            _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(args);
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Must run before disposal, or the controller's event keeps this instance reachable.
            _controller.CurrentLevelDataHasChanged -= ControllerCurrentLevelDataHasChanged;
        }

        private void ControllerCurrentLevelDataHasChanged(object sender, EventArgs e)
        {
            // Sets base.HasChanges directly so the overridden setter does not write the same value
            // back to the controller.
            base.HasChanges = _controller.CurrentLevelHasChanges;
        }

        protected void SetOldPricing(IPriceableEntity pricingEntity)
        {
            // Cloning keeps the snapshot independent of later edits to the entity's pricing; the
            // as cast yields null if the clone is not a Pricing.
            _oldPricing = pricingEntity.Pricing.Clone() as Pricing;
        }

        protected void SignalEntityAsUpdated(Type type)
        {
            _controller.SignalEntityAsUpdated(type);
        }
    }
}
