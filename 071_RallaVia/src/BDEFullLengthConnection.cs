/*
 * Builds a full-length solution by filling the inherited capacity, fastener and pattern properties
 * from one full-length connection, with capacity computed for the chosen unit system.
 */
using QualaRio;
using QualaRio.Connections.Interface;

namespace RallaVia
{

    class BDEFullLengthConnection : BDEConnection
    {
        internal BDEFullLengthConnection( IFullLengthConnection conn, bool isUS) 
        {
            Capacity = (float) conn.CalculateCapacity(isUS);
            FastenerInfo = new BDEFastenerInfo(conn.FastenerID());
            PatternInfo = new BDEPatternInfo(conn);
        }

    }
}
