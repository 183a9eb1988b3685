using System.Linq;

// What part 004's outlooker sets ask of the job's connection manager and no part holds: the
// supporters of a structural, read from the connections the manager keeps.
namespace Daldaren.ServiceInterfaces
{
    public static class ConnectionManagerSupporters
    {
        /// <summary>
        /// The structurals that carry the one given, each once: the supporters of its connections
        /// that are not deleted.
        /// </summary>
        public static EntityCollection GetSupportersFromConnections(this IConnectionManager connectionManager, IStructural supported)
        {
            EntityCollection supporters = new EntityCollection();
            foreach (IConnection connection in connectionManager.GetAllConnectionInvolvingSupported(supported)
                .Where(connection => connection.Status != ConnectionStatus.Deleted && connection.Supported == supported && connection.Supporter != null))
            {
                if (!supporters.Contains(connection.Supporter))
                    supporters.Add(connection.Supporter);
            }
            return supporters;
        }

        /// <summary>
        /// The structurals that carry the one given, each once (part 185's floor panel export):
        /// with excludeDeleted, only through connections that are not deleted.
        /// </summary>
        public static EntityCollection GetSupportersFromConnections(this IConnectionManager connectionManager, IStructural supported, bool excludeDeleted)
        {
            EntityCollection supporters = new EntityCollection();
            foreach (IConnection connection in connectionManager.GetAllConnectionInvolvingSupported(supported)
                .Where(connection => (!excludeDeleted || connection.Status != ConnectionStatus.Deleted) && connection.Supported == supported && connection.Supporter != null))
            {
                if (!supporters.Contains(connection.Supporter))
                    supporters.Add(connection.Supporter);
            }
            return supporters;
        }

        /// <summary>
        /// The structurals the one given carries, each once (part 185's floor panel export): the
        /// supported of its connections as supporter; with excludeDeleted, only of connections that
        /// are not deleted.
        /// </summary>
        public static EntityCollection GetSupportedsFromConnections(this IConnectionManager connectionManager, IStructural supporter, bool excludeDeleted)
        {
            EntityCollection supporteds = new EntityCollection();
            foreach (IConnection connection in ((System.Collections.Generic.IEnumerable<IConnection>)connectionManager.GetAllConnectionInvolvingSupporter(supporter))
                .Where(connection => (!excludeDeleted || connection.Status != ConnectionStatus.Deleted) && connection.Supported != null))
            {
                if (!supporteds.Contains(connection.Supported))
                    supporteds.Add(connection.Supported);
            }
            return supporteds;
        }
    }
}
