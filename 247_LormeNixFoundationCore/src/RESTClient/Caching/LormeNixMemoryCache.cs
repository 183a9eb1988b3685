/*
 * Implements ILormeNixMemoryCache over the process-wide MemoryCache.Default, so every instance,
 * and the static Instance, reads and writes one shared store. Expirations are absolute, set to now
 * plus the given seconds. Add leaves an existing entry in place, while the Upsert methods
 * overwrite it and return the stored item. The monitor variants also evict an entry when the
 * monitored key's entry changes.
 */
using System;
using System.Runtime.Caching;

namespace LormeNix.Foundation.Core.RESTClient.Caching
{
    public class LormeNixMemoryCache : ILormeNixMemoryCache
    {
        private static ObjectCache Cache => MemoryCache.Default;

        public ILormeNixMemoryCache Interface => _instance;

        private static readonly ILormeNixMemoryCache _instance = new LormeNixMemoryCache();

        public static ILormeNixMemoryCache Instance => _instance;

        public void Add(string key, object value, int timespan)
        {
            // For example, timespan 60 expires the entry one minute from now. If the key already
            // exists, ObjectCache.Add keeps the old value.
            Cache.Add(key, value, DateTime.Now.AddSeconds(timespan));
        }

        public void AddWithMonitor(string key, object value, int timespan, string keyToMonitor)
        {
            var policy = CreatePolicyWithMonitor(timespan, keyToMonitor);
            Cache.Add(key, value, policy);
        }

        public bool Contains(string key)
        {
            return Cache.Contains(key);
        }

        public T GetReferenceType<T>(string key) where T : class
        {
            return Cache.Get(key) as T;
        }

        public T GetValueType<T>(string key) where T : struct
        {
            var value = Cache.Get(key);
            // A missing key yields default(T), such as 0 for int, which is indistinguishable from
            // a stored 0. A stored value of another type throws on unboxing.
            return value == null ? default(T) : (T)value;
        }

        public CacheItem Upsert(string key, object value, int timespan)
        {
            Cache.Set(key, value, DateTime.Now.AddSeconds(timespan));
            return Cache.GetCacheItem(key);
        }

        public CacheItem UpsertWithMonitor(string key, object value, int timespan, string keyToMonitor)
        {
            var policy = CreatePolicyWithMonitor(timespan, keyToMonitor);
            Cache.Set(key, value, policy);
            return Cache.GetCacheItem(key);
        }

        public object Remove(string key)
        {
            return Cache.Remove(key);
        }

        private static CacheItemPolicy CreatePolicyWithMonitor(int timespan, string keyToMonitor)
        {
            var policy = new CacheItemPolicy();
            var monitor = Cache.CreateCacheEntryChangeMonitor(new[] { keyToMonitor });
            policy.ChangeMonitors.Add(monitor);
            policy.AbsoluteExpiration = DateTime.Now.AddSeconds(timespan);
            return policy;
        }
    }
}
