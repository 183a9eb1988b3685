/*
 * Base view model for a pricing tab that holds a pricing details table set up from the
 * controller's cloned order transaction and selected entity. Changes to IsActive flow through
 * OnIsActiveChanged, which refreshes the table on activation before notifying subscribers.
 * Subclasses can extend Refresh and OnIsActiveChanged.
 */
using LormeNix.Foundation.UI.Events;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Services;
using Prism.Events;
using Prism;
using System;

namespace LormeNix.Projects.UI.Shared
{
    public abstract class PricingTabViewModel : RestrictableViewModel, IActiveAware, IRefreshable
    {
        private readonly OrderTransaction _orderTransaction;
        private readonly PricingDetailsTableViewModel _pricingDetailsTableViewModel;
        private bool _isActive;

        public event EventHandler IsActiveChanged;
        public OrderTransaction OrderTransaction => _orderTransaction;

        public PricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, PricingDetailsTableViewModel pricingDetailsTableViewModel)
            : base(controller, structureService, eventAggregator)
        {
            _pricingDetailsTableViewModel = pricingDetailsTableViewModel;
            _pricingDetailsTableViewModel.ShellId = controller.ShellId;
            // The selected entity becomes null here when it does not implement IPriceableEntity,
            // and the table starts in Undefined mode.
            _pricingDetailsTableViewModel.SetContext(controller.PricingEngine, controller.ClonedCurrentOrderTransaction, controller.ClonedSelectedEntity as IPriceableEntity, PricingDetailsTableMode.Undefined);

            _orderTransaction = controller.ClonedCurrentOrderTransaction;
        }

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Set returns true only when the value actually changes, so assigning the current
                // value again neither refreshes nor raises IsActiveChanged.
                if (Set(ref _isActive, value, "IsActive"))
                {
                    OnIsActiveChanged(new EventArgs());
                }
            }
        }

        public PricingDetailsTableViewModel PricingDetailsTableViewModel => _pricingDetailsTableViewModel;

        public virtual void Refresh()
        {
            _pricingDetailsTableViewModel.Refresh();
        }

        protected virtual void OnIsActiveChanged(EventArgs e)
        {
            if (IsActive)
            {
                // Refreshing before raising the event lets subscribers see current pricing data on
                // activation.
                Refresh();
            }
            // The event is raised on deactivation too, without a refresh.
            IsActiveChanged.RaiseEvent(this, e);
        }
    }
}
