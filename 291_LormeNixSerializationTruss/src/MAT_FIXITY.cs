/*
 * Material fixity bits held in a uint, one bit per constraint from 0x01 to 0x800, plus named
 * unions of those bits.
 */
namespace LormeNix.Serialization.Truss
{
    public enum MAT_FIXITY : uint
    {
        FIX_NONE = 0x00U,
        FIX_DEPTH = 0x01U,
        FIX_SPECIES = 0x02U,
        FIX_GRADE = 0x04U,
        FIX_WIDTH = 0x08U,
        MAX_DEPTH = 0x10U,
        MAX_WIDTH = 0x20U,
        MIN_DEPTH = 0x40U,
        MIN_WIDTH = 0x80U,
        FIX_EDGEWISE = 0x100U,
        FIX_FLATWISE = 0x200U,
        FIX_CONDITION = 0x400U,
        FIX_TREATMENT = 0x800U,

        FIX_SPECIES_GRADE = FIX_SPECIES | FIX_GRADE, 
        FIX_SIZE = FIX_DEPTH | FIX_WIDTH, 
        /// <summary>
        /// Equals 0x0F: species, grade, depth and width only.
        /// </summary>
        FIX_ALL = FIX_SPECIES | FIX_GRADE | FIX_SIZE,
        MAX_SIZES       = MAX_WIDTH | MAX_DEPTH,
        MIN_SIZES       = MIN_WIDTH | MIN_DEPTH,
        /// <summary>
        /// DEPTH_SET is 0x51 and WIDTH_SET is 0xA8; each covers the fixed, minimum and maximum bits
        /// of one dimension.
        /// </summary>
        DEPTH_SET       = FIX_DEPTH | MIN_DEPTH | MAX_DEPTH,
        WIDTH_SET       = FIX_WIDTH | MIN_WIDTH | MAX_WIDTH,
        FIX_ORIENT      = FIX_EDGEWISE | FIX_FLATWISE,
    }
}
