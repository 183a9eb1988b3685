/*
 * Builds the ribbon's action context from whatever is currently selected in the projects UI.
 * GetSingleContext resolves the selection to an entity, maps the entity's runtime type name to an
 * ActionContextType and derives the context keys from it. When the selection is a grouping node
 * rather than an entity, the tree is climbed to the nearest structure or order transaction node,
 * and that node's model supplies the context. GetMultipleContexts wraps that single result.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Ribbons.Actions;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;

namespace LormeNix.Projects.UI;

public sealed class ProjectsActionContextProvider : IActionContextProvider
{
    private readonly ISelectionContainer _selectionContainer;

    /// <summary>
    /// Keyed by the short type name, so namespaces are ignored. Several item-like types and
    /// TransactionService all collapse to ActionContextType.Item.
    /// </summary>
    private static readonly IDictionary<string, ActionContextType> _typeMap;

    static ProjectsActionContextProvider()
    {
        _typeMap = new Dictionary<string, ActionContextType>
            {
                { "Project", ActionContextType.Project },
                { "TransactionMultiQuote", ActionContextType.TransactionMultiQuote },
                { "OrderTransaction", ActionContextType.OrderTransaction },
                { "InvoiceGroup", ActionContextType.InvoiceGroup },
                { "SupplierGroup", ActionContextType.SupplierGroup },
                { "Structure", ActionContextType.Structure },
                { "Set", ActionContextType.Set },
                { "Item", ActionContextType.Item },
                { "AggregateItem", ActionContextType.Item },
                { "ComponentItem", ActionContextType.Item },
                { "CompositeItem", ActionContextType.Item },
                { "IndividualItem", ActionContextType.Item },
                { "TransactionService", ActionContextType.Item },
                { "StructureProductionGroup", ActionContextType.StructureProductionGroup },
                { "StructureDeliveryGroup", ActionContextType.StructureDeliveryGroup },
                { "BandingPack", ActionContextType.BandingPack }
            };
    }

    public ProjectsActionContextProvider(ISelectionContainer selectionContainer)
    {
        _selectionContainer = selectionContainer;
    }

    public ActionContext GetSingleContext()
    {
        var baseEntity = GetBaseEntity();
        return baseEntity != null
            ? new ActionContext(GetContextType(baseEntity.GetType()), GetContextKeysFromBaseEntity(baseEntity))
            : ActionContext.Empty; // There's no hierarchy for this selection
    }

    public IEnumerable<ActionContext> GetMultipleContexts()
    {
        // Always yields exactly one element, which is ActionContext.Empty when nothing resolves.
        return new[] { GetSingleContext() };
    }

    private BaseEntity GetBaseEntity()
    {
        BaseEntity result = null;

        // The cloned selected entity takes priority over the cached selected object.
        if (_selectionContainer.ClonedSelectedEntity != null)
        {
            result = _selectionContainer.ClonedSelectedEntity;
        }
        else if (_selectionContainer.CachedSelectedObject is GroupingViewModel groupingViewModel)
        {
            // Continue up the parent chain to get the specific context...
            result =
                (BaseEntity)GetContextualTreeViewModelFromGroupingViewModel(groupingViewModel).GetModel();
        }

        return result;
    }

    /// <summary>
    /// A TransactionMultiQuote is keyed by its MultiQuoteId with Guid.Empty in place of an Id.
    /// Every other entity uses its DatabaseId, or that value's default when it has none, together
    /// with its Id.
    /// </summary>
    private ContextKeys GetContextKeysFromBaseEntity(BaseEntity entity)
    {
        var keys = ContextKeys.Empty;

        if (entity is TransactionMultiQuote multiQuote)
        {
            keys = new ContextKeys(multiQuote.MultiQuoteId, Guid.Empty);
        }
        else
        {
            keys = new ContextKeys(entity.DatabaseId.GetValueOrDefault(), entity.Id);
        }

        return keys;
    }

    private TreeViewModel GetContextualTreeViewModelFromGroupingViewModel(GroupingViewModel groupingViewModel)
    {
        TreeViewModel viewModel = groupingViewModel;

        // The climb stops only at a StructureViewModel or an OrderTransactionViewModel. The
        // grouping node itself counts if it is one of these.
        while (viewModel is not StructureViewModel and not OrderTransactionViewModel)
        {
            viewModel = viewModel.Parent;
        }

        return viewModel;
    }

    private ActionContextType GetContextType(Type type)
    {
        // The lookup uses the exact runtime type name, so a subclass is not matched through its
        // base type. For example, a type named "CompositeItem" gives Item, while any name not in
        // the map gives None.
        return !_typeMap.TryGetValue(type.Name, out var value) ? ActionContextType.None : value;
    }
}
