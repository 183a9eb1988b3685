namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string DiagramStyle_Connectors_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Connectors_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ConvertBCToCollar_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ConvertBCToCollar_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ConvertBCToCollar_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ConvertBCToCollar_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_CrossSectionGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_CrossSectionGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_CrossSectionGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_CrossSectionGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_CutSheathingToProfile_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_CutSheathingToProfile_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_CutSheathingToProfile_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_CutSheathingToProfile_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DefaultTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DefaultTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DefaultTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DefaultTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DefaultTickHeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DefaultTickHeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DefaultTickHeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DefaultTickHeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DimensionLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DimensionLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DimensionLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DimensionLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Dimensions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Dimensions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DimTextDistance_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DimTextDistance_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DimTextDistance_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DimTextDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisableMemberTextRotation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DisableMemberTextRotation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisableMemberTextRotation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DisableMemberTextRotation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisablePosiStrutMemberTextRotation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DisablePosiStrutMemberTextRotation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisablePosiStrutMemberTextRotation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DisablePosiStrutMemberTextRotation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Display_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Display_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisplayDrawingNotes_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DisplayDrawingNotes_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisplayDrawingNotes_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DisplayDrawingNotes_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisplayPly_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DisplayPly_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DisplayPly_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DisplayPly_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DrawHighestCSILine_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DrawHighestCSILine_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DrawHighestCSILine_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DrawHighestCSILine_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DrawSymmetricEnlargement_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_DrawSymmetricEnlargement_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_DrawSymmetricEnlargement_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_DrawSymmetricEnlargement_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_EmptyPartDisplayStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_EmptyPartDisplayStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_EmptyPartDisplayStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_EmptyPartDisplayStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ExtendedPurlinFormat_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ExtendedPurlinFormat_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ExtendedPurlinFormat_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ExtendedPurlinFormat_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ExternalGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ExternalGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ExternalGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ExternalGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FailureLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_FailureLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FailureLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_FailureLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FarSheetLineStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_FarSheetLineStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FarSheetLineStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_FarSheetLineStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FillBrace_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_FillBrace_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FillBrace_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_FillBrace_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FixedOffsetGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_FixedOffsetGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FixedOffsetGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_FixedOffsetGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FlipRHSMonoPart_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_FlipRHSMonoPart_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_FlipRHSMonoPart_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_FlipRHSMonoPart_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_GeometricStyleTextOrientation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_GeometricStyleTextOrientation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_GeometricStyleTextOrientation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_GeometricStyleTextOrientation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillIStiffenerMemberBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillIStiffenerMemberBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillIStiffenerMemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillIStiffenerMemberBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillMatchingPosiStruts_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillMatchingPosiStruts_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillMatchingPosiStruts_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillMatchingPosiStruts_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillTStiffenerMemberBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillTStiffenerMemberBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HatchFillTStiffenerMemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HatchFillTStiffenerMemberBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HideDuplicatePlywoodLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HideDuplicatePlywoodLabels_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HideDuplicatePlywoodLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HideDuplicatePlywoodLabels_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HighPrecisionPitchOutput_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HighPrecisionPitchOutput_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HighPrecisionPitchOutput_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HighPrecisionPitchOutput_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HorizontalViewGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_HorizontalViewGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_HorizontalViewGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_HorizontalViewGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_IgnoreItemSpecificColours_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_IgnoreItemSpecificColours_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_IgnoreItemSpecificColours_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_IgnoreItemSpecificColours_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_IncludeNotesInScaling_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_IncludeNotesInScaling_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_IncludeNotesInScaling_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_IncludeNotesInScaling_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_InteriorJointLabelFontSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_InteriorJointLabelFontSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_InteriorJointLabelFontSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_InteriorJointLabelFontSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_InteriorJointLabelFontWeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_InteriorJointLabelFontWeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_InteriorJointLabelFontWeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_InteriorJointLabelFontWeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigDotSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_JigDotSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigDotSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigDotSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPoints_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPoints_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPointSymbol_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPointSymbol_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPointSymbol_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPointSymbol_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPuckData_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPuckData_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPuckRevolutionLabelsLength_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPuckRevolutionLabelsLength_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigPuckRevolutionLabelsLength_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigPuckRevolutionLabelsLength_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigReferencePointSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_JigReferencePointSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_JigReferencePointSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_JigReferencePointSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Joints_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Joints_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Labels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Labels_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LargeBCLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_LargeBCLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LargeBCLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_LargeBCLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LeftDimGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_LeftDimGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LeftDimGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_LeftDimGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LeftDimOffset_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_LeftDimOffset_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_LeftDimOffset_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_LeftDimOffset_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MainLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MainLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MainLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MainLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MarkSymmetricPlateOffsets_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MarkSymmetricPlateOffsets_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MarkSymmetricPlateOffsets_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MarkSymmetricPlateOffsets_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Members_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Members_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextOnOutside_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextOnOutside_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextOnOutside_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextOnOutside_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MemberTextStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MemberTextStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MinCMDistance_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MinCMDistance_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MinCMDistance_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MinCMDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MinMMDistance_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MinMMDistance_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MinMMDistance_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MinMMDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MoveHeelJointLabelToTC_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_MoveHeelJointLabelToTC_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_MoveHeelJointLabelToTC_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_MoveHeelJointLabelToTC_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NailConnectionTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_NailConnectionTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NailConnectionTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_NailConnectionTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NearSheetLineStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_NearSheetLineStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NearSheetLineStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_NearSheetLineStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Notes_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Notes_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NoteTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_NoteTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_NoteTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_NoteTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetJointRefSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetJointRefSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetJointRefSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetJointRefSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetJointRefSymbol_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetJointRefSymbol_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetJointRefSymbol_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetJointRefSymbol_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetTickHeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetTickHeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_OffsetTickHeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_OffsetTickHeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PanelOutput_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PanelOutput_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateGridSpacing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateGridSpacing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateGridSpacing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateGridSpacing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateLabelLayoutMode_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateLabelLayoutMode_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateLabelLayoutMode_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateLabelLayoutMode_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateOrientationStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateOrientationStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateOrientationStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateOrientationStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCDataLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCDataLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCDataLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCDataLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCDataTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCDataTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCDataTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCDataTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCLegendTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCLegendTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlateQCLegendTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlateQCLegendTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_Plates_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_Plates_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlywoodOutputStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlywoodOutputStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlywoodOutputStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlywoodOutputStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlywoodSheet_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlywoodSheet_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlywoodTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PlywoodTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PlywoodTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PlywoodTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PosiRotationStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PosiRotationStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PosiRotationStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PosiRotationStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PosiStrutMemberTextOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PosiStrutMemberTextOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PosiStrutMemberTextOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PosiStrutMemberTextOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PreferredScales_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PreferredScales_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PreferredScales_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PreferredScales_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PreferSingleLineLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_PreferSingleLineLabels_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_PreferSingleLineLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_PreferSingleLineLabels_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_QCLabelFontSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_QCLabelFontSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_QCLabelFontSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_QCLabelFontSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_RakedDimGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RakedDimGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_RakedDimGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RakedDimGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_RakedDimOffset_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RakedDimOffset_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_RakedDimOffset_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_RakedDimOffset_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_RightDimGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_RightDimGap_Description", resourceCulture);
            }
        }
    }
}
