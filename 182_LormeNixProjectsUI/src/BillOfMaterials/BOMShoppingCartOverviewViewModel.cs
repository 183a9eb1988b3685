/*
 * Drives the overview of a BOM shopping cart, letting users with pricing update rights set a price
 * field through the controller's pricing engine. The constructor takes the cart from the
 * controller's ClonedSelectedEntity and decides from the current user's GeneralCostingPricing
 * privilege on the project's facility whether pricing fields are shown. It also subscribes to
 * PricingChangedEvent for this shell and calls SetOldPricing on the cart. OldPricing is reset from
 * the cart after each command and each matching event.
 */
namespace LormeNix.Projects.UI.BillOfMaterials
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
    using LormeNix.Projects.UI.Events;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Shared;
    using Prism.Commands;
    using Prism.Events;

    public class BOMShoppingCartOverviewViewModel : OverviewWithPricingViewModel
    {
        private readonly BOMShoppingCart _bomShoppingCart;
        private readonly DelegateCommand<object> _pricingChangedCommand;
        private readonly SubscriptionToken _pricingChangedToken;
        /// <summary>
        /// Hidden unless the constructor finds the Update privilege, and not re-evaluated
        /// afterwards.
        /// </summary>
        private Visibility _pricingFieldsVisibility = Visibility.Collapsed;

        public BOMShoppingCartOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService)
            : base(eventAggregator, controller, structureService)
        {
            this._bomShoppingCart = (BOMShoppingCart)this._controller.ClonedSelectedEntity;

            this._pricingChangedCommand = new DelegateCommand<object>(this.OnPricingChangedCommand);
            // Only events whose ShellId matches the controller's ShellId reach OnRecalculation,
            // which runs on the UI thread. The subscription is weak, yet Cleanup removes it
            // explicitly with this token.
            this._pricingChangedToken = this._eventAggregator.GetEvent<PricingChangedEvent>().Subscribe(this.OnRecalculation, ThreadOption.UIThread, false, args => args.ShellId == this._controller.ShellId);

            Facility facility = this._controller.CachedCurrentProject.Facility;
            Infrastructure.Entity.Privilege result = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.GeneralCostingPricing, facility);

            // The masked result equals Update only when that bit is set: Read and Update together
            // make the fields Visible, while Read alone keeps them Collapsed.
            if ((result & Infrastructure.Entity.Privilege.Update) == Infrastructure.Entity.Privilege.Update)
            {
                this._pricingFieldsVisibility = Visibility.Visible;
            }

            // The cart is passed to SetOldPricing before any command can run, so OldPricing is set
            // when the handler first reads it.
            this.SetOldPricing(this.BOMShoppingCart);
        }

        public ICommand PricingChangedCommand
        {
            get { return this._pricingChangedCommand; }
        }

        public Visibility PricingFieldsVisibility
        {
            get { return this._pricingFieldsVisibility; }
        }

        public BOMShoppingCart BOMShoppingCart
        {
            get { return this._bomShoppingCart; }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            this._eventAggregator.GetEvent<PricingChangedEvent>().Unsubscribe(this._pricingChangedToken);
        }

        private void OnPricingChangedCommand(object parameter)
        {
            // A null command parameter is ignored.
            if (parameter != null)
            {
                var property = (LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields)parameter;
                // The enum value's name is looked up as a property of OldPricing's runtime type.
                // That property must exist and hold a decimal, or the lookup or the unboxing cast
                // fails.
                decimal value = (decimal)this.OldPricing.GetType().GetProperty(property.ToString()).GetValue(this.OldPricing);

                // The engine sets that field on the cart to the value read, within the current
                // OrderTransaction.
                this._controller.PricingEngine.SetPrice(property, this.OrderTransaction, this.BOMShoppingCart, value);

                this.SetOldPricing(this.BOMShoppingCart);
            }
        }

        private void OnRecalculation(PricingChangedEventArgs args)
        {
            // A recalculation in this shell resets OldPricing from the cart, keeping it in step
            // with changes made elsewhere.
            this.SetOldPricing(this.BOMShoppingCart);
        }
    }
}
