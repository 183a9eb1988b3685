/*
 * Wraps one substitution rule held in the data model's own substitution rule collection rather
 * than under a parent scheme. The handle is either supplied at construction or found by id on
 * first access. Entity is built from the handle's SubstitutionRule data (id, name, description)
 * once and cached. Clear forces both to be rebuilt on the next read.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using SubstitutionRule = LormeNix.MaterialManagement.BusinessEntities.SubstitutionRule;

namespace LormeNix.MaterialManagement.BusinessModel
{
  public class SubstitutionRuleModel
  {
    private readonly Guid _key;
    /// <summary>
    /// Cleared before the search, so a missing handle is looked up once and stays null until Clear.
    /// </summary>
    private bool _refreshHandle;
    private readonly DataModel _parent;
    private SubstitutionRule _entity;
    private SubstitutionRuleHandle _handle;

    public Guid Key => _key;
    public Guid Id => _key;

    public bool IsValid => Handle != null;

    internal DataModel Parent => _parent;

    public SubstitutionRule Entity
    {
      get
      {
        if (_entity == null)
        {
          if (!IsValid) return null;
          // Reading Handle again here returns the already resolved handle without another search.
          var h = Handle.SubstitutionRule;
          _entity = new SubstitutionRule(h.Id, h.Name, h.Description, Timestamp.Empty);
        }

        return _entity;
      }
    }

    internal SubstitutionRuleHandle Handle
    {
      get
      {
        if (_refreshHandle)
        {
          _refreshHandle = false;
          // Searches the data handle's collection directly, with no parent validity check as the
          // scheme-based rule models make.
          _handle = _parent.DataHandle.SubstitutionRuleCollection.Find(Id);
        }
        return _handle;
      }
    }

    internal SubstitutionRuleModel(Guid key, DataModel parent)
    {
      _key = key;
      _parent = parent;
      _entity = null;
      _handle = null;
      _refreshHandle = true;
    }

    internal SubstitutionRuleModel(
      SubstitutionRule entity, SubstitutionRuleHandle handle, DataModel parent)
    {
      // The key is taken from the handle, so the entity's own id is not used.
      _key = handle.Id;
      _parent = parent;
      _entity = entity;
      _handle = handle;
      _refreshHandle = false;
    }

    internal SubstitutionRuleModel(SubstitutionRuleHandle handle, DataModel parent)
    {
      _key = handle.Id;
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

  }
}
