/*
 * Acts as a composite cache for TEntity: it holds no entities itself and forwards every count,
 * clear, lookup and write to child caches, each keyed by the entity type it stores. Lookups that
 * carry a target type go straight to the child registered for that exact type. For Contains,
 * GetEntity and Remove this happens only when IsSupportedByInnerCache also agrees. Otherwise
 * children are tried one after another until one answers. SetValue picks a child by the value's
 * runtime type and falls back to any child whose type is a base of it. Children are found only
 * after RegisterChildCache has added them, and the history sets are passed to them unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Provides an in-memory <see cref="EntityCache"/> that supports multiple <see cref="EntityCache"/> objects.
  /// </summary>
  /// <typeparam name="TEntity">Any type that derives from <see cref="BaseEntity"/>.</typeparam>
  internal sealed class AbstractCache<TEntity> : EntityCacheBase where TEntity : BaseEntity
  {
    /// <summary>
    /// Keyed by each child's entity type, so there is at most one child per exact type; the order
    /// in which fallback loops try children is not guaranteed to follow registration order.
    /// </summary>
    private readonly ConcurrentDictionary<Type, EntityCache> _childCaches = new ConcurrentDictionary<Type, EntityCache>();

    #region EntityCacheBase Members

    /// <summary>
    /// Gets the type of the supported <see cref="BaseEntity"/>.
    /// </summary>
    /// <value>The type of <see cref="BaseEntity"/> supported by this <see cref="EntityCache"/>.</value>
    public override Type EntityType
    {
      get { return typeof(TEntity); }
    }

    public override int Count
    {
      // Summed from the children on each call; with no children registered it is 0.
      get { return _childCaches.Values.Sum(c => c.Count); }
    }

    #endregion

    #region IEntityCache Members

    public override void Clear()
    {
      foreach (EntityCache child in _childCaches.Values)
      {
        child.Clear();
      }
    }

    #endregion

    internal override void RegisterChildCache(EntityCache cache)
    {
      // Passes the private dictionary to the base helper, which is the only place children enter
      // it.
      RegisterChildCache(_childCaches, cache);
    }

    #region EntityCacheBase Members

    protected internal override void ClearAll(HashSet<EntityCache> history)
    {
      foreach (EntityCache child in _childCaches.Values)
      {
        child.ClearAll(history);
      }
    }

    protected internal override bool Contains(EntityCacheContext context, Guid key)
    {
      EntityCache targetChild = null;
      // When the exact-type child exists, its answer is final: if a Foo child returns false, the
      // method returns false without asking other children.
      if (context.TargetType != null && IsSupportedByInnerCache(context.TargetType) &&
        _childCaches.TryGetValue(context.TargetType, out targetChild))
      {
        return targetChild.Contains(context, key);
      }

      // Fallback stops at the first child that reports the key.
      return _childCaches.Values.Any(c => !ReferenceEquals(c, targetChild) && c.Contains(context, key));
    }

    protected internal override bool ContainsAnyReference(EntityCacheContext context, Guid key)
    {
      return _childCaches.Values.Any(c => c.ContainsAnyReference(context, key));
    }

    protected internal override int GetCompleteCount(HashSet<EntityCache> history)
    {
      return _childCaches.Values.Sum(c => c.GetCompleteCount(history));
    }

    protected internal override IEnumerable<BaseEntity> GetAllEntities(HashSet<EntityCache> history)
    {
      return _childCaches.Values.SelectMany(c => c.GetAllEntities(history));
    }

    protected internal override IEnumerable<BaseEntity> GetEntities(HashSet<EntityCache> history)
    {
      return _childCaches.Values.SelectMany(c => c.GetEntities(history));
    }

    protected internal override bool GetValue(EntityCacheContext context, Guid key, out BaseEntity value)
    {
      EntityCache targetChild = null;
      // Unlike Contains, GetEntity and Remove, this routing checks only for an exact-type child
      // and does not call IsSupportedByInnerCache.
      if (context.TargetType != null && _childCaches.TryGetValue(context.TargetType, out targetChild))
      {
        return targetChild.GetValue(context, key, out value);
      }

      // The first child that yields a value wins, and the out value comes from that child.
      foreach (EntityCache cache in _childCaches.Values.Where(c => c != targetChild))
      {
        if (cache.GetValue(context, key, out value))
        {
          return true;
        }
      }

      // Out parameters must be assigned on every path, so a miss in all children gives null with
      // false.
      value = null;
      return false;
    }

    protected internal override bool GetEntity(EntityCacheContext context, Guid key, out BaseEntity value)
    {
      EntityCache targetChild = null;
      if (context.TargetType != null && IsSupportedByInnerCache(context.TargetType) && _childCaches.TryGetValue(context.TargetType, out targetChild))
      {
        // The matching child is asked through GetEntity on this routed path.
        return targetChild.GetEntity(context, key, out value);
      }

      foreach (EntityCache cache in _childCaches.Values.Where(c => c != targetChild))
      {
        if (cache.GetEntity(context, key, out value))
        {
          return true;
        }
      }

      value = null;
      return false;
    }

    protected internal override bool Remove(EntityCacheContext context, Guid key)
    {
      EntityCache targetChild = null;
      if (context.TargetType != null && IsSupportedByInnerCache(context.TargetType) && _childCaches.TryGetValue(context.TargetType, out targetChild))
      {
        return targetChild.Remove(context, key);
      }

      // Any stops at the first child that reports a removal, so on this path at most one child
      // removes the key.
      return _childCaches.Values.Any(c => !ReferenceEquals(c, targetChild) && c.Remove(context, key));
    }

    protected internal override bool RemoveAnyReference(EntityCacheContext context, Guid key)
    {
      return _childCaches.Values.Any(c => c.RemoveAnyReference(context, key));
    }

    protected internal override bool SetValue(EntityCacheContext context, Guid key, BaseEntity value)
    {
      // Routing uses the runtime type, so value must not be null. Example: a Derived value with no
      // Derived child but a Base child reaches the Base child through the loop below.
      Type type = value.GetType();

      EntityCache child;
      if (_childCaches.TryGetValue(type, out child))
      {
        return child.SetValue(context, key, value);
      }

      foreach (EntityCache childCache in _childCaches.Values)
      {
        // The IsAssignableFrom test means a child is only offered values of its own type or a
        // subtype; the result is false if no child accepts.
        if (childCache.EntityType.IsAssignableFrom(type) && childCache.SetValue(context, key, value))
        {
          return true;
        }
      }
      return false;
    }

    protected internal override bool SetEntity(EntityCacheContext context, Guid key, BaseEntity value)
    {
      // No type filter here; each child is offered the entity until one accepts it.
      return _childCaches.Values.Any(c => c.SetEntity(context, key, value));
    }

    protected internal override bool Supports(HashSet<EntityCache> history, Type type)
    {
      EntityCache child;
      // The exact-type child is asked first, and the Any skips it so it is not asked twice; with
      // no exact match, child is null and every child is asked.
      return (_childCaches.TryGetValue(type, out child) && child.Supports(history, type)) ||
          _childCaches.Values.Any(c => !ReferenceEquals(c, child) && c.Supports(history, type));
    }

    #endregion
  }
}
