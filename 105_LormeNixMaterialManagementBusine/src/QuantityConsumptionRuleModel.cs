/*
 * Wraps one quantity consumption rule, pairing its key with a handle and a business entity that
 * are resolved lazily. A key-only model finds its handle by id in the parent scheme's rule
 * collection on first access. A model built from a handle starts resolved. Entity is built from
 * the handle once and cached, and Clear resets both so the next access repeats the lookup.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.Materials.Model;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class QuantityConsumptionRuleModel
  {
    private readonly MaterialRuleKey _key;
    /// <summary>
    /// Cleared before the lookup runs, so a failed lookup stays null until Clear sets the flag
    /// again.
    /// </summary>
    private bool _refreshHandle;
    private readonly QuantityConsumptionSchemeModel _parent;
    private QuantityRoundingWastageRule _entity;
    private QuantityConsumptionRuleHandle _handle;

    public MaterialRuleKey Key => _key;

    public Guid Id => _key.EntityID;

    /// <summary>
    /// Can trigger the handle lookup as a side effect.
    /// </summary>
    public bool IsValid => Handle != null;

    internal QuantityConsumptionSchemeModel Parent => _parent;

    public QuantityRoundingWastageRule Entity
    {
      get
      {
        if (_entity == null)
        {
          if (!IsValid) return null;
          _entity = CreateQuantityRoundingWastageRule(_parent.Id, Handle);
        }

        return _entity;
      }
    }

    /// <summary>
    /// Private here, so callers reach the handle only through IsValid and Entity.
    /// </summary>
    private QuantityConsumptionRuleHandle Handle
    {
      get
      {
        if (_refreshHandle)
        {
          _refreshHandle = false;
          // A parent with no handle has no collection to search, so null is returned.
          if (!_parent.IsValid) return null;
          _handle = _parent.Handle.QuantityConsumptionRuleCollection.Find(Id);
        }
        return _handle;
      }
    }

    internal QuantityConsumptionRuleModel(MaterialRuleKey key, QuantityConsumptionSchemeModel parent)
    {
      _key = key;
      _parent = parent;
      _entity = null;
      _handle = null;
      _refreshHandle = true;
    }

    internal QuantityConsumptionRuleModel(QuantityRoundingWastageRule entity, QuantityConsumptionRuleHandle handle,
      QuantityConsumptionSchemeModel parent)
    {
      // The key is built from the parent's key and the handle's id.
      _key = new MaterialRuleKey(parent.Key, handle.Id);
      _parent = parent;
      _entity = entity;
      _handle = handle;
      _refreshHandle = false;
    }

    internal QuantityConsumptionRuleModel(QuantityConsumptionRuleHandle handle, QuantityConsumptionSchemeModel parent)
    {
      _key = new MaterialRuleKey(parent.Key, handle.Id);
      _parent = parent;
      _entity = null;
      _handle = handle;
      _refreshHandle = false;
    }

    internal void Clear()
    {
      _entity = null;
      _handle = null;
      _refreshHandle = true;
    }

    // helpers
    public static QuantityRoundingWastageRule CreateQuantityRoundingWastageRule(Guid schemeId, QuantityConsumptionRuleHandle v5)
    {
      // Maps the handle's fields and the given scheme id into a new rule stamped with
      // Timestamp.Empty.
      if (v5 == null) return null;

      return new QuantityRoundingWastageRule(v5.Id, schemeId, v5.ApplicationID, v5.MaterialCategoryID,
        v5.MaterialID, v5.WastageType, v5.WastageValue, v5.IsObsolete, Timestamp.Empty);
    }
  }
}
