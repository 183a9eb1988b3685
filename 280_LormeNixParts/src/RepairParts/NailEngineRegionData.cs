/*
 * Groups the polygons, member lines and links for one repair connection into a value type, so
 * assigning or passing it copies the fields. UsableMemberRegion reads and writes whichever member
 * polygon the UseAlteredRegion flag selects.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.Parts.RepairParts
{
    public struct NailEngineRegionData
    {

        public Polygon2D PotentialRegion { get; set; }

        public Polygon2D Buffer1Region { get; set; }

        public Polygon2D Buffer2Region { get; set; }

        /// <summary>
        /// Set UseAlteredRegion before assigning here: with the flag false, the value goes to
        /// FullMemberPolygon and AlteredMemberPolygon is left unchanged.
        /// </summary>
        public Polygon2D UsableMemberRegion
        {
            get
            {
                if (UseAlteredRegion)
                    return AlteredMemberPolygon;
                else
                    return FullMemberPolygon;
            }
            set
            {
                if (UseAlteredRegion)
                    AlteredMemberPolygon = value;
                else
                    FullMemberPolygon = value;
            }
        }

        public Polygon2D AlteredMemberPolygon { get; set; }

        public Polygon2D FullMemberPolygon { get; set; }

        public bool UseAlteredRegion { get; set; }

        public LineCollection MemberLines { get; set; }

        /// <summary>
        /// Computed on each read from the Left entry of MemberLines; nothing is stored for it.
        /// </summary>
        public Line GrainLine
        {
            get
            {
                return MemberLines[LineLocn.Left];
            }
        }

        public Polygon2D RepairPoly { get; set; }

        public Member ConnectedMember { get; set; }

        public RepairConnection ReferenceConnection { get; set; }
    }
}
