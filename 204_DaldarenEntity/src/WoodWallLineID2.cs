using System;

using Daldaren.ServiceInterfaces;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// Line id for wood wall.
    /// </summary>
    [Flags]
    public enum WoodWallLineID2 : long
    {
        /// <summary>
        /// Lines for wood wall member thinned.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.WoodWallMemberThinned)]
        WoodWallMemberThinned = 1,

        /// <summary>
        /// Lines for wood wall member auto interference resolved.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.WoodWallMemberAutoInterferenceResolved)]
        WoodWallMemberAutoInterferenceResolved = 4,

        /// <summary>
        /// Lines for panel lines.
        /// </summary>
        [NoSwitch, ValidViewType(ViewType.Elevation), LocDisplayName(Strings.ID.PerimeterSheathingLines)]
        PerimeterSheathingLines = 8,

        /// <summary>
        /// Lines for switch for panels.
        /// </summary>
        [ValidViewType(ViewType.Elevation), LocDisplayName(Strings.ID.SheathingLinesSwitch)]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WoodWallLineID2), "PerimeterSheathingLines")]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WoodWallLineID), "SheetNailingElevation")]
        [ServiceInterfaces.SwitchOffByDefault]
        SheathingLinesSwitch = 16,

        /// <summary>
        /// Line id for sheet bracing elevation view loose lines.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.SheetBracingElevation_Loose)]
        SheetBracingElevation_Loose = 32,

        /// <summary>
        /// Line id for sheet bracing 3D view loose lines.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.SheetBracing3D_Loose)]
        SheetBracing3D_Loose = 64,

        /// <summary>
        /// Line id for sheathing elevation view loose lines.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.SheathingElevation_Loose)]
        SheathingElevation_Loose = 128,

        /// <summary>
        /// Line id for sheathing 3D view loose lines.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.Sheathing3D_Loose)]
        Sheathing3D_Loose = 256,

        /// <summary>
        /// Line id for wood wall edited sheathing.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.UserEditedSheathing_Loose)]
        UserEditedSheathing_Loose = 512,

        /// <summary>
        /// Line id for wood wall edited sheathing on elevation.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.UserEditedSheathingElevation_Loose)]
        UserEditedSheathingElevation_Loose = 1024,

        /// <summary>
        /// Line id for wood wall edited sheathing on 3D.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.UserEditedSheathing3D_Loose)]
        UserEditedSheathing3D_Loose = 2048,

        /// <summary>
        /// Line id for wood wall memeber tag.
        /// </summary>
        [SwitchCategory(SwitchCategory.SetLocks, SwitchSubCategory.DesignTag), ValidViewType(ViewType.Elevation), LocDisplayName(Strings.ID.WoodWallMemberDesignTag)]
        WoodWallMemberDesignTag = 4096,

        /// <summary>
        /// Line id for wood wall memeber packer.
        /// </summary>
        [ValidViewType(ViewType.AllViewsWithoutFramings & ~ViewType.Plan), LocDisplayName(Strings.ID.WoodWallMemberBottomPlatePacker)]
        WoodWallMemberBottomPlatePacker = 8192,

        /// <summary>
        /// Line id for wood wall cavity filler.
        /// </summary>
        [ValidViewType(ViewType.Plan | ViewType.Elevation | ViewType.ThreeD), LocDisplayName(Strings.ID.WoodWallCavityFiller)]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WoodWallLineID2), "WoodWallCavityFillerOverOpenings")]
        [ServiceInterfaces.SwitchOffByDefault]
        WoodWallCavityFiller = 16384,
        
        /// <summary>
        /// Line id for wood wall loose lines in elevation.
        /// </summary>
        [NoSwitch, ValidViewType(ViewType.Elevation), LocDisplayName(Strings.ID.WoodWallMemberLooseElevation)]
        WoodWallMemberLooseElevation = 32768,

        /// <summary>
        /// Line id for wood wall loose lines in 3D.
        /// </summary>
        [NoSwitch, ValidViewType(ViewType.ThreeD), LocDisplayName(Strings.ID.WoodWallMemberLoose3D)]
        WoodWallMemberLoose3D = 65536,

        /// <summary>
        /// All wood wall loose lines
        /// </summary>
        [ValidViewType(ViewType.Elevation | ViewType.ThreeD), LocDisplayName(Strings.ID.WoodWallLooseMembers)]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WoodWallLineID2), "WoodWallMemberLooseElevation")]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(WoodWallLineID2), "WoodWallMemberLoose3D")]
        [ServiceInterfaces.SlaveLineIDs(typeof(FamilyType), "Wall", typeof(MetalTiePlateLineID), "MetalTiePlate_Visibility_Loose")]
        [ServiceInterfaces.SwitchOffByDefault]
        WoodWallLooseMembers = 131072,

        /// <summary>
        /// Line id for wall design structural lines.
        /// </summary>
        [NoSwitch, LocDisplayName(Strings.ID.WallDesignStructural)]
        WallDesignStructural = 262144,

        /// <summary>
        /// Line id for wood wall strapping loose lines.
        /// </summary>
        [NoSwitch, ValidViewType(ViewType.Elevation | ViewType.ThreeD), LocDisplayName(Strings.ID.WoodWallStrappingLoose)]
        WoodWallStrappingLoose = 524288,

        /// <summary>
        /// Line id for wood wall cavity filler over openings.
        /// </summary>
        [ValidViewType(ViewType.Plan), LocDisplayName(Strings.ID.WoodWallCavityFillerOverOpenings)]
        [ServiceInterfaces.SwitchOffByDefault]
        WoodWallCavityFillerOverOpenings = 1048576,
		
        /// <summary>
        /// Line id for display the color of steel members in member property
        /// </summary>
        [LocDisplayName(Strings.ID.SteelMemberColor)]
        [ValidViewType(ViewType.AllViewsWithoutFramings)]
        SteelMemberColor = 2097152
    }
}
