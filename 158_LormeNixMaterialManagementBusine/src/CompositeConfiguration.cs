/*
 * Holds, for one material id, a map from configuration category id to item id and an observable
 * list of composite member item ids. Every constructor leaves both collections non-null: the
 * id-based constructors create empty ones through ConstructEntityWithDefaults, and the copy
 * constructor copies the source's entries. Clone also gives its result collections of its own, so
 * the two instances never share a map or list. The material id is readonly and is fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessEntities
{
  [Serializable]
  public class CompositeConfiguration : BaseEntity
  {
    /// <summary>
    /// The parameterless constructor sets this to Guid.Empty.
    /// </summary>
    private readonly Guid _materialId;
    private Dictionary<Guid, Guid> _configurationCategoryIdItemIdMap;
    private ObservableCollection<Guid> _compositeMemberItemIds;

    public CompositeConfiguration()
      : this(Guid.Empty)
    {
    }

    public CompositeConfiguration(Guid materialId)
    {
      _materialId = materialId;
      ConstructEntityWithDefaults();
    }

    public CompositeConfiguration(Guid id, Guid materialId, SqlBinary timeStamp)
      : base(id, null)
    {
      _materialId = materialId;
      TimeStamp = timeStamp;
      ConstructEntityWithDefaults();
    }

    public CompositeConfiguration(CompositeConfiguration compositeConfiguration)
    {

      // The exception carries no parameter name. Only the material id and the two collections are
      // copied; everything else comes from the base's parameterless constructor.
      if (compositeConfiguration == null) { throw new ArgumentNullException(); }

      _materialId = compositeConfiguration.MaterialId;
      _configurationCategoryIdItemIdMap = new Dictionary<Guid, Guid>(compositeConfiguration.ConfigurationCategoryIdItemIdMap);
      _compositeMemberItemIds = new ObservableCollection<Guid>(compositeConfiguration.CompositeMemberItemIds);
    }

    private void ConstructEntityWithDefaults()
    {
      _configurationCategoryIdItemIdMap = new Dictionary<Guid, Guid>();
      _compositeMemberItemIds = new ObservableCollection<Guid>();
    }

    public Guid MaterialId
    {
      get { return _materialId; }
    }

    public Dictionary<Guid, Guid> ConfigurationCategoryIdItemIdMap
    {
      get { return _configurationCategoryIdItemIdMap; }
    }

    public ObservableCollection<Guid> CompositeMemberItemIds
    {
      get { return _compositeMemberItemIds; }
    }
    /// <summary>
    /// Deep clone of the entity
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      CompositeConfiguration clone = (CompositeConfiguration)base.Clone();

      // These are new collections filled from the current contents. Adding an entry to the clone's
      // map or list therefore leaves this instance's collections unchanged, and the reverse.
      clone._configurationCategoryIdItemIdMap = new Dictionary<Guid, Guid>(_configurationCategoryIdItemIdMap);
      clone._compositeMemberItemIds = new ObservableCollection<Guid>(CompositeMemberItemIds);

      return clone;
    }
  }
}
