using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A truss member problem that holds the entities drawn from its design (members, details,
    /// symmetry line): part 204's truss header is an engineering truss when its member problem
    /// holds them, and shows and edits them in its elevation.
    /// </summary>
    public interface IContainTrussDesignEntities
    {
        IEnumerable<IEntity> TrussDesignEntities { get; }
    }
}
