/*
 * Filters a cloned ConnectionPossibilities by fastener vendor or by fastener preference. Each
 * filter applies to both the full-length list and every concentrated point. Unlike the Prefer
 * passes, these filters may empty a list. A concentrated point that had candidates and loses all
 * of them is marked another_fastener, which sets it apart from a point that never had any
 * candidates.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using AlveRen;
using System.Linq;

namespace QualaRio.Connections.Utils
{
    public class ConnectionResultFastenerUtil
    {
        public static ConnectionPossibilities FilterFastenerVendor( ConnectionPossibilities results, ConnectorVendorEnum fastenerVendor )
        {
            ConnectionPossibilities filtered = results.Clone();
            // The filtered list is built from the source results and assigned as a new list on the
            // clone.
            filtered.fullLength.fullLengthConnections = results.fullLength.fullLengthConnections.Where( x => x.IsValidFasteners( fastenerVendor ) ).ToList();
            foreach ( ConcentratedConnectionsPossibilities concentrated in filtered.concentratedConnections )
            {
                bool wasFilled = concentrated.connections.Any();
                // RemoveAll edits each point's list in place on the clone. The counts before and
                // after are compared to decide the status.
                concentrated.connections.RemoveAll( x => !x.IsValidFasteners( fastenerVendor ) );
                bool isFilled = concentrated.connections.Any();
                if ( wasFilled && !isFilled ) // There were fasteners before; but there is no filtered fasteners now.
                {
                    concentrated.status = ConcentratedConnectionsPossibilities.ConnectionStatus.another_fastener;
                }
            }
            return filtered;
        }

        public static ConnectionPossibilities FilterPreferredFasteners( ConnectionPossibilities results, string fastenerPreference )
        {
            ConnectionPossibilities filtered = results.Clone();
            // Same pattern as the vendor filter, but it keeps only fasteners whose type matches
            // the named preference.
            filtered.fullLength.fullLengthConnections = results.fullLength.fullLengthConnections.Where( x => x.IsPreferredConnection( fastenerPreference ) ).ToList();
            foreach ( ConcentratedConnectionsPossibilities concentrated in filtered.concentratedConnections )
            {
                bool wasFilled = concentrated.connections.Any();
                concentrated.connections.RemoveAll( x => !x.IsPreferredConnection( fastenerPreference ) );
                // Tests this point's own earlier candidates, so a point that started empty
                // keeps its status.
                if ( wasFilled && !concentrated.connections.Any() ) // There ARE concentrated connections but not with the preferred fastener
                {
                    concentrated.status = ConcentratedConnectionsPossibilities.ConnectionStatus.another_fastener;
                }
            }
            return filtered;
        }
    }
}
