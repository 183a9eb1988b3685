/*
 * Narrows concentrated connection candidates for each load point. SelectConcentrated reduces every
 * point in a cloned result to one pattern: the lowest-capacity candidate with the preferred
 * fastener, or the lowest overall when none is preferred. PreferExisting runs three narrowing
 * passes in order: the existing fastener description, then the vendor, then the existing fastener
 * class and connector count. Each pass keeps its input whenever its filter would leave nothing, so
 * the list never becomes empty through these passes. GetLoadInfoForConnection turns a factored
 * load and a pattern into demand, capacity and percent of allowable.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Connections.Utils
{
    public class ConnectionResultConcentratedUtil
    {
        internal static ConnectionPossibilities SelectConcentrated( ConnectionPossibilities results, bool isUS, string fastenerPreference )
        {
            ConnectionPossibilities result = results.Clone(); // Need to return a new object to prevent affecting the original results.
            foreach ( ConcentratedConnectionsPossibilities concentrated in result.concentratedConnections )
            {
                // Each point needs at least one candidate, because the selection ends in First,
                // which throws on an empty sequence.
                ConcentratedConnectionPattern selected = SelectConcentrated( concentrated, isUS, fastenerPreference );
                // The point's list is replaced by a single entry: the chosen pattern.
                concentrated.connections.Clear();
                concentrated.connections.Add( selected );
            }
            return result;
        }

        internal static ConcentratedConnectionPattern SelectConcentrated( ConcentratedConnectionsPossibilities concentrated, bool isUS, string fastenerPreference )
        {
            // This filter is lazy and is only evaluated by Any and by the ordering below.
            var preferred = concentrated.connections.Where( x => x.IsPreferredConnection( fastenerPreference ) );
            if ( !preferred.Any() ) // Since none is preferred, we will just select the remaining.
                preferred = concentrated.connections;
            // Sorting is ascending, so the weakest adequate pattern wins. For example, candidates
            // with capacities 600 and 450 give 450. OrderBy is stable, so ties keep their list
            // order.
            return preferred.OrderBy( x => x.CalculateCapacity( isUS ) ).First();
        }

        internal static ConcentratedConnectionsPossibilities PreferExisting( MemberConcentratedConnection existing, ConcentratedConnectionsPossibilities possibilities, ConnectorVendorEnum fastenerVendor )
        {
            var originals = possibilities.connections;
            // The existing-fastener pass comes first, so the vendor pass only narrows within the
            // fasteners already in use when any are available.
            if ( existing != null )
            {
                originals = PreferExistingFastener( existing, originals );
            }
            if ( fastenerVendor != ConnectorVendorEnum.kFastenerNeutral )
            {
                originals = PreferManufacturer( originals, fastenerVendor );
            }
            if ( existing != null )
            {
                originals = PreferExistingPattern( existing, originals );
            }
            // Each pass returns either its input or a subset of it. An unchanged count therefore
            // means nothing was removed, and the input object is returned without cloning.
            if ( originals.Count() != possibilities.GetConnections().Count() )
            {
                var result = possibilities.Clone();
                result.connections = originals;
                return result;
            }
            return possibilities;
        }


        private static List<ConcentratedConnectionPattern> PreferExistingFastener( MemberConcentratedConnection existing, List<ConcentratedConnectionPattern> originals )
        {
            List<ConcentratedConnectionPattern> existingFasteners = originals.Where( x => x.FastenerDescription() == existing.connection.FastenerDescription() ).ToList();
            if ( existingFasteners.Any() )
            {
                return existingFasteners;
            }
            return originals;
        }

        private static List<ConcentratedConnectionPattern> PreferExistingPattern( MemberConcentratedConnection existing, List<ConcentratedConnectionPattern> originals )
        {
            // Matches on fastener class and connector count together. A candidate of the same
            // class with a different number of connectors does not match.
            List<ConcentratedConnectionPattern> existingPattern = originals.Where( x => x.fastener.Class() == existing.connection.fastener.Class() && x.GetConnectors() == existing.connection.GetConnectors() ).ToList();
            if ( existingPattern.Any() )
            {
                return existingPattern;
            }
            return originals;
        }

        private static List<ConcentratedConnectionPattern> PreferManufacturer( List<ConcentratedConnectionPattern> originals, ConnectorVendorEnum fastenerVendor )
        {
            List<ConcentratedConnectionPattern> fastenerManufacturer = originals.Where( x => x.IsValidFasteners( fastenerVendor ) ).ToList();
            if ( fastenerManufacturer.Any() )
            {
                return fastenerManufacturer;
            }
            return originals;
        }

        public static void GetLoadInfoForConnection( FactoredDOL maxCalcLoad, IConcentratedConnection pattern, ref double demand, ref double capacity, ref double percentAllow )
        {
            // The capacity output includes the DOL factor, but percentAllow divides by the
            // capacity without it. For example, demand 300 and conCapacity 600 give 50 regardless
            // of DOL.
            demand = maxCalcLoad.ratio();
            // The pattern must be a ConcentratedConnectionPattern, since it is cast before
            // calculating.
            double conCapacity = ( pattern as ConcentratedConnectionPattern ).CalculateCapacity( maxCalcLoad.isUS );
            capacity = conCapacity * maxCalcLoad.DOL();
            percentAllow = Math.Round( demand / conCapacity * 100 );
        }
    }
}
