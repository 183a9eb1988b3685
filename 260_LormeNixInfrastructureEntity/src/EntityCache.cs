/*
 * Gives type-filtered access to entities that all live in one static Guid-keyed map,
 * IdMapperInstance, shared by every cache instance. Each cache stands for one entity type, and
 * most reads and removals only succeed when the stored entity is assignable to that type, while
 * the "AnyReference" members and the ICache interface members ignore the type. Create builds the
 * generic cache for a type by reflection, and WithCacheDiscovery lets subclasses retry an
 * operation on a cache fetched from the factory when the first attempt finds no target cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Infrastructure.Entity
{
  public abstract class EntityCache : EntityCacheBase, ICache<Guid, BaseEntity>, IReadOnlyEntityCache
  {
    /// <summary>
    /// Most members dereference this without a null check; only the two Verify helpers tolerate it
    /// being null.
    /// </summary>
    public static ICache<Guid, BaseEntity> IdMapperInstance;

    public static EntityCache Create(Type entityType, IEntityCacheFactory factory = null)
    {
      if (entityType == null)
      {
        throw new ArgumentNullException("entityType");
      }

      // BaseEntity itself is accepted as well as any subclass of it.
      if (!entityType.IsSubclassOf(typeof(BaseEntity)) && entityType != typeof(BaseEntity))
      {
        throw new ArgumentException(string.Format("Cannot create an entity cache for a non-entity type: '{0}'", entityType.FullName), "entityType");
      }

      var cacheType = typeof(EntityCache<>).MakeGenericType(new[] { entityType });
      // The generic cache's constructor is non-public, so it is found with NonPublic | Instance
      // binding flags and given the factory as its one argument.
      return (EntityCache)Activator.CreateInstance(cacheType, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic, Type.DefaultBinder, new object[1]{ factory }, CultureInfo.CurrentCulture);
    }

    public void ClearAll()
    {
      // Clears the shared map, so entries of every type are removed, not just this cache's type.
      IdMapperInstance.Clear();
    }

    public bool Contains(Guid key)
    {
      return Contains(this.EntityType, key);
    }

    public bool Contains<T>(Guid key)
      where T : BaseEntity
    {
      return Contains(typeof(T), key);
    }

    public bool Contains(Type type, Guid key)
    {
      if (type == null)
      {
        throw new ArgumentException("type");
      }

      // IsAssignableFrom returns false for a null type, so a missing key gives false rather than
      // an exception.
      return type.IsAssignableFrom(IdMapperInstance.GetValue(key)?.GetType());
    }

    public bool ContainsAnyReference(Guid key)
    {
      return IdMapperInstance.Contains(key);
    }

    public BaseEntity GetValue(Guid key)
    {
      var entity = IdMapperInstance.GetValue(key);
      if (EntityType.IsAssignableFrom(entity?.GetType()))
      {
        return entity;
      }

      return null;
    }

    public bool GetValue(Guid key, out BaseEntity value)
    {
      if (IdMapperInstance.GetValue(key, out value))
      {
        if (EntityType.IsAssignableFrom(value?.GetType()))
        {
          return true;
        }
      }

      value = null;
      return false;
    }

    public BaseEntity GetEntity(Guid key)
    {
      BaseEntity entity;
      GetEntity(key, out entity);
      return entity;
    }

    public T GetEntity<T>(Guid key)
      where T : BaseEntity
    {
      BaseEntity entity;
      GetEntity(typeof(T), key, out entity);
      return entity as T;
    }

    public BaseEntity GetEntity(Type type, Guid key)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      BaseEntity entity;
      GetEntity(type, key, out entity);
      return entity;
    }

    /// <summary>
    /// Unlike GetValue, this overload applies no type filter and returns whatever is stored under
    /// the key.
    /// </summary>
    public bool GetEntity(Guid key, out BaseEntity value)
    {
      return IdMapperInstance.GetValue(key, out value);
    }

    public bool GetEntity<T>(Guid key, out T value) where T:BaseEntity
    {
      // A stored entity of a different type reads as null and returns false.
      value = IdMapperInstance.GetValue(key) as T;
      return value != null;
    }

    public bool GetEntity(Type type, Guid key, out BaseEntity value)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      IdMapperInstance.GetValue(key, out value);
      if (!type.IsAssignableFrom(value?.GetType()))
      {
        value = null;
        return false;
      }

      return true;
    }

    public bool Remove(Guid key)
    {
      return Remove(this.EntityType, key);
    }

    public bool Remove<T>(Guid key)
      where T : BaseEntity
    {
      return Remove(typeof(T), key);
    }

    public bool Remove(Type type, Guid key)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      // An entry is removed only if it is of the requested type; a mismatch leaves it in place and
      // returns false.
      return Contains(type, key) && IdMapperInstance.Remove(key);
    }

    public bool RemoveAnyReference(Guid key)
    {
      return IdMapperInstance.Remove(key);
    }

    public bool Update(BaseEntity value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Stored under the entity's own Id, replacing any entry already under that key.
      return SetEntity(value.Id, value);
    }

    public bool SetEntity(Guid key, BaseEntity value)
    {
      return IdMapperInstance.SetValue(key, value);
    }

    public bool Supports(Type type)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      // A fresh history set lets the recursive check avoid visiting the same cache twice.
      return Supports(new HashSet<EntityCache>(), type);
    }

    void ICache<Guid, BaseEntity>.Clear()
    {
      this.ClearAll();
    }

    bool IReadOnlyCache<Guid, BaseEntity>.Contains(Guid key)
    {
      return this.ContainsAnyReference(key);
    }

    IEnumerator<BaseEntity> IEnumerable<BaseEntity>.GetEnumerator()
    {
      return IdMapperInstance.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return IdMapperInstance.GetEnumerator();
    }

    BaseEntity IReadOnlyCache<Guid, BaseEntity>.GetValue(Guid key)
    {
      return this.GetEntity(key);
    }

    bool IReadOnlyCache<Guid, BaseEntity>.GetValue(Guid key, out BaseEntity entity)
    {
      return this.GetEntity(key, out entity);
    }

    bool ICache<Guid, BaseEntity>.SetValue(Guid key, BaseEntity value)
    {
      return this.SetEntity(key, value);
    }

    bool ICache<Guid, BaseEntity>.Remove(Guid key)
    {
      return this.RemoveAnyReference(key);
    }

    /// <summary>
    /// Runs func against this cache first; if it fails and the func did not report that a target
    /// cache exists, the factory's cache for the type is linked in as a child (unless already
    /// visited in this context) and func runs once more there.
    /// </summary>
    protected bool WithCacheDiscovery(Type type, Func<EntityCacheContext, bool> func)
    {
      var context = new EntityCacheContext(this, type);
      if (func.Invoke(context))
      {
        return true;
      }

      if (!context.TargetCacheExists)
      {
        var testCache = _entityCacheFactory.GetCache(type);
        if (!context.History.Contains(testCache))
        {
          RegisterChildCache(testCache);

          // A new context is used, so the retry starts with an empty history rooted at the
          // discovered cache.
          context = new EntityCacheContext(testCache, type);
          return func.Invoke(context);
        }
      }

      return false;
    }

    /// <summary>
    /// Replaces value with the mapper's entry for the key, or null when that entry is missing or
    /// not a T; nothing changes when no mapper is set.
    /// </summary>
    protected void VerifyAgainstIdMapper<T>(Guid key, ref T value) where T : BaseEntity
    {
      if (EntityCache.IdMapperInstance == null)
      {
        return;
      }

      var idValue = EntityCache.IdMapperInstance.GetValue(key) as T;
      if (idValue != value)
      {
        value = idValue;
      }
    }

    /// <summary>
    /// With anyReference the mapper's answer wins; otherwise the result may only drop from true to
    /// false. Example: result true, mapper false gives false; result false, mapper true,
    /// anyReference false stays false.
    /// </summary>
    protected void VerifyContainsAgainstIdMapper(Guid key, bool anyReference, ref bool result)
    {
      if (EntityCache.IdMapperInstance == null)
      {
        return;
      }

      bool idContains = EntityCache.IdMapperInstance.Contains(key);
      if (result == idContains)
      {
        return;
      }

      if (anyReference)
      {
        result = idContains;
      }
      else if (result)
      {
        result = idContains;
      }
    }

    internal EntityCache(IEntityCacheFactory factory)
    {
      if (factory == null)
      {
        throw new ArgumentNullException("factory");
      }

      _entityCacheFactory = factory;
    }

    /// <summary>
    /// Counts every entry in the shared map, whatever its type.
    /// </summary>
    public int CompleteCount
    {
      get { return IdMapperInstance.Count; }
    }

    int IReadOnlyCollection<BaseEntity>.Count
    {
      get { return this.CompleteCount; }
    }

    protected readonly IEntityCacheFactory _entityCacheFactory;
    protected abstract void VerifyValueAgainstIdMapper(Guid key, ref BaseEntity value);
  }
}
