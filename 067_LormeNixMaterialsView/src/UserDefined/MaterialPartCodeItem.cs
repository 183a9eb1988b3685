/*
 * Wraps one editable part-code row for a material. The row is backed either by a stock-length item
 * of the material's part-code handle or, with no item, by the part-code value object taken from
 * the parent selector item. The constructor fixes whether the row is read-only or deletable from
 * the stored text, the altered flags and the part-code privilege of the ancestor reached through
 * _parent.Parent.Parent. Edits to Text mark that ancestor as changed. Apply writes edits back:
 * item rows copy them into the item and make sure cost entries exist in the current cost-effective
 * date, while other rows hand the value to the parent. RefreshAfterCommit recomputes the flags
 * afterwards.
 */
using System;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.UserDefined
{
  public sealed class MaterialPartCodeItem : HandleBase
  {
    /// <summary>
    /// Rows backed by an item report the item's id; the material-level row falls back to the
    /// handle's id.
    /// </summary>
    public Guid Id => _item?.Id ?? _handle.Id;

    public StockLength StockLength => _stockLength;

    public string Text
    {
      get { return _partCodeValue.Text; }
      set
      {
        if (value == _partCodeValue.Text)
          return;

        _partCodeValue.Text = value;
        OnPropertyChanged("Text");

        // The ancestor reached through _parent.Parent.Parent also supplies HasPartCodePrivilege
        // and the cost category, so every real text edit flags unsaved changes there; an unchanged
        // value returns before this point.
        _parent.Parent.Parent.HasChanges = true;
      }
    }

    public PartCodeValueHandle PartCodeValue => _partCodeValue;

    private readonly MaterialSelectorItem _parent;
    private readonly PartCodeMaterialHandle _handle;
    private readonly PartCodeItemHandle _item;

    private readonly StockLength _stockLength;
    private readonly PartCodeValueHandle _partCodeValue;

    private bool _isReadOnly;

    public bool IsReadOnly
    {
      get { return _isReadOnly; }
      private set
      {
        if (value == _isReadOnly)
          return;

        _isReadOnly = value;
        OnPropertyChanged("IsReadOnly");
      }
    }

    private bool _canDelete;

    public bool CanDelete
    {
      get { return _canDelete; }
      private set
      {
        if (value == _canDelete)
          return;

        _canDelete = value;
        OnPropertyChanged("CanDelete");
      }
    }

    public MaterialPartCodeItem(MaterialSelectorItem parent, PartCodeMaterialHandle handle, PartCodeItemHandle item = null, bool existingLength = false)
    {
      _parent = parent;
      _handle = handle;
      _item = item;

      if (item != null)
      {
        _stockLength = item.StockLength;
        _partCodeValue = item.PartCodeValue;

        // An item row starts read-only only when it already holds text and the item is unaltered:
        // a saved code with Altered false is locked, while an empty or altered one stays editable.
        // Rows for lengths that already existed are never deletable.
        _isReadOnly = _partCodeValue.Text.Length > 0 && item.Altered == false;
        _canDelete = existingLength == false;
      }
      else
      {
        _stockLength = new StockLength(0, StockLengthUsageTypes.None);
        // With no item, the row edits the value object returned by the parent instead of a copy,
        // and its stock length is a zero-length placeholder with usage None.
        _partCodeValue = _parent.PartCodeValue;

        _isReadOnly = _partCodeValue.Text.Length > 0 && handle.Altered == false;
        _canDelete = false;
      }

      // Lacking the part-code privilege overrides both branches, so such a user always gets a
      // read-only row.
      if (!_isReadOnly && _parent.Parent.Parent.HasPartCodePrivilege == false)
        _isReadOnly = true;
    }

    public void Delete()
    {
      // Removal needs an item; the material-level row has none to remove.
      if (_canDelete && _item != null)
        _handle.PartCodeItemCollection.Remove(_item);
    }

    public void Apply()
    {
      if (Altered == false) // Nothing to apply, it can be a row added by ItemsControl when blue plus was clicked in datagrid to add a part code row.
        return;

      if (_item != null)
      {
        // Copied field by field into the item's own value; the item's stock length is left
        // unchanged.
        _item.PartCodeValue.Text = _partCodeValue.Text;
        _item.PartCodeValue.InventoryUnitId = _partCodeValue.InventoryUnitId;
        _item.PartCodeValue.IsSpecialOrder = _partCodeValue.IsSpecialOrder;

        // Add stock-length cost even when there is no part code value but inventory unit was entered.
        if (_item.PartCodeValue.HasValue)
        {
          MaterialCategoryHandle materialCategory = _parent.Parent.Handle;
          CostingUnitBaseType unitBaseType = MaterialCategoryHandle.GetDefaultUnitBaseType(materialCategory.IsStockLength);
          EffectiveDateHandle costEffective = _parent.Parent.Parent.CostCategory.GetCurrentCostEffectiveDate();
          // Cost entries are keyed by category id and this material's handle id within the current
          // cost-effective date. A missing product cost is created with the Normal method and the
          // category's default unit base; lengthCost then stays null, so every entry below gets
          // added.
          ProductCostHandle productCost = costEffective.ProductCostCollection.Find(materialCategory.Id, _parent.Handle.Id);
          LengthCostHandle lengthCost = null;

          if (productCost == null)
          {
            productCost = new ProductCostHandle(materialCategory.Id, _parent.Handle.Id, CostingMethod.Normal, unitBaseType);
            costEffective.ProductCostCollection[materialCategory.Id].Add(productCost);
          }
          else
          {
            lengthCost = productCost.FindStockLengthCost(_item.StockLength.Length, _item.StockLength.Usage);
          }

          // With no entry for this length and usage, zero-cost random-length and over-length
          // entries are added if absent, then an entry for the item's length and usage. Each flag
          // entry is therefore added at most once per product cost.
          if (lengthCost == null)
          {
            if (productCost.LengthCostCollection.FindRandomLengthCost() == null)
            {
              lengthCost = new LengthCostHandle(LengthCostHandle.RandomLengthFlag, StockLengthUsageTypes.PrecutRegularTurboweb, unitBaseType, 0f, 0f, false, false);
              productCost.LengthCostCollection.Add(lengthCost);
            }

            if (productCost.LengthCostCollection.FindOverLengthCost() == null)
            {
              lengthCost = new LengthCostHandle(LengthCostHandle.OverLengthFlag, StockLengthUsageTypes.PrecutRegularTurboweb, unitBaseType, 0f, 0f, false, false);
              productCost.LengthCostCollection.Add(lengthCost);
            }

            lengthCost = new LengthCostHandle(_item.StockLength.Length, _item.StockLength.Usage, unitBaseType);
            productCost.LengthCostCollection.Add(lengthCost);
          }
        }
      }
      else
      {
        // Rows without an item delegate the whole apply to the parent selector item.
        _parent.ApplyPartCode(_partCodeValue);
      }
    }

    public void RefreshAfterCommit()
    {
      // Unlike the constructor, item rows here use the handle's Altered flag as well.
      IsReadOnly = (_partCodeValue.Text.Length > 0 && !_handle.Altered) || _parent.Parent.Parent.HasPartCodePrivilege == false;

      // Only rows that could be deleted are rechecked. Once text is present, CanDelete becomes
      // false, and because the field then stays false, later commits no longer recheck it.
      if (_canDelete)
        CanDelete = _partCodeValue.Text.Length == 0;
    }
  }
}
