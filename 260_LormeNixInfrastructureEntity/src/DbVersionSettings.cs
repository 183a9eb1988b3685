/*
 * Cacheable entity with no state or behaviour of its own beyond what it inherits.
 */
using System;

namespace LormeNix.Infrastructure.Entity
{
    [Serializable]
    public class DbVersionSettings : CacheableEntity
    {
        public DbVersionSettings()
        {
        }
    }
}
