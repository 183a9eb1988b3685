namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {

        internal static string FrameImage_NamedColour_NameInUse {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_NameInUse", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_NameRequired {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_NameRequired", resourceCulture);
            }
        }

        internal static string FrameImage_NamedColour_NewTitle {
            get {
                return ResourceManager.GetString("FrameImage_NamedColour_NewTitle", resourceCulture);
            }
        }

        internal static string FrameImage_Settings_FileFilter {
            get {
                return ResourceManager.GetString("FrameImage_Settings_FileFilter", resourceCulture);
            }
        }

        internal static string FrameImage_Settings_ImportOrMergeMessage {
            get {
                return ResourceManager.GetString("FrameImage_Settings_ImportOrMergeMessage", resourceCulture);
            }
        }

        internal static string FrameImage_Settings_MessageBoxTitle {
            get {
                return ResourceManager.GetString("FrameImage_Settings_MessageBoxTitle", resourceCulture);
            }
        }

        internal static string FrameImage_Viewport_InvalidSize {
            get {
                return ResourceManager.GetString("FrameImage_Viewport_InvalidSize", resourceCulture);
            }
        }

        internal static string FrameImage_Viewport_NameExists {
            get {
                return ResourceManager.GetString("FrameImage_Viewport_NameExists", resourceCulture);
            }
        }

        internal static string FrameImage_Viewport_NoDiagramStyle {
            get {
                return ResourceManager.GetString("FrameImage_Viewport_NoDiagramStyle", resourceCulture);
            }
        }

        internal static string FrameImage_Viewport_NoName {
            get {
                return ResourceManager.GetString("FrameImage_Viewport_NoName", resourceCulture);
            }
        }

        internal static string FrameImage_ZoomItem_EntireFrame {
            get {
                return ResourceManager.GetString("FrameImage_ZoomItem_EntireFrame", resourceCulture);
            }
        }

        internal static string FrameImage_ZoomItem_Joint {
            get {
                return ResourceManager.GetString("FrameImage_ZoomItem_Joint", resourceCulture);
            }
        }

        internal static string FrameImage_ZoomItem_PlanFocus_Bottom {
            get {
                return ResourceManager.GetString("FrameImage_ZoomItem_PlanFocus_Bottom", resourceCulture);
            }
        }

        internal static string FrameImage_ZoomItem_PlanFocus_Top {
            get {
                return ResourceManager.GetString("FrameImage_ZoomItem_PlanFocus_Top", resourceCulture);
            }
        }

        internal static string FrameImage_ZoomItem_Plate {
            get {
                return ResourceManager.GetString("FrameImage_ZoomItem_Plate", resourceCulture);
            }
        }

        internal static string FrameImageStylesSaveFailed_HeadingText {
            get {
                return ResourceManager.GetString("FrameImageStylesSaveFailed_HeadingText", resourceCulture);
            }
        }

        internal static string FramePoint_Accident_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Accident_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AnalogBearingPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AnalogBearingPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AnalogChordPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AnalogChordPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_Angle_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Angle_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_Apex_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Apex_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AtticMonoCollar_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AtticMonoCollar_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AtticMonoHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AtticMonoHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AtticRoomAnnotationPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AtticRoomAnnotationPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_AtticWalls_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_AtticWalls_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BeamPocketHeights_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BeamPocketHeights_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BeamPocketWidths_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BeamPocketWidths_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_Bearings_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Bearings_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BevelLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BevelLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BirdsMouth_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BirdsMouth_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BottomChordHeelHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BottomChordHeelHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_BottomChordProfilePoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_BottomChordProfilePoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CamberLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CamberLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CamberPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CamberPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CavityWallLeft_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CavityWallLeft_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CavityWallRight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CavityWallRight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_Ceiling_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Ceiling_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CollarExtension_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CollarExtension_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_CollarHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_CollarHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ConcreteBottomChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ConcreteBottomChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_DoubleCutOverhangHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_DoubleCutOverhangHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_EndHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_EndHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_EndVerticalHeelHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_EndVerticalHeelHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_EndVerticals_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_EndVerticals_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_EngineeringApex_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_EngineeringApex_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeBearings_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeBearings_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeBottom_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeBottom_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeLeft_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeLeft_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeLeftTopChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeLeftTopChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeLeftWall_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeLeftWall_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeMemberEnds_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeMemberEnds_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeRight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeRight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeRightTopChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeRightTopChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeRightWall_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeRightWall_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeTop_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeTop_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ExtremeTopChordToWebPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ExtremeTopChordToWebPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_FirstContactPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_FirstContactPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_FloorPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_FloorPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_FramePlanPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_FramePlanPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_GableOutlineApex_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_GableOutlineApex_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_GableOutlineHorizontalPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_GableOutlineHorizontalPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_GableOutlineWallPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_GableOutlineWallPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_HangerLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_HangerLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_HangerLocation_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_HangerLocation_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_HeelHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_HeelHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_HoldDown_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_HoldDown_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_HoldDownLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_HoldDownLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_InnerBearingLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_InnerBearingLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JigPointBottomChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JigPointBottomChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JigPointTopChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JigPointTopChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointPlateLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointPlateLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAll_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAll_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsApex_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsApex_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtInternalVerticalWebs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtInternalVerticalWebs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtLeftWall_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtLeftWall_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtMemberEnds_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtMemberEnds_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtRightWall_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtRightWall_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtSplices_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtSplices_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtVerticalWebs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtVerticalWebs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtWalls_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtWalls_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsAtWebs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsAtWebs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsCollar_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsCollar_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsEndVerticals_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsEndVerticals_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHaunch_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHaunch_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHeels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHeels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHorizontalTopChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHorizontalTopChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHorizontalWeb_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHorizontalWeb_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHorizontalWebAndTopChord_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHorizontalWebAndTopChord_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsHorizontalWebEnds_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsHorizontalWebEnds_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsNibs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsNibs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsOfTopAndBottomChords_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsOfTopAndBottomChords_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsTopAndBottomChordThrough_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsTopAndBottomChordThrough_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsUltraspanMemberEnd_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsUltraspanMemberEnd_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsUltraspanMultipleWebs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsUltraspanMultipleWebs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsUltraspanProfile_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsUltraspanProfile_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsUltraspanSingleWeb_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsUltraspanSingleWeb_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsUltraspanVerticalWeb_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsUltraspanVerticalWeb_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_JointsWebToWeb_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_JointsWebToWeb_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_LeftBearing_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_LeftBearing_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_LeftVerticalHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_LeftVerticalHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MasterVariantPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MasterVariantPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MemberEnds_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MemberEnds_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MemberEndsNoScabs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MemberEndsNoScabs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MemberEndsScabsOnly_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MemberEndsScabsOnly_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MemberEndStackChords_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MemberEndStackChords_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_MomentConnectionPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_MomentConnectionPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_NailClusterPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_NailClusterPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_Overhangs_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_Overhangs_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelBottomJack_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelBottomJack_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelBottomPlate_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelBottomPlate_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelCriticalStud_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelCriticalStud_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelDiagonal_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelDiagonal_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelFullStudOpening_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelFullStudOpening_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelLintel_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelLintel_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelOpening_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelOpening_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelSill_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelSill_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelStud_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelStud_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelTopJack_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelTopJack_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelTopPlate_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelTopPlate_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelTrimStud_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelTrimStud_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PanelUnderStud_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PanelUnderStud_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PitchBreakPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PitchBreakPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PlateLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PlateLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PlyWoodPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PlyWoodPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PosiBlockPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PosiBlockPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PosiHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PosiHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PosiWeb_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PosiWeb_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PratchLengthPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PratchLengthPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PratchSetbackPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PratchSetbackPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_PurlinPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_PurlinPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_RaisedTieHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_RaisedTieHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_RightBearing_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_RightBearing_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_RightVerticalHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_RightVerticalHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_RoomHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_RoomHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_RoomWidth_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_RoomWidth_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ScabConnections_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ScabConnections_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ScabLabels_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ScabLabels_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_ScabLocatorPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_ScabLocatorPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_SettingOutPoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_SettingOutPoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_SpecialHeelHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_SpecialHeelHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_StartNorthlightOverhang_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_StartNorthlightOverhang_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_StubHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_StubHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_SummaryLabel_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_SummaryLabel_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_TopChordExtremePoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_TopChordExtremePoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_TopChordProfilePoints_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_TopChordProfilePoints_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_TrussPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_TrussPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_UltraspanJointerPlate_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_UltraspanJointerPlate_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_UserHeelHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_UserHeelHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_WallHeight_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_WallHeight_DisplayName", resourceCulture);
            }
        }

        internal static string FramePoint_WallPoint_DisplayName {
            get {
                return ResourceManager.GetString("FramePoint_WallPoint_DisplayName", resourceCulture);
            }
        }

        internal static string FrameSide_LeftOfApex {
            get {
                return ResourceManager.GetString("FrameSide_LeftOfApex", resourceCulture);
            }
        }

        internal static string FrameSide_RightOfApex {
            get {
                return ResourceManager.GetString("FrameSide_RightOfApex", resourceCulture);
            }
        }

        internal static string FrameViewCri_DesignTimeSize_TextFormat {
            get {
                return ResourceManager.GetString("FrameViewCri_DesignTimeSize_TextFormat", resourceCulture);
            }
        }

        internal static string FrameViewCri_InvalidViewport {
            get {
                return ResourceManager.GetString("FrameViewCri_InvalidViewport", resourceCulture);
            }
        }

        internal static string FullStudOpeningPoint_Centre {
            get {
                return ResourceManager.GetString("FullStudOpeningPoint_Centre", resourceCulture);
            }
        }

        internal static string FullStudOpeningPoint_LeftMost {
            get {
                return ResourceManager.GetString("FullStudOpeningPoint_LeftMost", resourceCulture);
            }
        }

        internal static string FullStudOpeningPoint_RightMost {
            get {
                return ResourceManager.GetString("FullStudOpeningPoint_RightMost", resourceCulture);
            }
        }

        internal static string Fusion_Reporting_Title {
            get {
                return ResourceManager.GetString("Fusion_Reporting_Title", resourceCulture);
            }
        }

        internal static string GableWallPoint_AllPoints {
            get {
                return ResourceManager.GetString("GableWallPoint_AllPoints", resourceCulture);
            }
        }

        internal static string GableWallPoint_LeftMostAtWallBottom {
            get {
                return ResourceManager.GetString("GableWallPoint_LeftMostAtWallBottom", resourceCulture);
            }
        }

        internal static string GableWallPoint_LeftMostAtWallTop {
            get {
                return ResourceManager.GetString("GableWallPoint_LeftMostAtWallTop", resourceCulture);
            }
        }

        internal static string GableWallPoint_RightMostAtWallBottom {
            get {
                return ResourceManager.GetString("GableWallPoint_RightMostAtWallBottom", resourceCulture);
            }
        }

        internal static string GableWallPoint_RightMostAtWallTop {
            get {
                return ResourceManager.GetString("GableWallPoint_RightMostAtWallTop", resourceCulture);
            }
        }

        internal static string GenericViewModelErrorText {
            get {
                return ResourceManager.GetString("GenericViewModelErrorText", resourceCulture);
            }
        }

        internal static string GetQueryColumns_DuplicateNamesFormat {
            get {
                return ResourceManager.GetString("GetQueryColumns_DuplicateNamesFormat", resourceCulture);
            }
        }

        internal static string GetQueryColumns_ExceptionFormat {
            get {
                return ResourceManager.GetString("GetQueryColumns_ExceptionFormat", resourceCulture);
            }
        }
    }
}
