using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The bearings of a job (parts 066, 134, 283).
    /// </summary>
    public partial class BearingsCollection : List<IBearing>
    {
    }

    public partial interface IConnectionManager
    {
        /// <summary>
        /// Every bearing between the job's structurals.
        /// </summary>
        BearingsCollection GetAllBearings(IJob job);
    }

    /// <summary>
    /// A floor: the joists and decking laid in one plan outline (parts 066, 134, 329).
    /// </summary>
    public partial interface IFloorContainer : IStructural, IPlanarLoaded
    {
    }
}
