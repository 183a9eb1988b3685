using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;

// What the truss entity's contract (Daldaren.Entity.ITruss, part 202, where its chord ends, planes and
// properties are) adds to the roof truss base here.
namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IRoofTrussBase
    {
        /// <summary>
        /// Whether the truss carries a piggyback cap in its set.
        /// </summary>
        bool IsPiggybackInSet { get; }
    }
}
