/*
 * Display-line IDs for brickwork: five switchless color entries on bits 0 to 4, and a colorless
 * BrickworkSwitch that groups the outside and inside lines by name.
 */
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public enum BrickworkLineID : int
    {
        [NoSwitch,
        LocDisplayName(Strings.ID.BRICKWORK_PLAN_COLOR)]
        BrickworkPlanColor = 0x01,

        [NoSwitch,
        LocDisplayName(Strings.ID.BRICKWORK_STARTING_COURSE_COLOR)]
        StartingBrickColor = 0x02,

        [NoSwitch,
        LocDisplayName(Strings.ID.BRICKWORK_ODD_BRICK_COURSE_COLOR)]
        OddBrickColor = 0x04,

        [NoSwitch,
        LocDisplayName(Strings.ID.BRICKWORK_MORTAR_COURSE_COLOR)]
        MortarColor = 0x08,

        [NoSwitch,
        LocDisplayName(Strings.ID.BRICKWORK_3DMODEL_COLOR)]
        Brickwork3DColor = 0x10,

        /// <summary>
        /// 32 | 64 | 128 = 224: the switch holds its own bit 5 plus the BrickworkOutside (64) and
        /// BrickworkInside (128) bits, so its value contains both lines it lists.
        /// </summary>
        [NoColor, ValidViewType(ViewType.ModeledWallElevationView | ViewType.PlanView | ViewType.ModeledWallElevationLabelView),
        LocDisplayName(Strings.ID.BRICKWORK_SWITCH),
        SlaveLineIDs(typeof(BrickworkLineID), new string[] { "BrickworkOutside", "BrickworkInside" })]
        BrickworkSwitch = 0x01 << 5 | 0x01 << 6 | 0x01 << 7,

        [NoSwitch, NoColor]
        BrickworkOutside = 0x01 << 6,

        [NoSwitch, NoColor]
        BrickworkInside = 0x01 << 7,
    }
}
