using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall's first line ids (its second family is WoodWallLineID2): the wall outline and
    /// label by bearing and framing kind, its members in plan and elevation, the locked lines, the
    /// sheathing, sheet bracing and nailing, the material list and the stacked panel labels. Each is
    /// its own bit, so a set of lines fits in one value.
    /// </summary>
    [Flags]
    public enum WoodWallLineID : long
    {
        [ValidViewType(ViewType.Plan)] LoadBearingWall_Panel = 1L << 0,
        [ValidViewType(ViewType.Plan)] NonLoadBearingWall_Panel = 1L << 1,
        [ValidViewType(ViewType.Plan)] LoadBearingWall_Field = 1L << 2,
        [ValidViewType(ViewType.Plan)] NonLoadBearingWall_Field = 1L << 3,
        [ValidViewType(ViewType.Plan)] LoadBearingWoodWallLabel_Panel = 1L << 4,
        [ValidViewType(ViewType.Plan)] NonLoadBearingWoodWallLabel_Panel = 1L << 5,
        [ValidViewType(ViewType.Plan)] LoadBearingWoodWallLabel_Field = 1L << 6,
        [ValidViewType(ViewType.Plan)] NonLoadBearingWoodWallLabel_Field = 1L << 7,
        WoodWallLabel = 1L << 8,
        [NoSwitch] WoodWallLineLocked = 1L << 9,
        [ValidViewType(ViewType.Plan)] WoodWallMemberPlan = 1L << 10,
        [ValidViewType(ViewType.Elevation)] WoodWallMemberElevation = 1L << 11,
        [NoSwitch] WoodWallMemberLocked = 1L << 12,
        [ValidViewType(ViewType.Elevation)] SheathingElevation = 1L << 13,
        [ValidViewType(ViewType.All3DViews)] Sheathing3D = 1L << 14,
        [ValidViewType(ViewType.Elevation)] SheetBracingElevation = 1L << 15,
        [ValidViewType(ViewType.All3DViews)] SheetBracing3D = 1L << 16,
        [ValidViewType(ViewType.Elevation)] SheetNailingElevation = 1L << 17,
        UserEditedSheathing = 1L << 18,
        [ValidViewType(ViewType.Elevation)] UserEditedSheathingElevation = 1L << 19,
        [ValidViewType(ViewType.All3DViews)] UserEditedSheathing3D = 1L << 20,
        WallEndGap = 1L << 21,
        WoodWallMaterialList = 1L << 22,
        WoodWallMaterialListLabel = 1L << 23,
        StackedPanelLabel = 1L << 24,
        UnStackedPanelLabel = 1L << 25
    }

    /// <summary>
    /// The metal tie plates' lines: their visibility and colour, attached to the wall or loose.
    /// </summary>
    [Flags]
    public enum MetalTiePlateLineID
    {
        MetalTiePlate_Visibility_Attached = 1,
        MetalTiePlate_Visibility_Loose = 2,
        [NoSwitch] MetalTiePlate_Color_Attached = 4,
        [NoSwitch] MetalTiePlate_Color_Loose = 8
    }
}
