/*
 * Holds one process-wide dictionary from provider id to an arbitrary value, reachable only through
 * Instance since the constructor is private.
 */
using System;
using System.Collections.Generic;



namespace LormeNix.Common.DataTransferLib
{

    public sealed class ImportMap
    {
        
        private static ImportMap _instance = new ImportMap();
        private Dictionary<Guid, object> _map = new Dictionary<Guid, object>();



        private ImportMap()
        {
        }
        
        public static ImportMap Instance
        {
            get { return _instance; }
        }
        
        public Dictionary<Guid, object> Map
        {
            get { return _map;}
        }

        /// <summary>
        /// Returns false with default(T) when the id is absent; otherwise the stored object is cast
        /// to T, which throws on a type mismatch.
        /// </summary>
        public bool TryGetValue<T>(Guid providerId, out T value)
        {
            value = default(T);
            object obj;
            var exists = _map.TryGetValue(providerId, out obj);
            if (exists)
            { value = (T)obj; }
            return exists;
        }
    }
}
