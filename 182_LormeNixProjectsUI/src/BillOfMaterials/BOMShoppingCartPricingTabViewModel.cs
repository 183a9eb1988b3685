/*
 * Provides the pricing tab state for a BOM shopping cart and ties that tab to an audit manager
 * that holds its history. The constructor casts the controller's ClonedSelectedEntity to a cart
 * and builds a PricingWrapper for the cached project's FacilityId. It also shares the audit
 * manager with the pricing details table. The change flag is kept on the controller, and Cleanup
 * disposes the audit manager after cleaning up the table.
 */
namespace LormeNix.Projects.UI.BillOfMaterials
{
    using System;
    using LormeNix.Common.SecurityLogic;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.UI.Interfaces;
    using LormeNix.Projects.UI.Services;
    using LormeNix.Projects.UI.Shared;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using Prism.Events;

    public class BOMShoppingCartPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider
    {
        private readonly IProjectsController _controller;
        private readonly AuditManager _auditManager;
        private readonly BOMShoppingCart _bomShoppingCart;
        private readonly PricingWrapper _auditPricing;
        public BOMShoppingCartPricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, AuditManager auditManager, PricingDetailsTableViewModel pricingDetailsTableViewModel, Guid shellId)
            : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
        {
            // A null audit manager is rejected at once, because later members would dereference
            // it.
            this._auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            this._controller = controller;
            this.PricingDetailsTableViewModel.AuditManager = this._auditManager;

            // The cast throws InvalidCastException if the selected entity is not a
            // BOMShoppingCart.
            this._bomShoppingCart = (BOMShoppingCart)this._controller.ClonedSelectedEntity;
            this._auditPricing = new PricingWrapper(this._bomShoppingCart, this._controller.CachedCurrentProject.FacilityId, false);
        }

        public override bool HasChanges
        {
            get
            {
                // The flag is delegated to the controller, so views sharing the controller share
                // this state.
                return this._controller.CurrentLevelHasChanges;
            }
            set
            {
                this._controller.CurrentLevelHasChanges = value;
            }
        }

        public IHistoryRecordsContainer Container
        {
            get
            {
                return this._auditManager;
            }
        }

        public PricingWrapper AuditPricing
        {
            get { return this._auditPricing; }
        }

        public BOMShoppingCart BOMShoppingCart
        {
            get { return this._bomShoppingCart; }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            this.PricingDetailsTableViewModel.Cleanup();
            // Container returns this same audit manager, which is disposed once Cleanup has run.
            this._auditManager.Dispose();
        }

        public object GetSecurityModel(object dataModel)
        {
            object model = dataModel;
            // For input that is not a BOMShoppingCart, null included, the same object is returned.
            var bomShoppingCart = dataModel as BOMShoppingCart;
            if (bomShoppingCart != null)
            {
                // For a cart, the security model becomes its Pricing, read through the Set type.
                model = ((Set)bomShoppingCart).Pricing;
            }

            return model;
        }
    }
}
