/*
 * Wraps one length consumption rule by pairing its key with a handle and a business entity, both
 * resolved lazily. A model built from a key alone looks up its handle by id in the parent scheme's
 * rule collection on first access. A model built from a handle, or from an entity and a handle,
 * starts resolved. Entity is built from the handle once and then reused, and Clear resets both
 * fields so the next access repeats the lookup.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.EntityTypes;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class LengthConsumptionRuleModel
  {
    private readonly MaterialRuleKey _key;
    /// <summary>
    /// When true, the next Handle read searches the parent's collection. The flag is cleared before
    /// the search, so a lookup that fails is not retried until Clear.
    /// </summary>
    private bool _refreshHandle;
    private readonly LengthConsumptionSchemeModel _parent;
    private LengthRoundingWastageRule _entity;
    private LengthConsumptionRuleHandle _handle;

    public MaterialRuleKey Key => _key;

    public Guid Id => _key.EntityID;

    /// <summary>
    /// Reading this can trigger the one-time handle lookup.
    /// </summary>
    public bool IsValid => Handle != null;

    internal LengthConsumptionSchemeModel Parent => _parent;

    public LengthRoundingWastageRule Entity
    {
      get
      {
        if (_entity == null)
        {
          // With no handle there is nothing to build from, so null is returned and nothing is
          // cached.
          if (!IsValid) return null;
          _entity = CreateLengthRoundingWastageRule(_parent.Id, Handle);
        }

        return _entity;
      }
    }

    public LengthConsumptionRuleHandle Handle
    {
      get
      {
        if (_refreshHandle)
        {
          _refreshHandle = false;
          // A parent with no handle has no collection to search, so null is returned.
          if (!_parent.IsValid) return null;
          _handle = _parent.Handle.LengthConsumptionRuleCollection.Find(Id);
        }
        return _handle;
      }
    }

    internal LengthConsumptionRuleModel(MaterialRuleKey key, LengthConsumptionSchemeModel parent)
    {
      _key = key;
      _parent = parent;
      _entity = null;
      _handle = null;
      _refreshHandle = true;
    }

    internal LengthConsumptionRuleModel(LengthRoundingWastageRule entity, LengthConsumptionRuleHandle handle, LengthConsumptionSchemeModel parent)
    {
      // The key comes from the parent's key and the handle's id.
      _key = new MaterialRuleKey(parent.Key, handle.Id);
      _parent = parent;
      _entity = entity;
      _handle = handle;
      _refreshHandle = false;
    }

    internal LengthConsumptionRuleModel(LengthConsumptionRuleHandle handle, LengthConsumptionSchemeModel parent)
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
    private static LengthRoundingWastageRule CreateLengthRoundingWastageRule(Guid schemeId, LengthConsumptionRuleHandle v5)
    {
      // Copies the handle's fields into a new rule with the given scheme id and Timestamp.Empty,
      // casting the stored short back to EntityTypeMember.
      if (v5 == null) return null;

      return new LengthRoundingWastageRule(v5.Id, schemeId,
        v5.EntityTypeSubGroupID, (EntityTypeMember)v5.EntityTypeMember,
        v5.ApplicationID, v5.MaterialCategoryID, v5.MaxLength, v5.WastageType,
        v5.WastageValue, v5.StockType, v5.StockValue, v5.CostType,
        v5.IsObsolete, Timestamp.Empty);
    }
  }
}
