using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A list of connections (a wall's connections at a junction or beam pocket), in the order they
    /// were added.
    /// </summary>
    [Serializable]
    public class ConnectionObjectList : List<ConnectionObject>
    {
        public ConnectionObjectList()
        {
        }

        public ConnectionObjectList(IEnumerable<ConnectionObject> connections)
            : base(connections)
        {
        }

        public ConnectionObject GetItem(int index)
        {
            return this[index];
        }

        /// <summary>Puts the connection in the place of the one at the index (a null connection leaves it as it is).</summary>
        public void ReplaceAt(int index, ConnectionObject connection)
        {
            if (connection != null)
            {
                this[index] = connection;
            }
        }
    }
}
