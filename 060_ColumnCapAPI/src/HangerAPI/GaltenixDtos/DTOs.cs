/*
 * Plain data contracts for a hanger-selection request and its results. FlushRequestDto is the root
 * of a tree of option, member, load, angle, design and filter objects.
 * GaltenixRequestReflectionMapper walks that tree, copies numbers and strings to target properties
 * of the same name, and maps each enum by member name with a numeric fallback, so property and
 * enum member names here act as a contract with the target types. Most enums here use 0 for their
 * NONE, NO or ANY member, which is what an unset property holds. The output side holds a list of
 * result groups, each with one status and a list of candidate rows.
 */
using System;
using System.Collections.Generic;
using GalraRen.Enums;

namespace ColumnCapAPI.HangerAPI.SimpsonDtos
{
    /// <summary>
    /// Abstract, so only a concrete request such as FlushRequestDto is built. The mapper always
    /// copies the enum properties, even when they hold 0, while DesignInformations and Filters are
    /// copied only when non-null.
    /// </summary>
    [Serializable]
    public abstract class RequestDto
    {
        public SSTHGR_STYLE Style { get; set; }
        public SSTHGR_FASTENER_TYPE FastenerType { get; set; }
        public SSTHGR_CONCEALED_FLANGE Concealed { get; set; }
        /// <summary>
        /// Manufacturer and BuildingCode use enums from GalraRen.Enums rather than this namespace,
        /// and the mapper resolves the target enums by those same full names.
        /// </summary>
        public DALTATO_MANUFACTURER Manufacturer { get; set; }
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }
        /// <summary>
        /// Member names mirror DaltatoHgrOut6Dto fields such as msrp, ici and load; 0 means no
        /// sort.
        /// </summary>
        public SSTHGR_SORT Sort { get; set; }
        public SSTHGR_LEDGER Ledger { get; set; }
        public DesignInformationsDto DesignInformations { get; set; }
        public FiltersDto Filters { get; set; }
    }

    /// <summary>
    /// Root object given to GaltenixRequestReflectionMapper.ToGaltenixFlushRequest.
    /// </summary>
    [Serializable]
    public class FlushRequestDto : RequestDto
    {
        /// <summary>
        /// Only flush requests carry this setting, and the mapper writes it after the base request
        /// enums.
        /// </summary>
        public SSTHGR_ANSITPI ANSITPI { get; set; }
        public HangerOptionsDto HangerOptions { get; set; }
        /// <summary>
        /// One carrying member, while CarriedMembers may list several. Null entries in that list
        /// are dropped by the mapper rather than copied, so the mapped list can be shorter.
        /// </summary>
        public FlushCarryingDto CarryingMember { get; set; }
        public List<JoistCarriedDto> CarriedMembers { get; set; }
        /// <summary>
        /// Copied only when non-empty, so null and "" both leave the target's own default in place.
        /// </summary>
        public string FlushOption { get; set; }
    }

    [Serializable]
    public class HangerOptionsDto
    {
        /// <summary>
        /// A null TopFlangeOptions still yields an empty target HangerOptions object, because the
        /// wrapper itself is mapped whenever it is non-null.
        /// </summary>
        public TopFlangeOptionsDto TopFlangeOptions { get; set; }
    }

    [Serializable]
    public class TopFlangeOptionsDto
    {
        public SSTHGR_TFOC TopFlangeOpenClosedType { get; set; }
        /// <summary>
        /// Each Type enum and its angle are copied independently, so an angle value is sent even
        /// when its type is NONE.
        /// </summary>
        public double TopFlangeOpenClosedAngle { get; set; }
        public SSTHGR_TFSL TopFlangeSlopedDownType { get; set; }
        public double TopFlangeSlopedDownAngle { get; set; }
        public SSTHGR_TFOS TopFlangeOffset { get; set; }
    }

    /// <summary>
    /// Fields shared by carrying and carried members. The mapper copies these four separately in
    /// MapFlushCarrying and MapJoistCarried, so a change here needs both updated.
    /// </summary>
    [Serializable]
    public abstract class MemberModelDto
    {
        public SSTHGR_MATL Material { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }
        public int Ply { get; set; }
    }

    [Serializable]
    public class FlushCarryingDto : MemberModelDto
    {
        /// <summary>
        /// Extra carrying-member values, copied as int or double to target properties of the same
        /// name; TopChord is a plain int, not an enum.
        /// </summary>
        public int TopChordPly { get; set; }
        public double KingHeight { get; set; }
        public double KingWidth { get; set; }
        public int TopChord { get; set; }
    }

    [Serializable]
    public class JoistCarriedDto : MemberModelDto
    {
        /// <summary>
        /// Both are optional; when null, the target joist keeps whatever its constructor set.
        /// </summary>
        public MemberLoadDto Loads { get; set; }
        public AngleOptionsDto Angle { get; set; }
    }

    [Serializable]
    public class MemberLoadDto
    {
        /// <summary>
        /// Whole numbers, converted to the target property's numeric type by Convert.ChangeType.
        /// </summary>
        public int Load { get; set; }
        public int Uplift { get; set; }
    }

    [Serializable]
    public class AngleOptionsDto
    {
        public SSTHGR_SKEW SkewType { get; set; }
        public double SkewAngle { get; set; }
        public SSTHGR_SLOPE SlopeType { get; set; }
        public double SlopeAngle { get; set; }
    }

    [Serializable]
    public class DesignInformationsDto
    {
        /// <summary>
        /// Duration choices are plain ints rather than enums, so they are copied by number with no
        /// name matching.
        /// </summary>
        public int DownloadDurationType { get; set; }
        public int UpliftLoadDurationType { get; set; }
    }

    [Serializable]
    public class FiltersDto
    {
        /// <summary>
        /// Sizes are doubles like the member sizes. Series and Model are copied as they are, and
        /// null is written as null.
        /// </summary>
        public double Width { get; set; }
        public double Depth { get; set; }

        /// <summary>
        /// Aligned to SSTHGR_WEB_STIFFENER:
        /// 0 -> SSTHGR_WS_FREE, 1 -> SSTHGR_WS_IMPOSED, 2 -> SSTHGR_WS_EXEMPT
        /// </summary>
        public SSTHGR_WEB_STIFFENER WebStiffeners { get; set; }

        public string Series { get; set; }
        public string Model { get; set; }
    }

    // ---------------- Outputs ----------------

    [Serializable]
    public class HangerOutputDto
    {
        /// <summary>
        /// Starts as an empty list, so results can be appended without a null check.
        /// </summary>
        public List<HangerResultsDto> ResultList { get; set; } = new List<HangerResultsDto>();
    }

    [Serializable]
    public class DALTATOConnectorStatusDto
    {
        /// <summary>
        /// Code holds a DALTATOConnectorError value. IsAlternative is a separate flag kept
        /// alongside it, even though that enum also has its own ALTERNATIVE members.
        /// </summary>
        public string Text { get; set; }
        public DALTATOConnectorError Code { get; set; }
        public string ErrorName { get; set; }
        public bool IsAlternative { get; set; }
    }

    [Serializable]
    public class HangerResultsDto
    {
        public DALTATOConnectorStatusDto Status { get; set; }
        /// <summary>
        /// Starts empty, like ResultList.
        /// </summary>
        public List<DaltatoHgrOut6Dto> Outputs { get; set; } = new List<DaltatoHgrOut6Dto>();
        public string errors { get; set; }
    }

    [Serializable]
    public class DaltatoHgrOut6Dto
    {
        /// <summary>
        /// One candidate row. Sizes and msrp are doubles, while quantities and load values are
        /// ints. The top flange and joist nails are single quantity-and-type pairs, while hNailQty
        /// and hNailType are arrays.
        /// </summary>
        public string modelID { get; set; }
        public SSTHGR_BACKBLOCK backBlock { get; set; }
        public string spec { get; set; }
        public double msrp { get; set; }
        public int ici { get; set; }
        public int uplift { get; set; }
        public int load { get; set; }
        public int tfNailQty { get; set; }
        public DALTATO_NAIL tfNailType { get; set; }
        public int jNailQty { get; set; }
        public DALTATO_NAIL jNailType { get; set; }
        public int[] hNailQty { get; set; }
        public DALTATO_NAIL[] hNailType { get; set; }
        /// <summary>
        /// Holds both free-text notes and a separate single SSTHGR_NOTES value.
        /// </summary>
        public List<string> notes { get; set; }
        public SSTHGR_NOTES note { get; set; }
        public double tfSize { get; set; }
        public double bSize { get; set; }
        public double hSize { get; set; }
        public double wSize { get; set; }
        public bool fastenersProvided { get; set; }

        /// <summary>
        /// Three further strings kept apart from modelID and spec.
        /// </summary>
        public string catalog { get; set; }
        public string model { get; set; }
        public string modelSpec { get; set; }
    }

    [Serializable]
    public enum DALTATOConnectorError
    {
        /// <summary>
        /// Negative codes are errors and 0 is none. -1 is the building code, -2 to -19 cover
        /// specific hanger inputs, and -101 to -115 are the ALTERNATIVE variants.
        /// </summary>
        DALTATO_HGR_ERROR_ALTERNATIVE_VERT_ALIG = -115,
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_LOAD = -114,
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_UPLIFT = -113,
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SKEW = -110,
        DALTATO_HGR_ERROR_ALTERNATIVE_JOIST_SLOPE = -109,
        DALTATO_HGR_ERROR_ALTERNATIVE_TFOC = -108,
        DALTATO_HGR_ERROR_ALTERNATIVE_TFSL = -107,
        DALTATO_HGR_ERROR_ALTERNATIVE_TFOS = -106,
        DALTATO_HGR_ERROR_ALTERNATIVE_SERIES = -105,
        DALTATO_HGR_ERROR_ALTERNATIVE_WEBSTIFFENERS = -104,
        DALTATO_HGR_ERROR_ALTERNATIVE_CONCEALED = -103,
        DALTATO_HGR_ERROR_ALTERNATIVE_FASTENER = -102,
        DALTATO_HGR_ERROR_ALTERNATIVE_STYLE = -101,
        DALTATO_HGR_ERROR_VA_HEADER_MATERIAL = -19,
        DALTATO_HGR_ERROR_VA_JOIST_TRUSS = -18,
        DALTATO_HGR_ERROR_VA_MULTI_JOISTS = -17,
        DALTATO_HGR_ERROR_VA_TOP_FLANGE = -16,
        DALTATO_HGR_ERROR_VA_OFFSET_LARGE = -15,
        DALTATO_HGR_ERROR_VA_COMBINATION = -14,
        DALTATO_HGR_ERROR_FASTENER = -13,
        DALTATO_HGR_ERROR_KING = -12,
        DALTATO_HGR_ERROR_SORT = -11,
        DALTATO_HGR_ERROR_STYLE = -10,
        DALTATO_HGR_ERROR_ANSITPI = -9,
        DALTATO_HGR_ERROR_TF = -8,
        DALTATO_HGR_ERROR_SLOPE = -7,
        DALTATO_HGR_ERROR_SKEW = -6,
        DALTATO_HGR_ERROR_JOIST = -5,
        DALTATO_HGR_ERROR_HEADER = -4,
        DALTATO_HGR_ERROR_UPLIFT = -3,
        DALTATO_HGR_ERROR_LOAD = -2,
        DALTATO_ERROR_BUILDING = -1,
        DALTATO_ERROR_NONE = 0
    }

    [Serializable]
    public enum SSTHGR_ANSITPI
    {
        /// <summary>
        /// The mapper matches enum members by name first. Renaming a member here therefore changes
        /// its mapping to the numeric fallback, which only works if the numbers still line up with
        /// the target.
        /// </summary>
        SSTHGR_ANSITPI_NO = 0,
        SSTHGR_ANSITPI_YES = 1,
        SSTHGR_ANSITPI_DOUBLE = 2,
        SSTHGR_ANSITPI_ENDS = 3,
        SSTHGR_ANSITPI_INT = 4,
        SSTHGR_ANSITPI_ENDS14 = 5,
        SSTHGR_ANSITPI_INT14 = 6
    }

    [Serializable]
    public enum SSTHGR_BACKBLOCK
    {
        SSTHGR_BACKBLOCK_NO = 0,
        SSTHGR_BACKBLOCK_YES = 1
    }

    [Serializable]
    public enum SSTHGR_CONCEALED_FLANGE
    {
        SSTHGR_CONCEALED_FLANGE_ANY = 0,
        SSTHGR_CONCEALED_FLANGE_NO = 1,
        SSTHGR_CONCEALED_FLANGE_YES = 2
    }

    [Serializable]
    public enum SSTHGR_FASTENER_TYPE
    {
        /// <summary>
        /// Two ranges share this enum: 1 to 4 for the SSTHGR_ members and four-digit values from
        /// 1000 to 9999 for the DALTATO_ members, with 0 meaning any.
        /// </summary>
        SSTHGR_FASTENER_ANY = 0,
        SSTHGR_FASTENER_10D15 = 1,
        SSTHGR_FASTENER_10D = 2,
        SSTHGR_FASTENER_16D = 3,
        SSTHGR_FASTENER_SDS = 4,
        DALTATO_FASTENER_NAIL = 1000,
        DALTATO_FASTENER_BOLT = 2000,
        DALTATO_FASTENER_SCREW = 3000,
        DALTATO_FASTENER_SCREW_SD = 3100,
        DALTATO_FASTENER_SCREW_SDS = 3200,
        DALTATO_FASTENER_ANCHOR = 4000,
        DALTATO_FASTENER_OTHER = 9999
    }

    [Serializable]
    public enum SSTHGR_LEDGER
    {
        SSTHGR_LEDGER_NO = 0,
        SSTHGR_LEDGER_YES = 1
    }

    [Serializable]
    public enum SSTHGR_MATL
    {
        /// <summary>
        /// Values skip some numbers, for example 10 and 27 to 39. If the mapper falls back to
        /// numbers, an unlisted number still converts but names no member.
        /// </summary>
        SSTHGR_MATL_NONE = 0,
        SSTHGR_MATL_SAWN_DF = 1,
        SSTHGR_MATL_SAWN_HF = 2,
        SSTHGR_MATL_SAWN_SP = 3,
        SSTHGR_MATL_SAWN_SPF = 4,
        SSTHGR_MATL_TRUSS_DF = 5,
        SSTHGR_MATL_TRUSS_HF = 6,
        SSTHGR_MATL_TRUSS_SP = 7,
        SSTHGR_MATL_TRUSS_SPF = 8,
        SSTHGR_MATL_GLULAM_DFSP = 9,
        SSTHGR_MATL_IJOIST_DF = 11,
        SSTHGR_MATL_LSL = 12,
        SSTHGR_MATL_LVL_DFSP = 13,
        SSTHGR_MATL_PSL = 14,
        SSTHGR_MATL_MASONRY = 15,
        SSTHGR_MATL_MASONRY_TOW = 16,
        SSTHGR_MATL_IJOIST_SPF = 19,
        SSTHGR_MATL_GLULAM_SPF = 20,
        SSTHGR_MATL_LVL_SPF = 21,
        SSTHGR_MATL_TLDF = 22,
        SSTHGR_MATL_TLSF = 23,
        SSTHGR_MATL_CONCRETE = 24,
        SSTHGR_MATL_FTDF = 25,
        SSTHGR_MATL_FTSPF = 26,
        SSTHGR_MATL_IJOIST_DF_1125 = 40,
        SSTHGR_MATL_IJOIST_DF_1250 = 41,
        SSTHGR_MATL_IJOIST_DF_1313 = 42,
        SSTHGR_MATL_IJOIST_DF_1375 = 43,
        SSTHGR_MATL_IJOIST_DF_1500 = 44,
        SSTHGR_MATL_IJOIST_SPF_1500 = 45,
        SSTHGR_MATL_DALTATO = 50,
        SSTHGR_MATL_WALL_DF_PLY = 51,
        SSTHGR_MATL_WALL_SPF_PLY = 52,
        SSTHGR_MATL_WALL_DF_ROCK = 53,
        SSTHGR_MATL_WALL_SPF_ROCK = 54,
        SSTHGR_MATL_WALL_DF_PLY_FLUSH = 55,
        SSTHGR_MATL_WALL_SPF_PLY_FLUSH = 56,
        SSTHGR_MATL_WALL_DF_ROCK_FLUSH = 57,
        SSTHGR_MATL_WALL_SPF_ROCK_FLUSH = 58,
        SSTHGR_MATL_WALL_DF_ROCK_FLUSH_STUD = 59,
        SSTHGR_MATL_WALL_SPF_ROCK_FLUSH_STUD = 60
    }

    [Serializable]
    public enum SSTHGR_NOTES
    {
        SSTHGR_NOTE_NONE = 0,
        SSTHGR_NOTE_WSR = 1
    }

    [Serializable]
    public enum SSTHGR_SKEW
    {
        SSTHGR_SKEW_NONE = 0,
        SSTHGR_SKEW_LEFT = 1,
        SSTHGR_SKEW_RIGHT = 2
    }

    [Serializable]
    public enum SSTHGR_SLOPE
    {
        SSTHGR_SLOPE_NONE = 0,
        SSTHGR_SLOPE_UP = 1,
        SSTHGR_SLOPE_DOWN = 2
    }

    [Serializable]
    public enum SSTHGR_SORT
    {
        /// <summary>
        /// Every member from 1 to 12 names a sort key; 0 leaves results unsorted.
        /// </summary>
        SSTHGR_SORT_NONE = 0,
        SSTHGR_SORT_MODEL = 1,
        SSTHGR_SORT_WSIZE = 2,
        SSTHGR_SORT_HSIZE = 3,
        SSTHGR_SORT_BSIZE = 4,
        SSTHGR_SORT_TFSIZE = 5,
        SSTHGR_SORT_HNAIL = 6,
        SSTHGR_SORT_JNAIL = 7,
        SSTHGR_SORT_TFNAIL = 8,
        SSTHGR_SORT_LOAD = 9,
        SSTHGR_SORT_UPLIFT = 10,
        SSTHGR_SORT_ICI = 11,
        SSTHGR_SORT_MSRP = 12
    }

    [Serializable]
    public enum SSTHGR_STYLE
    {
        /// <summary>
        /// 0 accepts any style, 1 face and 2 top flange.
        /// </summary>
        SSTHGR_STYLE_ANY = 0,
        SSTHGR_STYLE_FACE = 1,
        SSTHGR_STYLE_TF = 2
    }

    [Serializable]
    public enum SSTHGR_TFOC
    {
        SSTHGR_TFOC_NONE = 0,
        SSTHGR_TFOC_CLOSED = 1,
        SSTHGR_TFOC_OPEN = 2
    }

    [Serializable]
    public enum SSTHGR_TFOS
    {
        SSTHGR_TFOS_NONE = 0,
        SSTHGR_TFOS_LEFT = 1,
        SSTHGR_TFOS_RIGHT = 2
    }

    [Serializable]
    public enum SSTHGR_TFSL
    {
        SSTHGR_TFSL_NONE = 0,
        SSTHGR_TFSL_LEFT = 1,
        SSTHGR_TFSL_RIGHT = 2
    }

    [Serializable]
    public enum SSTHGR_WEB_STIFFENER
    {
        /// <summary>
        /// The mapper sends this to a nested target enum, resolved through a full name containing a
        /// plus sign.
        /// </summary>
        SSTHGR_WS_FREE = 0,
        SSTHGR_WS_IMPOSED = 1,
        SSTHGR_WS_EXEMPT = 2
    }

}
