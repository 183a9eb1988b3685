using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A load that a bearing passes on: its load case, its direction and, for a load on a
    /// sloped plane, the plane's normal (part 134's load transfer check, parts 066, 204).
    /// </summary>
    public partial interface IBearingLoad : ILoadCaseComponent
    {
        Vector3D PlaneDir { get; }

        /// <summary>
        /// The load's values (part 066 exports them).
        /// </summary>
        IEnumerable<float> Values();
    }

    /// <summary>
    /// Which way a bearing load acts.
    /// </summary>
    public enum BearingLoadDirection
    {
        Down,
        Up
    }
}
