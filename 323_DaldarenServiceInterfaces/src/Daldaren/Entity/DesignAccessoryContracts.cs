using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

// The design accessories an entity's design adds (blocking, reinforcement, ...): no part held the
// contracts; written from part 185's model extraction (which exports them with their entity) and
// part 215's enhanced accessorizer (which extends IDesignAccessorizer).
namespace Daldaren.Entity
{
    /// <summary>
    /// Makes the accessories a design calls for.
    /// </summary>
    public interface IDesignAccessorizer
    {
        /// <summary>The accessories made for the design.</summary>
        IEnumerable<IEntity> DesignAccessories { get; }
    }

    /// <summary>
    /// An entity whose design can add accessories.
    /// </summary>
    public interface IAllowDesignAccessories
    {
        /// <summary>The entity's accessorizer; null while its design adds none.</summary>
        IDesignAccessorizer DesignAccessorizer { get; }
    }
}
