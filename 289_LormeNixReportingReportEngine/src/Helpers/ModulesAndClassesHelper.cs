/*
 * Caches assembly metadata per resolved module path and set of associated types, so repeated
 * requests skip reloading and rescanning the assembly. On a cache hit or after a successful load,
 * the cached metadata can be narrowed to a chosen set of classes.
 */
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConservationTypes;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
  public static class ModulesAndClassesHelper
  {
    /// <summary>
    /// Two keys are equal when their paths match and their type sets hold the same members in any
    /// order.
    /// </summary>
    private struct CacheKey : IEquatable<CacheKey>
    {
      private readonly string _modulePath;
      private readonly HashSet<string> _associatedCriTypes;

      public CacheKey(string modulePath, HashSet<string> associatedCriTypes)
      {
        _modulePath = modulePath;
        // Copying the set keeps later changes by the caller from altering a stored key; null
        // becomes an empty set.
        _associatedCriTypes = associatedCriTypes == null ? new HashSet<string>() : new HashSet<string>(associatedCriTypes);
      }

      private bool CacheKeyEquals(CacheKey otherKey)
      {
        return (otherKey._modulePath == _modulePath)
          && otherKey._associatedCriTypes.SetEquals(_associatedCriTypes);
      }

      public bool Equals(CacheKey otherKey)
      {
        return CacheKeyEquals(otherKey);
      }

      public override int GetHashCode()
      {
        // XOR ignores order, which matches the order-free SetEquals test.
        int hash = 0;
        if (_modulePath != null)
          hash = hash ^ _modulePath.GetHashCode();
        foreach (var type in _associatedCriTypes)
          hash = hash ^ type.GetHashCode();
        return hash;
      }

      public override bool Equals(Object obj)
      {
        if (!(obj is CacheKey))
          return false;

        return CacheKeyEquals((CacheKey)obj);
      }
    }

    // Map of assembly to prescanned module metadata
    private static Dictionary<CacheKey, CodeModuleMetadata> _cache = new Dictionary<CacheKey, CodeModuleMetadata>();

    public static bool TryGetCodeModule(string modulePath, HashSet<string> associatedCriTypes,
      Dictionary<string, string> classes, out CodeModuleMetadata metadata)
    {
      metadata = null;

      // Load our assembly, check our cache
      if (!string.IsNullOrWhiteSpace(modulePath))
      {
        var fullPath = PathHelper.ResolveProgramFolderRelativePath(modulePath);
        // Upper-casing makes paths that differ only in case share one cache entry.
        CacheKey key = new CacheKey(fullPath.ToUpperInvariant(), associatedCriTypes);
        CodeModuleMetadata cacheMetadata;
        if (!_cache.TryGetValue(key, out cacheMetadata))
        {
          var assembly = XmlUtil.AssemblyLoadFrom(fullPath);
          if (assembly == null)
          {
            // A failed load adds nothing to the cache, so the next call tries again.
            return false;
          }

          // Wrap our metadata - this pre-scans for abstract objects
          cacheMetadata = new CodeModuleMetadata(assembly, associatedCriTypes);
          _cache.Add(key, cacheMetadata);
        }

        // When classes is null the call still returns true after loading, but metadata stays null.
        if (classes != null)
        {
          // Create a derived object with a map of exactly the classes we want to report
          metadata = cacheMetadata.CreateReportSpecificMetadata(classes);
        }

        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// After this, later calls reload each assembly.
    /// </summary>
    public static void ClearCache()
    {
      _cache.Clear();
    }
  }
}
