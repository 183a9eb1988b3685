/*
 * Holds roof and wall zone codes as integers whose bits combine. Interior is 0x1, exterior is 0x2,
 * corner is 0x4 and automatic is 0x8, and higher bits mark variants, so each combined member
 * equals the bitwise OR of its parts.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RoofZone
    {
        NoZone = 0,
        InteriorRoof = 0x0001,
        ExteriorRoof = 0x0002,
        /// <summary>
        /// The value is 0x1 | 0x2 = 0x3, so a test like (value &amp; ExteriorRoof) != 0 also holds
        /// for this member.
        /// </summary>
        CombinedExteriorInteriorRoof = 0x0003,
        CornerRoof = 0x0004,
        CombinedCornerInteriorRoof = 0x0005,
        CombinedCornerExteriorRoof = 0x0006,
        Automatic = 0x0008,
        AutomaticGable = 0x0009,
        AutomaticHip = 0x000A,
        InteriorWall = 0x0011,
        ExteriorWall = 0x0022,
        ExteriorRoofPrime = 0x0040,
        ExteriorCornerPrime = 0x0042,
        /// <summary>
        /// 0x0083 is 0x80 plus CombinedExteriorInteriorRoof's 0x03, so the two members differ only
        /// in that bit.
        /// </summary>
        CombinedInteriorExteriorRoof = 0x0083,
        CombinedInteriorCornerRoof = 0x0085,
        CombinedExteriorCornerRoof = 0x0086,
        ExteriorRoofSubN = 0x0102,
        ExteriorRoofSubR = 0x0202,
        CornerRoofSubR = 0x0204,
        ExteriorRoofSubE = 0x0402,
        CornerRoofSubE = 0x0404,
        InteriorRoofSubPrime = 0x0801,
        /// <summary>
        /// The high bit 0x8000 is set in every member from here to the end.
        /// </summary>
        Complement = 0x8000,
        InteriorRoofComplement = 0x8001,
        ExteriorRoofComplement = 0x8002,
        Zone1 = 0x8010,
        Zone1Prime = 0x8011,
        Zone2 = 0x8020,
        Zone3 = 0x8040
    }
}
