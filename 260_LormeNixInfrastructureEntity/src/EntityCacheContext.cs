/*
 * Carries one cache operation's state: the cache it started from, an optional target type, the set
 * of caches already visited, and a flag the operation sets when it finds a cache for the target
 * type, which WithCacheDiscovery reads to decide whether to retry.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.Entity
{
  public sealed class EntityCacheContext
  {
    /// <summary>
    /// Built this way, TargetType stays null.
    /// </summary>
    public EntityCacheContext(EntityCache root)
    {
      if (root == null)
      {
        throw new ArgumentNullException("root");
      }
      _rootCache = root;
    }

    public EntityCacheContext(EntityCache root, Type targetType)
      : this(root)
    {
      if (targetType == null)
      {
        throw new ArgumentNullException("targetType");
      }

      _targetType = targetType;
    }

    public HashSet<EntityCache> History
    {
      get { return _history; }
    }

    public EntityCache RootCache
    {
      get { return _rootCache; }
    }

    public Type TargetType
    {
      get { return _targetType; }
    }

    public bool TargetCacheExists
    {
      get { return _targetCacheExists; }
      set { _targetCacheExists = value; }
    }

    private readonly EntityCache _rootCache;
    private readonly Type _targetType;
    private readonly HashSet<EntityCache> _history = new HashSet<EntityCache>();
    private bool _targetCacheExists;
  }
}
