/*
 * Flags enum of display-line IDs for the bottom plate view. Each member is a distinct single bit
 * from 1 to 1 << 21, except the composite WoodWallBPVStudTypeIndicators. Attributes mark which
 * lines have no switch or no color, the view type they apply to, their localized names and their
 * switch categories. SlaveLineIDs ties child lines to a parent through name strings, which must
 * match member names exactly. A second small enum gives packer orientation relative to the wall.
 */
using System;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    [Flags]
    public enum BottomPlateViewLineID
    {
        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.WOODWALLBPV_TOPPLATEOUTLINE)]
        WoodWallBottomPlateView = 0x00000001,

        /// <summary>
        /// Parent switch for cripple lines. Its children are the cripple indicators and the cripple
        /// dimensions, and both dimension parents below list those dimensions as well.
        /// </summary>
        [NoColor, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.WOODWALLBPV_CRIPPLELINES)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "WoodWallBPVCripples_Indicators", "BPV_Dimensions_Cripples" })]
        WoodWallBPVCripples = 0x00000001 << 1,

        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        WoodWallBPVCripples_Indicators = 0x00000001 << 2,

        [NoColor, NoSwitch]
        [LocDisplayName(Strings.ID.WOODWALLBPV_BLOCKSLINES)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "WoodWallBPVBlocks_Indicators" })]
        WoodWallBPVBlocks = 0x00000001 << 3,

        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        WoodWallBPVBlocks_Indicators = 0x00000001 << 4,

        [NoColor, NoSwitch]
        [LocDisplayName(Strings.ID.WOODWALLBPV_RUNGLINES)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "WoodWallBPVRungs_Indicators" })]
        WoodWallBPVRungs = 0x00000001 << 5,

        /// <summary>
        /// This bit joins the cripple and block indicator bits in WoodWallBPVStudTypeIndicators: 4
        /// | 16 | 64 = 84. Shifting right and then left by 2 keeps 84 because bits 0 and 1 are
        /// clear, and OR with 1 &lt;&lt; 7 gives 212.
        /// </summary>
        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        WoodWallBPVRungs_Indicators = 0x00000001 << 6,

        //WoodWallBPVStudTypeIndicators has to be the amalgamation of all the studtype indicator line ids.
        [NoColor, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.WOODWALL_BOTTOMPLATEVIEW_STUD_TYPE_INDICATORS)]
        WoodWallBPVStudTypeIndicators = ((WoodWallBPVCripples_Indicators | WoodWallBPVBlocks_Indicators |
                                        WoodWallBPVRungs_Indicators) >> 2) << 2 | 0x00000001 << 7,


        /// <summary>
        /// The only member here without NoColor, so header shading keeps a color setting but has no
        /// switch.
        /// </summary>
        [NoSwitch]
        [LocDisplayName(Strings.ID.WOODWALL_BOTTOMPLATEVIEW_HEADER_SHADING)]
        WoodWallBPVHeaderShading = 0x00000001 << 8,

        /// <summary>
        /// Switchable label lines go in the Elevations / Other switch category; BPV_Labels, the
        /// junction, sheet zone and strip brace labels all share it.
        /// </summary>
        [NoColor, ValidViewType(ViewType.BottomPlateView),
         SwitchCategory(SwitchCategory.Elevations, SwitchSubCategory.Other)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_LABEL_LINE)]
        BPV_Labels = 0x00000001 << 9,

        /// <summary>
        /// First of two dimension parents. This switchless one groups member and cripple
        /// dimensions. The switchable InDimensionsCategory member that follows lists this ID, the
        /// same two kinds and the stud and blocking dimension labels.
        /// </summary>
        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "BPV_Dimensions_Cripples", "BPV_Dimensions_Members" })]
        BPV_Dimensions_InBottomPlateCategory = 0x00000001 << 10,

        //BottomPlate View
        [NoColor, ValidViewType(ViewType.BottomPlateView),
         LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_DIMENSIONS_LINE)]
        [SlaveLineIDs(typeof(FamilyType), "BottomPlateView",
                      typeof(BottomPlateViewLineID),
                       new string[] {"BPV_Dimensions_InBottomPlateCategory",
                        "BPV_Dimensions_Cripples", "BPV_Dimensions_Members",
                        "StudBottomPlateViewDimensionLabel", "BlockingBottomPlateViewDimensionLabel"})]
        BPV_Dimensions_InDimensionsCategory = 0x00000001 << 11,

        /// <summary>
        /// Dimension children carry no switch of their own; both dimension parents list them.
        /// </summary>
        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        BPV_Dimensions_Members = 0x00000001 << 12,

        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        BPV_Dimensions_Cripples = 0x00000001 << 13,

        [NoColor, ValidViewType(ViewType.BottomPlateView),
         SwitchCategory(SwitchCategory.Elevations, SwitchSubCategory.Other)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_JUNCTIONS_LINE_ID)]
        BPV_JunctionLabels = 0x00000001 << 14,

        [NoColor, NoSwitch, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_INTERSECTINGPANELSLABEL_LINE)]
        BPV_IntersectingPanelLabels = 0x00000001 << 15,

        /// <summary>
        /// Switchable sheet zone label, also the single child listed by BPV_SheetZone below.
        /// </summary>
        [NoColor, ValidViewType(ViewType.BottomPlateView),
         SwitchCategory(SwitchCategory.Elevations, SwitchSubCategory.Other)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_SHEETZONE_LABEL_LINE)]
        SheetZoneBottomPlateViewLabel = 0x00000001 << 16,

        /// <summary>
        /// The stud and blocking dimension labels set no view type; the InDimensionsCategory parent
        /// lists both.
        /// </summary>
        [NoSwitch, NoColor]
        StudBottomPlateViewDimensionLabel = 0x00000001 << 17,

        [NoSwitch, NoColor]
        BlockingBottomPlateViewDimensionLabel = 0x00000001 << 18,

        /// <summary>
        /// Strip brace label, switchable on its own and also the single child of BPV_StripBrace.
        /// </summary>
        [NoColor, ValidViewType(ViewType.BottomPlateView),
         SwitchCategory(SwitchCategory.Elevations, SwitchSubCategory.Other)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_STRIPBRACELABEL_LINE)]
        StripBraceBottomPlateViewLabel = 0x00000001 << 19,

        [NoColor, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_SHEETZONE_LINE)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "SheetZoneBottomPlateViewLabel" })]
        BPV_SheetZone = 0x00000001 << 20,

        [NoColor, ValidViewType(ViewType.BottomPlateView)]
        [LocDisplayName(Strings.ID.BOTTOMPLATEVIEW_STRIPBRACE_LINE)]
        [SlaveLineIDs(typeof(BottomPlateViewLineID), new string[] { "StripBraceBottomPlateViewLabel" })]
        BPV_StripBrace = 0x00000001 << 21,
    }// BottomPlateViewLineID

    /// <summary>
    /// Packer orientation relative to the wall, with explicit values 0 and 1; unlike the line IDs
    /// it is not a flags enum.
    /// </summary>
    public enum BottomPlatePackerOrientation
    {
        ParallelToWall = 0,
        PerpendicularToWall = 1,
    }
}
