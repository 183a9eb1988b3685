/*
 * Backs a package pricing tab and works on the cloned package taken from the controller. It shares
 * one audit manager with the pricing details table, exposes that manager as the history container,
 * and wraps the package pricing for audit display. Change tracking is not stored here; it is read
 * and written through the controller's CurrentLevelHasChanges flag. Cleanup disposes the audit
 * manager after the table is cleaned up, so this view model owns the manager's lifetime.
 */
using System;
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Resources;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;

namespace LormeNix.Projects.UI.Packages
{
    public class PackagesPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider, ICleanupable
    {
        private readonly IProjectsController _controller;
        private readonly AuditManager _auditManager;
        private readonly Package _package;
        private readonly PricingWrapper _auditPricing;

        public PackagesPricingTabViewModel(IEventAggregator eventAggregator,
                                           IProjectsController controller,
                                           IStructureService structureService,
                                           AuditManager auditManager,
                                           PricingDetailsTableViewModel pricingDetailsTableViewModel,
                                           Guid shellId)
            : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
        {
            // Rejected up front because the manager is handed straight to the details table and is
            // disposed in Cleanup.
            if (auditManager == null) { throw new ArgumentNullException("auditManager"); }
            _controller = controller;
            _auditManager = auditManager;
            this.PricingDetailsTableViewModel.AuditManager = _auditManager;
            _package = (Package)_controller.ClonedSelectedEntity;
            _auditPricing = new PricingWrapper(_package, _controller.CachedCurrentProject.FacilityId, false);
        }

        /// <summary>
        /// Every view that shares the controller sees and clears this same flag, so setting it here
        /// affects the whole level.
        /// </summary>
        public override bool HasChanges
        {
            get { return _controller.CurrentLevelHasChanges; }
            set { _controller.CurrentLevelHasChanges = value; }
        }

        public IHistoryRecordsContainer Container => _auditManager;

        public PricingWrapper AuditPricing => _auditPricing;

        public Package Package => _package;

        public override void Cleanup()
        {
            base.Cleanup();
            this.PricingDetailsTableViewModel.Cleanup();
            _auditManager.Dispose();
        }

        #region ISecurityLogicModel Members

        /// <summary>
        /// For a Package, security rules are evaluated against its Pricing object; any other value,
        /// including null, is returned unchanged.
        /// </summary>
        public object GetSecurityModel(object dataModel)
        {
            var model = dataModel;

            if (dataModel is Package)
                model = ((Package)dataModel).Pricing;

            return model;
        }
        #endregion
    }
}
