/*
 * Declares read access to the connections and bearings that truss typing works with, each in two
 * sets, and to the loaded job's portal.
 */
namespace Daldaren.ServiceInterfaces.Truss
{
    #region Usings

    using System.Collections.Generic;
    using Daldaren.Geometry;
    using Daldaren.Shared;
    using Daldaren.Shared.Entities.Trusses;

    #endregion Usings

    public interface IAutoTrussTypeData
    {
        IEnumerable<ITrussTypingConnection> AssociatedConnections { get; }

        IEnumerable<ITrussTypingConnection> AllConnections { get; }

        IEnumerable<ITrussTypingBearing> ActiveBearingsConnections { get; }

        IEnumerable<ITrussTypingBearing> BearingsConnections { get; }

        /// <summary>
        /// Answers with a bool instead of a sequence of bearings.
        /// </summary>
        bool ContainsActiveBearingsConnection();

        IJobPortalEx JobPortal { get; }
    }
}
