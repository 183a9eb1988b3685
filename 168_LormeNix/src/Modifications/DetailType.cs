using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Defines various ribbon and ribbon-block type details.
    /// </summary>
    public enum DetailType
    {
        /// <summary>
        /// Undefined detail type
        /// </summary>
        INVALID_DETAIL = -1,
        /// <summary>
        /// Top ribbon detail
        /// </summary>
        TOPRIBBON = 0,
        /// <summary>
        /// Double ribbon detail
        /// </summary>
        DBLRIBBON = 1,
        /// <summary>
        /// No ribbon detail; only top chord blocking.
        /// </summary>
        NORIBBON = 2,
        /// <summary>
        /// Fixed value 3; the explicit numbers in this enum must not change because other code may
        /// store or compare them as integers.
        /// </summary>
        FIRECUT = 3,
        /// <summary>
        /// Top ribbon and top chord blocking, each supporting one another.
        /// </summary>
        TOPBRG = 4,
        /// <summary>
        /// Top ribbon and top chord blocking, each independent from one another.
        /// </summary>
        TOPBRGNOEV = 5,
        /// <summary>
        /// Value 6 sits between the two top-bearing variants and the heel blocking detail;
        /// inserting members here would shift nothing only because values are explicit.
        /// </summary>
        TOPBRGNOEVBLK = 6,
        /// <summary>
        /// Top chord blocking (with ribbon) at heel.
        /// </summary>
        TOPBRGBLOCK = 7,
        /// <summary>
        /// Trimmable end detail.
        /// </summary>
        TRIMMABLEEND = 8,
        /// <summary>
        /// Rafter cut end detail.
        /// </summary>
        RAFTERCUT = 9,
        /// <summary>
        /// Balcony end detail.
        /// </summary>
        BALCONY = 10,
        /// <summary>
        /// Vertical chase detail.
        /// </summary>
        VERT = 11,
        /// <summary>
        /// Value 12 follows the single vertical chase detail; keep it adjacent to VERT for any code
        /// that tests ranges.
        /// </summary>
        MULTVERTS = 12,
        /// <summary>
        /// Top chord duct detail.
        /// </summary>
        DUCT = 13,
        /// <summary>
        /// Top chord pocket detail.
        /// </summary>
        POCKET = 14,
        /// <summary>
        /// Top chord filler detail.
        /// </summary>
        POCKETFILLER = 15,
        /// <summary>
        /// Bearing counterweight detail.
        /// </summary>
        BCHOLDBACK = 16,
        /// <summary>
        /// No detail type; not a valid detail.
        /// </summary>
        NODETAILTYPE = 17,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Parallel,
    }
}
