/*
 * A connection load that stands for a group of loads and keeps the loads it was built from.
 */
using QualaRio.Interfaces;
using System;
using System.Collections.Generic;

namespace QualaRio.Connections
{
    [Serializable]
    internal class ConnectionBlockLoad : QualaRio.Connections.ConnectionLoad
    {
        internal List<IConnectionLoad> OriginalLoads = new List<IConnectionLoad>();
    }
}
