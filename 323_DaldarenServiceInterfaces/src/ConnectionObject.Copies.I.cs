using System.Collections.Generic;
using System.Linq;

// What part 204's wood wall asks of a connection and of the job's connection manager: a copy of a
// connection that it keeps (and saves) for itself, the structural a connection carries, and the
// connections in which the wall carries others.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IConnectionObject
    {
        /// <summary>A copy of the connection, of its own kind, that may be kept and saved apart
        /// from the job's connections.</summary>
        ConnectionObject FullyPersistableCopy();
    }

    public partial interface IConnection
    {
        /// <summary>The structural the connection carries (its supported one).</summary>
        IStructural SupportedEntity { get; }
    }

    public partial class ConnectionObject
    {
        /// <summary>A copy made as a replacement from this one (each kind of connection copies
        /// its own fields so).</summary>
        public ConnectionObject FullyPersistableCopy()
        {
            return (ConnectionObject)ReplaceFrom(this);
        }

        public IStructural SupportedEntity
        {
            get { return Supported; }
        }
    }

    public static class ConnectionManagerSupporter
    {
        /// <summary>The connections of the job in which the structural is the supporter.</summary>
        public static IConnectionList GetAllConnectionInvolvingSupporter(this IConnectionManager connectionManager, IStructural supporter)
        {
            ConnectionList supported = new ConnectionList();
            IConnectionList connections = connectionManager.GetAllConnections();
            if (connections != null)
            {
                foreach (IConnection connection in ((IEnumerable<IConnection>)connections).Where(connection => connection.Supporter == supporter))
                {
                    supported.Add(connection);
                }
            }
            return supported;
        }
    }
}
