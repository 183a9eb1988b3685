using System.Collections;
using System.Collections.Generic;
using System.Linq;

// The list of connections that the connection manager hands out and part 202's roof truss reads and
// makes (ConnectionListFactory.CreateList), which no part declares: with only the members called.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IConnectionList
    {
        int Count { get; }

        /// <summary>
        /// The structural whose connections the list holds (the one it was filtered for), or null.
        /// </summary>
        IStructural ConnectionEntity { get; }

        void Add(IConnection connection);
    }

    /// <summary>
    /// Connections in order, with the structural they were gathered for.
    /// </summary>
    public partial class ConnectionList : IConnectionList
    {
        private readonly List<IConnection> connections = new List<IConnection>();

        public int Count
        {
            get { return connections.Count; }
        }

        public IStructural ConnectionEntity { get; private set; }

        public void Add(IConnection connection)
        {
            connections.Add(connection);
        }

        /// <summary>
        /// The connections that support, or are supported by, one of the entities.
        /// </summary>
        public IConnectionList Filter(EntityCollection entities)
        {
            List<IEntity> members = entities.Cast<IEntity>().ToList();
            ConnectionList found = new ConnectionList();
            foreach (IConnection connection in connections)
            {
                if (members.Contains(connection.Supporter) || members.Contains(connection.Supported))
                    found.Add(connection);
            }
            return found;
        }

        /// <summary>
        /// The connections of the structural (as supporter or supported), gathered for it.
        /// </summary>
        public IConnectionList Filter(IStructural structural)
        {
            ConnectionList found = new ConnectionList { ConnectionEntity = structural };
            foreach (IConnection connection in connections)
            {
                if (connection.Supporter == structural || connection.Supported == structural)
                    found.Add(connection);
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return connections.GetEnumerator();
        }
    }

    public static class ConnectionListFactory
    {
        /// <summary>
        /// An empty connection list.
        /// </summary>
        public static IConnectionList CreateList()
        {
            return new ConnectionList();
        }
    }
}
