/*
 * Lists trim end choices, numbered by declaration order from 0 for the first entry.
 */
using System;
using LormeNix.TrussJoint;
using LormeNix.TrussJoint.Devices;

namespace LormeNix.Modifications
{
    [Serializable]
    public enum TrimEndType
    {
        MITEKTRIMMABLE_TYPE,
        KENTTRIMMABLE_TYPE,
        TRIMFIT_I_Block_16,
        I_JOIST_16_5,
        I_JOIST_18,
        I_Joist_30,
        SOLID_2X10,
        SOLID_2X12,
        ROMARO_ROMBLOCK_16,
        ROMARO_ROMBLOCK_30,
        SOLID_2X6,
        SOLID_2X8,
        /// <summary>
        /// The with-vertical-web entries are separate values, 12 and 13, not flags on the plain
        /// 2X10 and 2X12 entries at 6 and 7.
        /// </summary>
        SOLID_2X10_WITH_VERTICAL_WEB,
        SOLID_2X12_WITH_VERTICAL_WEB,
        // Part 167's floor default (no trim end): a new value.
        None
    }
}
