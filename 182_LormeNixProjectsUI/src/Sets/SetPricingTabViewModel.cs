/*
 * Holds the pricing tab state for the set the controller has selected. It hands the audit manager
 * to the pricing details table and exposes an audit wrapper built from the set and the current
 * project's facility. Change tracking is delegated to the controller, and Cleanup tears down the
 * base, then the table, then the audit manager.
 */
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Shared;
using System;
using Prism.Events;

namespace LormeNix.Projects.UI.Sets;

public class SetPricingTabViewModel : PricingTabViewModel, ISecurityLogicModel, IHistoryRecordsContainerProvider, ICleanupable
{
    private readonly IEventAggregator _eventAggregator;
    private readonly IProjectsController _controller;
    private readonly AuditManager _auditManager;
    private readonly Set _set;
    private readonly PricingWrapper _auditPricing;
    private readonly StructureManagerBC _structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

    public SetPricingTabViewModel(IEventAggregator eventAggregator, IProjectsController controller,
        IStructureService structureService, AuditManager auditManager, PricingDetailsTableViewModel pricingDetailsTableViewModel,
        Guid shellId)
        : base(eventAggregator, controller, structureService, pricingDetailsTableViewModel)
    {
        // This check runs only after the base constructor has run, so the base has already
        // received its arguments; a null audit manager still stops construction here.
        if (ReferenceEquals(auditManager, null))
        {
            throw new ArgumentNullException(nameof(auditManager));
        }

        _eventAggregator = eventAggregator;
        _controller = controller;
        _auditManager = auditManager;
        PricingDetailsTableViewModel.AuditManager = _auditManager;

        // The cast throws InvalidCastException if the controller's cloned selected entity is not a
        // Set.
        _set = (Set)_controller.ClonedSelectedEntity;

        _auditPricing = new PricingWrapper(_set, _controller.CachedCurrentProject.FacilityId);
    }

    /// <summary>
    /// There is no local state: reads and writes go straight to the controller's
    /// CurrentLevelHasChanges.
    /// </summary>
    public override bool HasChanges
    {
        get => _controller.CurrentLevelHasChanges;
        set => _controller.CurrentLevelHasChanges = value;
    }

    public IHistoryRecordsContainer Container => _auditManager;

    public PricingWrapper AuditPricing => _auditPricing;

    public Set Set => _set;

    public override void Cleanup()
    {
        base.Cleanup();
        PricingDetailsTableViewModel.Cleanup();
        // The audit manager is disposed last, after the table that was given the same instance has
        // been cleaned up.
        _auditManager.Dispose();
    }

    /// <summary>
    /// Given a Set, this returns its Pricing, so the security model is the pricing object; any
    /// other object, including null, is returned unchanged.
    /// </summary>
    public object GetSecurityModel(object dataModel)
    {
        object securityModel = dataModel;
        var set = dataModel as Set;
        if (set != null)
        {
            securityModel = set.Pricing;
        }
        return securityModel;
    }
}
