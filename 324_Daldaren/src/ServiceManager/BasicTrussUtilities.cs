using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// What a truss finds of its job's loads and connections (part 204's truss header).
    /// </summary>
    public static class BasicTrussUtilities
    {
        /// <summary>
        /// The user loads, of those given, that the truss carries: those naming it among their
        /// supporting entities.
        /// </summary>
        public static IEnumerable<IUserLoad> GetSupportedUserLoads(IEntity truss, IEnumerable<IUserLoad> allUserLoads)
        {
            if (truss == null || allUserLoads == null)
                return Enumerable.Empty<IUserLoad>();
            return allUserLoads.Where(load => load != null && load.SupportingEntities != null && load.SupportingEntities.Contains(truss)).ToList();
        }

        /// <summary>
        /// The connections of the truss's job in which the truss is the supported one (its
        /// bearings); none outside a job.
        /// </summary>
        public static IConnectionList BearingConnectionObjects(IStructural truss)
        {
            IConnectionList connections = ConnectionListFactory.CreateList();
            IConnectionManager manager = truss?.ContainingJob?.ConnectionManager;
            if (manager == null)
                return connections;
            foreach (IConnection connection in manager.GetAllConnectionInvolvingSupported(truss))
            {
                if (connection != null)
                    connections.Add(connection);
            }
            return connections;
        }
    }
}
