namespace Daldaren.ServiceInterfaces.Truss
{
    #region Usings

    using System.Collections.Generic;
    using System.Linq;
    using Daldaren.Shared;

    #endregion Usings

    /// <summary>
    /// Makes the connection and bearing data automatic truss typing reads (part 088's outlooker and
    /// gable framing, its fill-gaps command).
    /// </summary>
    public static class AutoTrussTypeDataFactory
    {
        /// <summary>
        /// The typing data of the given connections and bearings in the given job. The associated
        /// connections are those of the entity itself, the others all its connections; the bearings
        /// given are the active ones as well (a typing bearing carries nothing to tell otherwise).
        /// Null collections read as empty.
        /// </summary>
        public static IAutoTrussTypeData NewInstance(IEnumerable<ITrussTypingConnection> associatedConnections, IEnumerable<ITrussTypingConnection> allConnections, IEnumerable<ITrussTypingBearing> bearings, IJobPortalEx jobPortal)
        {
            return new AutoTrussTypeData(associatedConnections, allConnections, bearings, jobPortal);
        }

        private sealed class AutoTrussTypeData : IAutoTrussTypeData
        {
            private readonly List<ITrussTypingConnection> associated;
            private readonly List<ITrussTypingConnection> all;
            private readonly List<ITrussTypingBearing> bearings;

            internal AutoTrussTypeData(IEnumerable<ITrussTypingConnection> associatedConnections, IEnumerable<ITrussTypingConnection> allConnections, IEnumerable<ITrussTypingBearing> bearingConnections, IJobPortalEx jobPortal)
            {
                associated = associatedConnections == null ? new List<ITrussTypingConnection>() : associatedConnections.ToList();
                all = allConnections == null ? new List<ITrussTypingConnection>() : allConnections.ToList();
                // The broader list holds the narrower one.
                foreach (ITrussTypingConnection connection in associated)
                {
                    if (!all.Contains(connection))
                        all.Add(connection);
                }
                bearings = bearingConnections == null ? new List<ITrussTypingBearing>() : bearingConnections.ToList();
                JobPortal = jobPortal;
            }

            public IEnumerable<ITrussTypingConnection> AssociatedConnections
            {
                get { return associated; }
            }

            public IEnumerable<ITrussTypingConnection> AllConnections
            {
                get { return all; }
            }

            public IEnumerable<ITrussTypingBearing> ActiveBearingsConnections
            {
                get { return bearings; }
            }

            public IEnumerable<ITrussTypingBearing> BearingsConnections
            {
                get { return bearings; }
            }

            public bool ContainsActiveBearingsConnection()
            {
                return bearings.Count > 0;
            }

            public IJobPortalEx JobPortal { get; private set; }
        }
    }
}
