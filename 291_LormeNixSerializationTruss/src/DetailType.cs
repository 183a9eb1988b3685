/*
 * Detail kinds for truss ends plus a separate heel-detail enum, each stored as an integer.
 */
namespace LormeNix.Serialization.Truss
{
    public enum DetailType
    {
        /// <summary>
        /// -1 marks an invalid detail. TOPRIBBON starts the valid run at 0, so BCHOLDBACK is 16 and
        /// NODETAILTYPE is 17.
        /// </summary>
        INVALID_DETAIL = -1,
        TOPRIBBON = 0,
        DBLRIBBON,
        NORIBBON,
        FIRECUT,
        TOPBRG,
        TOPBRGNOEV,
        TOPBRGNOEVBLK,
        TOPBRGBLOCK,
        TRIMMABLEEND,
        RAFTERCUT,
        BALCONY,
        VERT,
        MULTVERTS,
        DUCT,
        POCKET,
        POCKETFILLER,
        BCHOLDBACK, //Four separate BC Sloped Bearer details are combined into a single detail
        NODETAILTYPE
    }

    public enum DetailedHeelType
    {
        /// <summary>
        /// Default is 6101 and the rest count up from it, so Wedge is 6102 and VerticalWeb is 6109.
        /// </summary>
        Default = 6101,
        Wedge,
        TopMember,
        BottomMember,
        TopWeb,
        BottomWeb,
        EndWeb,
        EndOnly,
        VerticalWeb,
    }

}
