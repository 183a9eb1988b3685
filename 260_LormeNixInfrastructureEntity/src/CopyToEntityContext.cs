/*
 * Carries the settings of an entity copy operation: the target cache, the copy method, the fields
 * to ignore, and a map from entity Id to the entity already produced for it. Flags for whether the
 * source and target are cached and whether the copy is an associate are set as the copy proceeds.
 * Clones are memberwise, so every clone shares the same History dictionary, and an entity recorded
 * in one context is seen by all of them.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.Entity
{
  public class CopyToEntityContext : ICloneable
  {
    public CopyToEntityContext(EntityCache cache, CopyMethod copyMethod, CopyIgnoreFields copyIgnoreFields)
      : this(cache, copyMethod, copyIgnoreFields, false)
    {
    }

    /// <summary>
    /// Only code in the same assembly can mark a context as allowed to update the cache; the public
    /// constructor always passes false.
    /// </summary>
    internal CopyToEntityContext(EntityCache cache, CopyMethod copyMethod, CopyIgnoreFields copyIgnoreFields, bool safeToUpdateCache)
    {
      _cache = cache;
      _copyMethod = copyMethod;
      _copyIgnoreFields = copyIgnoreFields;
      _safeToUpdateCache = safeToUpdateCache;
    }

    public EntityCache Cache
    {
      get { return _cache; }
    }

    public CopyMethod CopyMethod
    {
      get { return _copyMethod; }
    }

    public CopyIgnoreFields CopyIgnoreFields
    {
      get { return _copyIgnoreFields; }
    }

    /// <summary>
    /// Keyed by entity Id; the dictionary instance is never replaced, so it stays shared across
    /// clones.
    /// </summary>
    public Dictionary<Guid, BaseEntity> History
    {
      get { return _history; }
    }

    public bool SourceIsInCache
    {
      get { return _sourceIsInCache; }
      set { _sourceIsInCache = value; }
    }

    public bool TargetIsInCache
    {
      get { return _targetIsInCache; }
      set { _targetIsInCache = value; }
    }

    public bool IsAssociate
    {
      get { return _isAssociate; }
      set { _isAssociate = value; }
    }

    internal bool SafeToUpdateCache
    {
      get { return _safeToUpdateCache; }
    }

    public CopyToEntityContext Clone()
    {
      return (CopyToEntityContext)((ICloneable)this).Clone();
    }

    /// <summary>
    /// Changes only the clone's copy method; this context keeps its own, while History is still
    /// shared.
    /// </summary>
    public CopyToEntityContext CloneWithCopyMethod(CopyMethod method)
    {
      CopyToEntityContext cloned = this.Clone();
      cloned._copyMethod = method;
      return cloned;
    }

    object ICloneable.Clone()
    {
      return MemberwiseClone();
    }

    private readonly Dictionary<Guid, BaseEntity> _history = new Dictionary<Guid, BaseEntity>();
    private readonly EntityCache _cache;
    private readonly CopyIgnoreFields _copyIgnoreFields;
    private CopyMethod _copyMethod;
    private bool _sourceIsInCache;
    private bool _targetIsInCache;
    private bool _isAssociate;
    private readonly bool _safeToUpdateCache;
  }
}
