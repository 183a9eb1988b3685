/*
 * Tree nodes for tract quoting. BaseTractModel holds an entity, its child nodes and an activation
 * flag, and labels each non-Item entity with a localized type name looked up from the entity's
 * type name. ItemQuoteModel wraps an Item, records its contract price at construction and, when
 * the adjust percentage changes, writes a new contract price through the pricing engine based on
 * that original price. Name edits go straight to the wrapped item.
 */
using LormeNix.Foundation.ResourceManagement;
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Collections.ObjectModel;
using LormeNix.Projects.UI.Properties;
using LormeNix.Projects.UI.ViewModels;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Dialogs;

public abstract class BaseTractModel : ObservableObject
{
    /// <summary>
    /// The collection instance is never replaced; callers fill it with child nodes.
    /// </summary>
    private readonly ObservableCollection<BaseTractModel> _childModels = new();
    private bool _isActivated = true;
    private BaseEntity _entity;
    private readonly string _typeName;

    public abstract string Name { get; set; }

    public BaseTractModel(BaseEntity entity)
    {
        _entity = entity;
        // Items get no resource type name; ItemQuoteModel shows the item description instead.
        if (entity is not Item)
        {
            // The key is built from the runtime type, so an entity of type "Structure" looks up
            // "BaseTractModel_Structure".
            _typeName = GlobalResources.GetString($"BaseTractModel_{entity.GetType().Name}");
        }
    }

    public ObservableCollection<BaseTractModel> ChildModels =>
        _childModels;

    public BaseEntity Entity => 
        _entity;
    
    public virtual string TypeName => 
        _typeName;

    public bool IsActivated
    {
        get => _isActivated;
        set => Set(ref _isActivated, value);
    }
}

public class ItemQuoteModel : BaseTractModel
{
    readonly Item _item;
    private readonly decimal _originalSellPrice;
    private decimal _adjustPercentage;
    private decimal _previousAdjustPercentage;
    private readonly IPricingEngine _pricingEngine;
    private readonly OrderTransaction _orderTransaction;

    public ItemQuoteModel(Item item, IPricingEngine pricingEngine, OrderTransaction orderTransaction)
        : base(item)
    {
        _item = item;
        _pricingEngine = pricingEngine;
        _orderTransaction = orderTransaction;
        // A fixed base, so repeated adjustments do not compound on each other.
        _originalSellPrice = _item.Pricing.GetContractPrice(_item);
        _previousAdjustPercentage = default;
    }

    public override string Name 
    {
        get => _item.Name;
        set
        {
            _item.Name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public override string TypeName => _item.Description;

    public decimal OriginalSellPrice => 
        _originalSellPrice;

    public decimal AdjustPercentage
    {
        get => _adjustPercentage;
        set
        {
            // Recorded before Set, so even assigning the same value makes the previous value equal
            // to the current one.
            _previousAdjustPercentage = _adjustPercentage;
            if (Set(ref _adjustPercentage, value))
            {
                // The percentage is a fraction: 0.1 on 99.99 gives 109.989, which Math.Ceiling
                // rounds up to 110, and -0.2 on 100 gives 80.
                var adjustMultiplier = _adjustPercentage + 1;
                _pricingEngine.SetPrice(PricingFields.ContractPrice, _orderTransaction, _item, Math.Ceiling(_originalSellPrice * adjustMultiplier));
            }
        }
    }

    public decimal PreviousAdjustPercentage => 
        _previousAdjustPercentage;
}
