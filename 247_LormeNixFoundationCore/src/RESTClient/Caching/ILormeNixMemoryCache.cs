/*
 * Contract for a keyed in-memory cache whose lifetimes are given as an int count of seconds. The
 * monitor variants also tie an entry's life to another key, and LormeNixMemoryCache implements it.
 */
using System.Runtime.Caching;

namespace LormeNix.Foundation.Core.RESTClient.Caching
{
    public interface ILormeNixMemoryCache
    {
        ILormeNixMemoryCache Interface { get; }
        void Add(string key, object value, int timespan);
        void AddWithMonitor(string key, object value, int timespan, string keyToMonitor);
        bool Contains(string key);
        T GetReferenceType<T>(string key) where T : class;
        T GetValueType<T>(string key) where T : struct;
        CacheItem Upsert(string key, object value, int timespan);
        CacheItem UpsertWithMonitor(string key, object value, int timespan, string keyToMonitor);
        object Remove(string key);
    }
}
