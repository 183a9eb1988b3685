/*
 * Declares named integer values for connector options, fastener types, alignment, error codes and
 * joist species, with no logic. Most members have explicit integers, so reordering the
 * declarations leaves their numeric values unchanged, while editing the numbers does not. For most
 * of these enums the default value 0 is a named member, but not for SSTHGR_ALIGNMENT_ORIGIN.
 */
namespace NorreDex.Core
{
    /// <summary>
    /// Values run from 0 through 6 with no gaps.
    /// </summary>
    public enum SSTHGR_ANSITPI
    {
        SSTHGR_ANSITPI_NO = 0,
        SSTHGR_ANSITPI_YES = 1,
        SSTHGR_ANSITPI_DOUBLE = 2,
        SSTHGR_ANSITPI_ENDS = 3,
        SSTHGR_ANSITPI_INT = 4,
        SSTHGR_ANSITPI_ENDS14 = 5,
        SSTHGR_ANSITPI_INT14 = 6
    }
    /// <summary>
    /// Two numbering schemes share this enum: small codes 0 to 4, and a sparse range from 1000 to
    /// 9999.
    /// </summary>
    public enum SSTHGR_FASTENER_TYPE
    {
        /// <summary>
        /// Any Fastener
        /// </summary>
        SSTHGR_FASTENER_ANY = 0,

        /// <summary>
        /// Only 10d X 1.5 Nails
        /// </summary>
        SSTHGR_FASTENER_10D15 = 1,
        SSTHGR_FASTENER_10D = 2,

        /// <summary>
        /// Only 16d Nails
        /// </summary>
        SSTHGR_FASTENER_16D = 3,

        /// <summary>
        /// Only SDS Screws
        /// </summary>
        SSTHGR_FASTENER_SDS = 4,
        DALTATO_FASTENER_NAIL = 1000,
        DALTATO_FASTENER_BOLT = 2000,
        DALTATO_FASTENER_SCREW = 3000,
        /// <summary>
        /// 3100 and 3200 lie between SCREW at 3000 and ANCHOR at 4000, so integer division by 1000
        /// gives 3 for all three screw members.
        /// </summary>
        DALTATO_FASTENER_SCREW_SD = 3100,
        DALTATO_FASTENER_SCREW_SDS = 3200,
        DALTATO_FASTENER_ANCHOR = 4000,
        DALTATO_FASTENER_OTHER = 9999,

    };
    /// <summary>
    /// No member is 0, so default(SSTHGR_ALIGNMENT_ORIGIN) and an unassigned field hold a value
    /// with no name.
    /// </summary>
    public enum SSTHGR_ALIGNMENT_ORIGIN
    {
        SSTHGR_ALIGNMENT_TOP = 1,
        SSTHGR_ALIGNMENT_BOTTOM = 2
    };
    public enum SSTHGR_ALIGNMENT_DIRECTION
    {
        /// <summary>
        /// NONE is 0, so a default or unassigned value reads as NONE.
        /// </summary>
        SSTHGR_ALIGNMENT_NONE = 0,
        SSTHGR_ALIGNMENT_UP = 1,
        SSTHGR_ALIGNMENT_DOWN = 2
    };
    /// <summary>
    /// Back block option
    /// </summary>
    public enum SSTHGR_BACKBLOCK
    {
        SSTHGR_BACKBLOCK_NO = 0,
        SSTHGR_BACKBLOCK_YES = 1
    }
    /// <summary>
    /// Concealed flange option
    /// </summary>
    public enum SSTHGR_CONCEALED_FLANGE
    {
        /// <summary>
        /// ANY is 0 and NO is 1, so unlike SSTHGR_BACKBLOCK and SSTHGR_LEDGER these values do not
        /// line up with a 0/1 flag.
        /// </summary>
        SSTHGR_CONCEALED_FLANGE_ANY = 0,
        SSTHGR_CONCEALED_FLANGE_NO = 1,
        SSTHGR_CONCEALED_FLANGE_YES = 2
    }

    /// <summary>
    /// Ledger option
    /// </summary>
    public enum SSTHGR_LEDGER
    {
        SSTHGR_LEDGER_NO = 0,
        SSTHGR_LEDGER_YES = 1
    }

    /// <summary>
    /// Connector error codes
    /// </summary>
    public enum DALTATOConnectorError
    {
        /// <summary>
        /// Zero means no error and every other code is negative.
        /// </summary>
        DALTATO_ERROR_NONE = 0,
        DALTATO_ERROR_BUILDING = -1,
        DALTATO_HGR_ERROR_LOAD = -2,
        DALTATO_HGR_ERROR_UPLIFT = -3,
        DALTATO_HGR_ERROR_HEADER = -4,
        DALTATO_HGR_ERROR_JOIST = -5,
        DALTATO_HGR_ERROR_SKEW = -6,
        DALTATO_HGR_ERROR_SLOPE = -7,
        DALTATO_HGR_ERROR_TF = -8,
        DALTATO_HGR_ERROR_ANSITPI = -9,
        /// <summary>
        /// Every member from -10 onward carries OpenApiIgnoreEnum, while -1 through -9 do not.
        /// </summary>
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_STYLE = -10,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_SORT = -11,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_KING = -12,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_FASTENER = -13,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_COMBINATION = -14,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_OFFSET_LARGE = -15,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_TOP_FLANGE = -16,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_MULTI_JOISTS = -17,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_JOIST_TRUSS = -18,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_VA_HEADER_MATERIAL = -19,
        /// <summary>
        /// The alternative codes start at -101 and skip -111 and -112, so those two integers have
        /// no named member.
        /// </summary>
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_STYLE = -101,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_FASTENER = -102,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_CONCEALED = -103,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_WEBSTIFFENERS = -104,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_SERIES = -105,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_TFOS = -106,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_TFSL = -107,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_TFOC = -108,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SLOPE = -109,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SKEW = -110,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_UPLIFT = -113,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_LOAD = -114,
        [OpenApiIgnoreEnum]
        DALTATO_HGR_ERROR_ALTERNATIVE_VERT_ALIG = -115
    }

    /// <summary>
    /// Enum for flush option
    /// </summary>
    public enum FlushOption
    {
        /// <summary>
        /// No explicit values: TOP is 0 and BOTTOM is 1, so inserting a member before BOTTOM would
        /// renumber it.
        /// </summary>
        TOP,
        BOTTOM
    }

    /// <summary>
    /// Enum for joist species.
    /// </summary>
    public enum JoistSelectorSpecies
    {
        /// <summary>
        /// JSS_None, at 0, is what a default or unassigned value reads as.
        /// </summary>
        JSS_None = 0,
        JSS_DouglasFir = 1,
        JSS_SouthernPine = 2,
        JSS_SprucePineFir = 3
    }
}
