namespace NorreDex.Core
{
    /// <summary>
    /// Member material. The numbers are stored in the data files (size material ids and the header
    /// materials of a load case), so they keep the values of the hanger library's own enum.
    /// </summary>
    public enum SSTHGR_MATL
    {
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
        SSTHGR_MATL_WALL_DF_ROCK_1 = 53,
        SSTHGR_MATL_WALL_SPF_ROCK_1 = 54,
        SSTHGR_MATL_WALL_DF_PLY_FLUSH = 55,
        SSTHGR_MATL_WALL_SPF_PLY_FLUSH = 56,
        SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH = 57,
        SSTHGR_MATL_WALL_SPF_ROCK_1_FLUSH = 58,
        SSTHGR_MATL_WALL_DF_ROCK_1_FLUSH_STUD = 59,
        SSTHGR_MATL_WALL_SPF_ROCK_1_FLUSH_STUD = 60,
        SSTHGR_MATL_WALL_DF_ROCK_2 = 61,
        SSTHGR_MATL_WALL_SPF_ROCK_2 = 62,
        SSTHGR_MATL_WALL_DF_ROCK_2_FLUSH = 63,
        SSTHGR_MATL_WALL_SPF_ROCK_2_FLUSH = 64,
        SSTHGR_MATL_WALL_DF_ROCK_2_FLUSH_STUD = 65,
        SSTHGR_MATL_WALL_SPF_ROCK_2_FLUSH_STUD = 66
    }

    /// <summary>
    /// Hanger style. ANY (0) leaves the style open; the US selector takes the angled styles and
    /// the Canadian one the SSIC15 styles as its own.
    /// </summary>
    public enum SSTHGR_STYLE
    {
        SSTHGR_STYLE_ANY = 0,
        SSTHGR_STYLE_FACE = 1,
        SSTHGR_STYLE_TF = 2,
        SSTHGR_STYLE_VA = 3,
        SSTHGR_STYLE_DA = 4,
        SSTHGR_STYLE_IA = 5,
        SSTHGR_STYLE_SSIC15_FACE = 6,
        SSTHGR_STYLE_SSIC15_TOP = 7,
        SSTHGR_STYLE_SSIC15_CUSTOM = 8
    }

    public enum SSTHGR_SORT
    {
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

    /// <summary>
    /// Top flange offset connection
    /// </summary>
    public enum SSTHGR_TFOC
    {
        SSTHGR_TFOC_NONE = 0,
        SSTHGR_TFOC_CLOSED = 1,
        SSTHGR_TFOC_OPEN = 2
    }

    /// <summary>
    /// Top flange skewed length side
    /// </summary>
    public enum SSTHGR_TFSL
    {
        SSTHGR_TFSL_NONE = 0,
        SSTHGR_TFSL_LEFT = 1,
        SSTHGR_TFSL_RIGHT = 2
    }

    /// <summary>
    /// Top flange offset side
    /// </summary>
    public enum SSTHGR_TFOS
    {
        SSTHGR_TFOS_NONE = 0,
        SSTHGR_TFOS_LEFT = 1,
        SSTHGR_TFOS_RIGHT = 2
    }

    public enum SSTHGR_SLOPE
    {
        SSTHGR_SLOPE_NONE = 0,
        SSTHGR_SLOPE_UP = 1,
        SSTHGR_SLOPE_DOWN = 2
    }

    public enum SSTHGR_SKEW
    {
        SSTHGR_SKEW_NONE = 0,
        SSTHGR_SKEW_LEFT = 1,
        SSTHGR_SKEW_RIGHT = 2
    }

    public enum SSTHGR_NOTES
    {
        SSTHGR_NOTE_NONE = 0,
        SSTHGR_NOTE_WSR = 1
    }

    /// <summary>
    /// Member flags for the member size listing: the header and joist bits of the size table's
    /// flag (QuareNix.Size.SizeFlag). Headers are listed at 90 degrees only, joists at all angles.
    /// </summary>
    public static class SSTHGR_MEMBER_ANGLES
    {
        public const int SSTHGR_MEMBER_ANGLES_90 = (int)QuareNix.Size.SizeFlag.SIZE_FLAG_HEADER;
        public const int SSTHGR_MEMBER_ANGLES_ALL = (int)QuareNix.Size.SizeFlag.SIZE_FLAG_JOIST;
    }
}
