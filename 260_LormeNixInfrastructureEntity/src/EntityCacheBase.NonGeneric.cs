using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Declares the operations every entity cache must provide, the type tests that place one cache
  /// relative to another, and the shared logic that files a cache into a tree of child caches
  /// ordered by type inheritance.
  /// </summary>
  public abstract class EntityCacheBase
  {
    public abstract Type EntityType
    {
      get;
    }
    public abstract int Count
    {
      get;
    }

    internal abstract void RegisterChildCache(EntityCache cache);

    public abstract void Clear();

    protected internal abstract void ClearAll(HashSet<EntityCache> history);

    protected internal bool IsChildType(Type type)
    {
      // Strict subclass only; a type is not its own child.
      return type.IsSubclassOf(this.EntityType);
    }

    protected internal bool IsSupportedByInnerCache(Type type)
    {
      return type == EntityType || IsChildType(type);
    }

    protected internal bool IsParentType(Type type)
    {
      return EntityType.IsSubclassOf(type);
    }

    protected internal abstract bool Contains(EntityCacheContext context, Guid key);
    protected internal abstract bool ContainsAnyReference(EntityCacheContext context, Guid key);
    protected internal abstract int GetCompleteCount(HashSet<EntityCache> history);
    protected internal abstract bool GetValue(EntityCacheContext context, Guid key, out BaseEntity value);
    protected internal abstract IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history);
    protected internal abstract IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history);
    protected internal abstract bool GetEntity(EntityCacheContext context, Guid key, out BaseEntity value);
    protected internal abstract bool Remove(EntityCacheContext context, Guid key);

    protected internal abstract bool RemoveAnyReference(EntityCacheContext context, Guid key);

    protected internal abstract bool SetValue(EntityCacheContext context, Guid key, BaseEntity value);
    protected internal abstract bool SetEntity(EntityCacheContext context, Guid key, BaseEntity value);
    protected internal abstract bool Supports(HashSet<EntityCache> history, Type type);

    /// <summary>
    /// Keeps childCaches flat at each level, with no entry an ancestor of another. A new type first
    /// takes over any existing entries that derive from it, then either goes under the first
    /// existing ancestor or joins this level. Example: with Derived registered, adding Base moves
    /// Derived under Base and adds Base here.
    /// </summary>
    protected static void RegisterChildCache(IDictionary<Type, EntityCache> childCaches, EntityCache cache)
    {
      EntityCache existing;
      if (!childCaches.TryGetValue(cache.EntityType, out existing))
      {
        // A snapshot is iterated because matching entries are removed from the dictionary inside
        // the loop.
        foreach(var existingInstance in childCaches.Values.ToArray())
        {
          if (cache.IsChildType(existingInstance.EntityType))
          {
            childCaches.Remove(existingInstance.EntityType);
            cache.RegisterChildCache(existingInstance);
          }
        }

        // Only the first ancestor found is used.
        var parent = childCaches.Values.FirstOrDefault(c => cache.IsParentType(c.EntityType));
        if (parent != null)
        {
          parent.RegisterChildCache(cache);
        }
        else
        {
          childCaches.Add(cache.EntityType, cache);
        }
      }
      else
      {
        // The same type registered again with a different instance replaces the old one at this
        // level.
        if (cache != existing)
        {
          childCaches[cache.EntityType] = cache;
        }
      }
    }
  }
}
