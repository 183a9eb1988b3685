/*
 * Wraps the sets overview for an aggregate set, adding the individual items gathered for that
 * set's structure and a flag taken from the set type. The constructor runs after the base view
 * model, casts its Set, looks up the structure and item managers, and queries the items once.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using static LormeNix.Projects.UI.Resources.Localization.ProjectStructuralResources;
using LormeNix.Projects.UI.Resources.Localization;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.Resources.Localization;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using Prism.Events;

namespace LormeNix.Projects.UI.Sets;

public class AggregateSetsOverviewViewModel : SetsOverviewViewModel
{
    private readonly AggregateSet _aggregateSet;
    private readonly IEnumerable<IndividualItem> _originalItems;

    public AggregateSetsOverviewViewModel(IEventAggregator eventAggregator, IProjectsController controller,
        IStructureService structureService, AuditManager auditManager)
        : base(eventAggregator, controller, structureService, auditManager)
    {
        // The base constructor has already run, so Set is available here; the cast throws
        // InvalidCastException if Set is not an AggregateSet.
        _aggregateSet = (AggregateSet) Set;

        var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

        // OfType is deferred, so items of other kinds are filtered out of the collection fetched
        // here each time OriginalItems is enumerated.
        _originalItems = itemManagerBC
            .GetAllAggregatedItemsByStructure(structureManagerBC.GetStructure(_aggregateSet), _aggregateSet)
            .OfType<IndividualItem>();
    }

    public IEnumerable<IndividualItem> OriginalItems => _originalItems;

    /// <summary>
    /// True only when the set type's list item type, cast to int, equals 226.
    /// </summary>
    public bool IsAccumulatedSet => (int) _aggregateSet.SetType.ApplicationSelectionListItemType == 226;
}
