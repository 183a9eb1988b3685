/*
 * Chooses and narrows full-length connection patterns. SelectFullLengthConnection orders
 * candidates by rows per OCS and returns the first staple, else the first nail type, else the
 * first screw, else the first of any kind. PreferExisting narrows in a fixed order: existing
 * fastener description, vendor, detected OCS, then the existing class, rows and OCS. Each pass
 * falls back to its input when its filter finds nothing, and the last two also reject a bolt-only
 * match while non-bolt candidates exist. FilterSelectedFullLength drops concentrated points that
 * the chosen full-length capacity already covers.
 */
using QualaRio.Connections.Interface;
using QualaRio.Connections.Models;
using AlveRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Connections.Utils
{
    public class ConnectionResultFullLengthUtil
    {
        internal static FullLengthConnectionPattern SelectFullLengthConnection( ConnectionPossibilities results )
        {
            // Sorted by ascending Rows()/OCS(), so within each fastener type the sparsest pattern
            // comes first.
            var allOptions = results.GetFullLengthConnections().OrderBy( x => x.Rows() / x.OCS() ).ToList();
            // The type checks run in priority order over the same sorted list, so a staple wins
            // even when a screw pattern sorts earlier.
            IFullLengthConnection preferredStaples = allOptions.FirstOrDefault( x => ( x as FullLengthConnectionPattern ).fastener.ConnectionType == ConnectionTypeEnum.STAPLE ); // Check for staples first
            if ( preferredStaples != null )
            {
                return preferredStaples as FullLengthConnectionPattern;
            }
            IFullLengthConnection preferredNails = allOptions.FirstOrDefault( x => ( x as FullLengthConnectionPattern ).fastener.ConnectionType.ToString().EndsWith( "NAILS" ) );
            if ( preferredNails != null )
            {
                return preferredNails as FullLengthConnectionPattern;
            }
            IFullLengthConnection preferred = allOptions.FirstOrDefault( x => ( x as FullLengthConnectionPattern ).fastener.ConnectionType == ConnectionTypeEnum.SCREWS );
            if ( preferred != null )
            {
                return preferred as FullLengthConnectionPattern;
            }
            // Returns null when there are no candidates at all.
            return allOptions.FirstOrDefault() as FullLengthConnectionPattern;
        }

        internal static ConnectionPossibilities PreferExisting( ConnectionMemberResults existing, ConnectionPossibilities possibilities, ConnectorVendorEnum fastenerVendor )
        {
            var originals = possibilities.fullLength.fullLengthConnections;

            // Both the member result and its full-length connection must exist before the existing
            // fastener or pattern can be compared.
            if ( existing != null && existing.fullLengthConnection != null )
            {
                originals = PreferExistingFastener( existing.fullLengthConnection, originals );
            }
            if ( fastenerVendor != ConnectorVendorEnum.kFastenerNeutral )
            {
                originals = PreferManufacturer( originals, fastenerVendor );
            }
            // Existing Pattern need to be called after PreferExistingOCS, because of boltsOn
            originals = PreferExistingOCS( possibilities.detectedOCS, originals );

            if ( existing != null && existing.fullLengthConnection != null )
            {
                originals = PreferExistingPattern( existing.fullLengthConnection, originals );
            }

            // Every pass returns its input or a subset of it, so an unchanged count means nothing
            // was dropped and the input object is returned without cloning.
            if ( originals.Count() != possibilities.fullLength.fullLengthConnections.Count() )
            {
                var result = possibilities.Clone();
                result.fullLength.fullLengthConnections = originals;
                return result;
            }
            return possibilities;
        }

        private static List<FullLengthConnectionPattern> PreferExistingPattern( FullLengthConnectionPattern existing, List<FullLengthConnectionPattern> originals )
        {
            // thereIsStaple is true when any candidate's class is not BOLTS.
            bool thereIsStaple = originals.Any( x => x.fastener.Class() != ConnectionFastenerModel.ConnectorClassEnum.BOLTS );

            var existingPattern = originals.Where( x =>
                x.fastener.Class() == existing.fastener.Class() &&
                x.Rows() == existing.Rows() &&
                Math.Abs( x.OCS() - existing.OCS() ) < 0.001 ) // We need to use tolerance (0.001) since it is saved on the Model
                .ToList();
            // A match is kept if it includes a non-bolt pattern, or if every candidate is a bolt
            // and something matched. For example, an existing bolt pattern that matches one bolt
            // option is ignored while staple options remain, and the whole list is returned.
            if ( existingPattern.Any( x => x.fastener.Class() != ConnectionFastenerModel.ConnectorClassEnum.BOLTS ) ||
                ( !thereIsStaple && existingPattern.Any() ) )
            {
                return existingPattern;
            }
            return originals;
        }

        private static List<FullLengthConnectionPattern> PreferExistingOCS( double ocs, List<FullLengthConnectionPattern> originals )
        {
            // A detected OCS of 0 leaves the candidates untouched.
            if ( ocs == 0 )
            {
                return originals;
            }
            bool thereIsStaple = originals.Any( x => x.fastener.Class() != ConnectionFastenerModel.ConnectorClassEnum.BOLTS );

            var existingPattern = originals.Where( x => Math.Abs( x.OCS() - ocs ) < 0.001 ) // We need to use tolerance (0.001) since it is saved on the Model
                .ToList();
            // Same rule as the pattern pass: a match made only of bolts is discarded while
            // non-bolt candidates exist.
            if ( existingPattern.Any( x => x.fastener.Class() != ConnectionFastenerModel.ConnectorClassEnum.BOLTS ) ||
                ( !thereIsStaple && existingPattern.Any() ) )
            {
                return existingPattern;
            }
            return originals;
        }

        private static List<FullLengthConnectionPattern> PreferExistingFastener( FullLengthConnectionPattern existing, List<FullLengthConnectionPattern> originals )
        {
            List<FullLengthConnectionPattern> existingFasteners = originals.Where( x => x.FastenerDescription() == existing.FastenerDescription() ).ToList();
            if ( existingFasteners.Any() )
            {
                return existingFasteners;
            }
            return originals;
        }

        private static List<FullLengthConnectionPattern> PreferManufacturer( List<FullLengthConnectionPattern> originals, ConnectorVendorEnum fastenerVendor )
        {
            List<FullLengthConnectionPattern> fastenerManufacturer = originals.Where( x => x.IsValidFasteners( fastenerVendor ) ).ToList();
            if ( fastenerManufacturer.Any() )
            {
                return fastenerManufacturer;
            }
            return originals;
        }

        internal static ConnectionPossibilities FilterSelectedFullLength( ConnectionPossibilities results, FullLengthConnectionPattern fullLength, bool isUS )
        {
            ConnectionPossibilities filtered = results.Clone();
            // With no selected full-length pattern the capacity is 0.
            double fullLengthCapacity = ( fullLength != null ) ? fullLength.CalculateCapacity( isUS ) : 0;
            // The comparison is strict. For example, with a capacity of 500 a point with threshold
            // 400 is removed and one with threshold 500 is kept. A capacity of 0 removes only
            // negative thresholds.
            filtered.concentratedConnections.RemoveAll( x => x.activationThreshold < fullLengthCapacity );
            return filtered;
        }

        public static void GetLoadInfoForConnection( FactoredDOL max, IFullLengthConnection connection, ref int maxCalcLoad, ref int percentAllow, ref double maxLoadOnOCS )
        {
            FullLengthConnectionPattern pattern = connection as FullLengthConnectionPattern;
            double demand = max.value;
            // Unlike the concentrated case, the percentage here is taken against the DOL-adjusted
            // capacity. For example, value 300, capacity 400 and DOL 1.5 give maxLoadOnOCS 600 and
            // percentAllow 50.
            maxLoadOnOCS = pattern.CalculateCapacity( max.isUS ) * max.DOL(); // the max LBS that can be applied
            double percent = demand / maxLoadOnOCS * 100;
            // Results
            maxCalcLoad = (int)Math.Round( demand );
            percentAllow = (int)Math.Round( percent );
        }

        /// <summary>
        /// Two nulls count as identical. Otherwise identity rests only on ID, so two patterns with
        /// equal IDs match even if their other data differ.
        /// </summary>
        public static bool AreIdentical( IFullLengthConnection left, IFullLengthConnection right )
        {
            if ( left == null && right == null ) return true;
            if ( left == null ^ right == null ) return false; // means one of the objects is null and the other one is not.
            return left.ID() == right.ID();
        }
    }
}
