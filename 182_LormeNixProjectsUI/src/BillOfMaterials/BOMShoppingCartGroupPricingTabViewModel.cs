/*
 * Holds the pricing tab state for a BOM shopping cart group and connects it to an audit manager
 * that serves as the tab's history container. The constructor takes the group from the
 * controller's ClonedSelectedEntity. It wraps the group in a PricingWrapper keyed by the cached
 * project's FacilityId and gives the same audit manager to the pricing details table. HasChanges
 * passes through to the controller's CurrentLevelHasChanges, and Cleanup tears down the base, the
 * table and the audit manager in that order.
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

    public class BOMShoppingCartGroupPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider
    {
        private readonly IProjectsController _controller;
        private readonly AuditManager _auditManager;
        private readonly BOMShoppingCartGroup _bomShoppingCartGroup;
        private readonly PricingWrapper _auditPricing;
        public BOMShoppingCartGroupPricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller, IStructureService structureService, AuditManager auditManager, PricingDetailsTableViewModel pricingDetailsTableViewModel, Guid shellId)
            : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
        {
            // The constructor fails early on a null audit manager, since the details table,
            // Container and Cleanup all depend on it.
            this._auditManager = auditManager ?? throw new ArgumentNullException(nameof(auditManager));
            this._controller = controller;
            this.PricingDetailsTableViewModel.AuditManager = this._auditManager;

            // The selected entity must be a BOMShoppingCartGroup, or the cast throws
            // InvalidCastException during construction.
            this._bomShoppingCartGroup = (BOMShoppingCartGroup)this._controller.ClonedSelectedEntity;
            this._auditPricing = new PricingWrapper(this._bomShoppingCartGroup, this._controller.CachedCurrentProject.FacilityId, false);
        }

        public override bool HasChanges
        {
            get
            {
                // Reads and writes go to the controller, so this tab keeps no change flag of its
                // own.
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

        public BOMShoppingCartGroup BOMShoppingCartGroup
        {
            get { return this._bomShoppingCartGroup; }
        }

        public override void Cleanup()
        {
            base.Cleanup();

            this.PricingDetailsTableViewModel.Cleanup();
            // The audit manager is disposed last, after the table that was handed it has been
            // cleaned up.
            this._auditManager.Dispose();
        }

        public object GetSecurityModel(object dataModel)
        {
            object model = dataModel;
            // Anything other than a BOMShoppingCartGroup, null included, is passed through as the
            // security model.
            var bomShoppingCartGroup = dataModel as BOMShoppingCartGroup;
            if (bomShoppingCartGroup != null)
            {
                // Security is checked against the group's Pricing, reached through the Set type,
                // rather than the group itself.
                model = ((Set)bomShoppingCartGroup).Pricing;
            }

            return model;
        }
    }
}
