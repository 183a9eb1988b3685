using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.MaterialManagement.BusinessModel
{
  /// <summary>
  /// Manages in-memory cache and data lookups for SubstitutionRule.
  /// </summary>
  public class SubstitutionRuleCache : IEnumerable<SubstitutionRuleModel>
  {
    private readonly DataModel _dataModel;
    private Dictionary<Guid, SubstitutionRuleModel> _table;
    #region properties
    internal DataModel Parent => _dataModel;

    /// <summary>
    /// Dictionary collection lookup for indexing SubstitutionRuleModel using the entity key.
    /// </summary>
    internal Dictionary<Guid, SubstitutionRuleModel> Table
    {
      get
      {
        if (_table == null)
        {
          // The whole collection is loaded on first access; ToDictionary throws if two handles
          // share an Id, so the collection is expected to hold unique ids.
          _table = _dataModel.DataHandle.SubstitutionRuleCollection.ToDictionary
            (
                h => h.Id,
                h => new SubstitutionRuleModel(h, _dataModel)
            );
        }

        return _table;
      }
    }
    /// <summary>
    /// Lookup by Key returns SubstitutionRuleModel.
    /// </summary>
    /// <param name="id">Lookup by ID</param>
    /// <returns>Instance of SubstitutionRuleModel</returns>
    /// <remarks>
    /// The lookup using the entity ID only checks the cache. A new model is
    /// created whenever a model could not be located in the cache.
    /// </remarks>
    public SubstitutionRuleModel this[Guid id]
    {
      get
      {          
        // Table must be read before _table is used below, because it is what builds the dictionary
        // after construction or Clear.
        if (!Table.TryGetValue(id, out SubstitutionRuleModel view))
        {
          // An unknown id still gets a model and is cached; the caller checks IsValid, which stays
          // false until a handle with that id exists.
          view = new SubstitutionRuleModel(id, _dataModel);
          _table.Add(id, view);
        }

        return view;
      }
    }

    /// <summary>
    /// Handle lookup.
    /// </summary>
    /// <param name="handle">data handle.</param>
    /// <returns>Instance of SubstitutionRuleModel</returns>
    public SubstitutionRuleModel this[SubstitutionRuleHandle handle]
    {
      get
      {
        // Only the handle's Id is used when a model is already cached; the handle passed in is
        // kept only when a new model is made.
        if (!Table.TryGetValue(handle.Id, out SubstitutionRuleModel view))
        {
          view = new SubstitutionRuleModel(handle, _dataModel);
          _table.Add(handle.Id, view);
        }

        return view;
      }
    }
    #endregion
    /// <summary>
    /// Internal constructor for creating the container for the view cache.
    /// </summary>
    /// <param name="dataModel">parent</param>
    internal SubstitutionRuleCache(DataModel dataModel)
    {
      // save a reference to the parent container for reloading the view cache.
      _dataModel = dataModel;
      _table = null;
    }

    /// <summary>
    /// Clear all cached data
    /// </summary>
    internal void Clear()
    {
      // Dropping the table makes the next access reload every rule from DataHandle, so models
      // handed out earlier are no longer the cached ones.
      _table = null;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the cache.
    /// </summary>
    /// <returns>An enumerator for the cache collection</returns>
    public IEnumerator<SubstitutionRuleModel> GetEnumerator()
    {
      // Enumerating forces the load, and adding through an indexer while enumerating invalidates
      // the enumerator.
      return Table.Values.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
