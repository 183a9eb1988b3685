/*
 * Creates one cache per entity type on demand, seeded with a cache for BaseEntity, and links each
 * new cache into a tree. The new cache is registered under its base type's cache, and the caches
 * of entity types it references through fields or ReferencesEntityCache attributes are registered
 * under it. GetCache recurses into itself during that linking while holding the lock, which works
 * because a lock is re-entrant on the same thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.Infrastructure.Entity
{
  public sealed class EntityCacheFactory : IEntityCacheFactory
  {
    public EntityCacheFactory()
    {
      _entityCaches = new ConcurrentDictionary<Type, EntityCache>(new[]
      {
        new KeyValuePair<Type, EntityCache>(typeof(BaseEntity), new EntityCache<BaseEntity>(this))
      });
    }

    public static EntityCacheFactory Instance
    {
      get { return _instance; }
    }

    /// <summary>
    /// A null type means the BaseEntity cache.
    /// </summary>
    public EntityCache GetCache(Type type = null)
    {
      if (type == null)
      {
        type = typeof(BaseEntity);
      }

      lock (_entityCaches)
      {
        EntityCache cache;
        if (_entityCaches.TryGetValue(type, out cache))
        {
          return cache;
        }

        // Creation runs under a lock, so other threads see a cache only after it is linked, and
        // initialisation runs once per type.
        EntityCache newCache = EntityCache.Create(type, this);
        // TryAdd fails only when the key is already present, and TryGetValue then returns that
        // existing cache.
        do
        {
          if (_entityCaches.TryAdd(type, newCache))
          {
            InitializeCache(newCache);
            return newCache;
          }
        }
        while (!_entityCaches.TryGetValue(type, out cache));

        return cache;
      }
    }

    public EntityCache<TEntity> GetCache<TEntity>()
      where TEntity : BaseEntity
    {
      return (EntityCache<TEntity>)GetCache(typeof(TEntity));
    }

    private void InitializeCache(EntityCache cache)
    {
      // Fetching the base type's cache creates any missing ancestor caches first; BaseEntity's own
      // cache is seeded in the constructor and never passes through here.
      GetCache(cache.EntityType.BaseType).RegisterChildCache(cache);

      // Collects the types of fields declared directly on the entity type, plus any types named by
      // its attributes.
      var fieldTypes = new HashSet<Type>(cache.EntityType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Select(fi => fi.FieldType));
      foreach(Type ct in cache.EntityType.GetCustomAttributes(typeof(ReferencesEntityCacheAttribute)).Cast<ReferencesEntityCacheAttribute>().Select(attr => attr.EntityType))
      {
        fieldTypes.Add(ct);
      }

      var baseEntityTypes = new HashSet<Type>();
      foreach(Type t in fieldTypes)
      {
        GetBaseEntityTypes(t, baseEntityTypes);
      }

      // Each entity type reached this way gets its cache created if needed and registered as a
      // child of this cache.
      foreach(Type t in baseEntityTypes)
      {
        cache.RegisterChildCache(GetCache(t));
      }
    }

    /// <summary>
    /// Adds strict BaseEntity subclasses and follows their attributes, unwraps array element types,
    /// skips primitives, and otherwise looks inside every IEnumerable&lt;T&gt; the type implements
    /// or is. Example: List&lt;Item&gt; leads to Item, while string leads to char, a primitive, and
    /// adds nothing.
    /// </summary>
    private void GetBaseEntityTypes(Type type, ICollection<Type> results)
    {
      if (type.IsSubclassOf(typeof(BaseEntity)))
      {
        results.Add(type);
        foreach(var attr in type.GetCustomAttributes(typeof(ReferencesEntityCacheAttribute)).Cast<ReferencesEntityCacheAttribute>())
        {
          // Types already collected are skipped, so attributes that refer to each other cannot
          // cause endless recursion.
          if (results.Contains(attr.EntityType))
          {
            continue;
          }

          GetBaseEntityTypes(attr.EntityType, results);
        }

        return;
      }

      if (type.IsArray)
      {
        GetBaseEntityTypes(type.GetElementType(), results);
        return;
      }

      if (type.IsPrimitive)
      {
        return;
      }

      var enumerableT = typeof(IEnumerable<>);
      foreach(Type ifc in type.GetInterfaces().Concat(new[] { type }).Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == enumerableT))
      {
        GetBaseEntityTypes(ifc.GetGenericArguments()[0], results);
      }
    }

    private readonly ConcurrentDictionary<Type, EntityCache> _entityCaches;
    /// <summary>
    /// One process-wide factory, created when the class is first used.
    /// </summary>
    private static readonly EntityCacheFactory _instance = new EntityCacheFactory();
  }
}
