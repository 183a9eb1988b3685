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
    }
}
