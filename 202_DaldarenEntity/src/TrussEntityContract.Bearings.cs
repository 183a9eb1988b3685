using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    // The truss's heel heights (methods, as the roof truss gives them; the member problem's truss
    // contract gives them as properties) and its active bearings, as part 186's truss and bearing
    // reports read them off the entity truss.
    public partial interface ITruss
    {
        /// <summary>
        /// The truss's height at its left heel, and at its right heel.
        /// </summary>
        new float LeftHeelHeight();

        new float RightHeelHeight();

        /// <summary>
        /// The bearings of the truss's active supports.
        /// </summary>
        List<IBearing> GetActiveBearings();
    }
}
