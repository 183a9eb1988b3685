/*
 * Holds the data shared by a fastener connection pattern: the fastener, ply thickness, member
 * depth range, capacities per locale, ply count and fastener sides. It also answers two filtering
 * questions about the pattern. IsPreferredConnection checks whether the fastener type matches a
 * named preference. IsValidFasteners applies a vendor check. ConcentratedConnectionPattern fills
 * these fields in its constructor.
 */
using AlveRen;
using System;

namespace QualaRio.Connections.Models
{
    [Serializable]
    internal class BasicConnectionPattern
    {
        internal enum Locale { US, CA }
        internal enum Plies
        {
            No = 0,
            OneSide = 1,
            BothSides = 2,
            SideLoad = 21
        }
        internal int id;
        internal string gid;
        internal ConnectionFastenerModel fastener;
        internal double plyThickness;
        internal double minMemberDepth;
        internal double maxMemberDepth;

        internal double capacityUS;
        internal double capacityCA;
        internal int plies;

        internal Plies fastenerSides;

        public int ID() => id;
        /// <summary>
        /// A missing fastener reads as an empty description, so comparisons by description still
        /// work instead of dereferencing null.
        /// </summary>
        public string FastenerDescription() => ( this.fastener != null ) ? this.fastener.Description : "";
        public Guid FastenerID() => ( this.fastener != null ) ? this.fastener.Guid : Guid.Empty;
        public bool IsPreferredConnection( string fastenerPreference )
        {
            // The preference is upper-cased first, so "nails", "Nails" and "NAILS" all select the
            // same branch; any other word matches nothing.
            switch ( fastenerPreference.ToUpper() )
            {
                case "NAILS":
                    // The "NAILS" preference covers four connection types, staples included.
                    return fastener.ConnectionType == ConnectionTypeEnum.NAIL || fastener.ConnectionType == ConnectionTypeEnum.COILED_NAIL || fastener.ConnectionType == ConnectionTypeEnum.FRAMING_NAIL || fastener.ConnectionType == ConnectionTypeEnum.STAPLE;
                case "BOLTS":
                    return fastener.ConnectionType == ConnectionTypeEnum.THROUGHBOLT;
                case "SCREWS":
                    return fastener.ConnectionType == ConnectionTypeEnum.SCREWS;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A missing fastener fails the check. Only screws are tested against the vendor. For
        /// example, a staple passes for any vendor, while a screw passes only when its Vendor
        /// equals fastenerManufacturer.
        /// </summary>
        internal bool IsValidFasteners( ConnectorVendorEnum fastenerManufacturer )
        {
            if ( fastener == null )
            {
                return false;
            }
            if ( fastener.ConnectionType != ConnectionTypeEnum.SCREWS ) // Not Screw, then is a valid fastener; we only verify screws
            {
                return true;
            }
            return fastener.Vendor == fastenerManufacturer;
        }
    }
}
