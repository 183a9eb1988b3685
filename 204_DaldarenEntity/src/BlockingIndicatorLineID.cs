/*
 * Flags enum of display-line IDs for the blocking indicator: one switchable parent valid in
 * modeled wall elevation views and four children with no switch or color, tied to it by the name
 * strings in SlaveLineIDs.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using System;

namespace Daldaren.Entity
{
    [Flags]
    public enum BlockingIndicatorLineID : int
    {
        /// <summary>
        /// Each child value is the parent bit 16 plus one low bit, e.g. LoadBearing_Field below is
        /// 16 + 4 = 20, so a flag test for BlockingIndicator also succeeds on every child.
        /// </summary>
        [NoSwitch, NoColor]
        BlockingIndicator_LoadBearing_Panel = (0x00000001 << 4) + 1,

        [NoSwitch, NoColor]
        BlockingIndicator_NonLoadBearing_Panel = (0x00000001 << 4) + 2,

        [NoSwitch, NoColor]
        BlockingIndicator_LoadBearing_Field = (0x00000001 << 4) + 4,

        [NoSwitch, NoColor]
        BlockingIndicator_NonLoadBearing_Field = (0x00000001 << 4) + 8,

        [ValidViewType(ViewType.ModeledWallElevationView),
         SlaveLineIDs(typeof(BlockingIndicatorLineID), new string[] { "BlockingIndicator_LoadBearing_Panel", "BlockingIndicator_NonLoadBearing_Panel", "BlockingIndicator_LoadBearing_Field", "BlockingIndicator_NonLoadBearing_Field" })]
        [LocDisplayName(Strings.ID.BLOCKING_INDICATOR)]
        [SwitchOffByDefault]
        BlockingIndicator = 0x00000001 << 4//16
    }// BlockingIndicatorLineID
}
