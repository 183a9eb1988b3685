using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Infrastructure.BusConfiguration.DataAccess.Entity
{
    /// <summary>
    /// A queue registration identified by its database id; both strings may be null, since nothing
    /// replaces null here.
    /// </summary>
    public sealed class ProductionRegistration : CacheableEntity
    {
        public string Description { get; set; }
        public string Queue { get; set; }
    }
}
