namespace LormeNix.Reporting.Resources.Properties {
    internal partial class Resources {
        
        internal static string DiagramStyle_ShowWallAnnotations_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWallAnnotations_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowWebBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWebBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowWebBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWebBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowWebBracingA_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWebBracingA_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowWebBracingA_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWebBracingA_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SplitSliderJoint_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SplitSliderJoint_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SplitSliderJoint_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SplitSliderJoint_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StackDimOnlyUsePerParPlates_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_StackDimOnlyUsePerParPlates_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StackDimOnlyUsePerParPlates_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_StackDimOnlyUsePerParPlates_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardFont_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardFont_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardFont_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardFont_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardFontWeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardFontWeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardFontWeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardFontWeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardTextGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardTextGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_StandardTextGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_StandardTextGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SummaryTextGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SummaryTextGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SummaryTextGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SummaryTextGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressBackScabLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressBackScabLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressBackScabLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressBackScabLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressFrontScabLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressFrontScabLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressFrontScabLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressFrontScabLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressScabLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressScabLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressScabLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressScabLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressSizeIfShorter_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressSizeIfShorter_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressSizeIfShorter_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressSizeIfShorter_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressStackMemberText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressStackMemberText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_SuppressStackMemberText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_SuppressStackMemberText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TimberLineWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TimberLineWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TimberLineWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TimberLineWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TitlePriority_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TitlePriority_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TitlePriority_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TitlePriority_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ToothCountFontWeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ToothCountFontWeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ToothCountFontWeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ToothCountFontWeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ToothCountTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ToothCountTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ToothCountTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ToothCountTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopAnnotationDimOffset_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TopAnnotationDimOffset_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopAnnotationDimOffset_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TopAnnotationDimOffset_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopAnnotationGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TopAnnotationGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopAnnotationGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TopAnnotationGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopDimGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TopDimGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopDimGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TopDimGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopDimOffset_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TopDimOffset_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopDimOffset_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TopDimOffset_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopTickHeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TopTickHeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TopTickHeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TopTickHeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TreatUserDimAsFixed_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TreatUserDimAsFixed_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TreatUserDimAsFixed_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TreatUserDimAsFixed_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TrussDataLocation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_TrussDataLocation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TrussDataLocation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TrussDataLocation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TrussOrientation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TrussOrientation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_TrussParts_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_TrussParts_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseBCLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseBCLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseBCLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseBCLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseCaddie_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseCaddie_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseCaddie_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseCaddie_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDefaultBraceDesc_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDefaultBraceDesc_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDefaultBraceDesc_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDefaultBraceDesc_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDefaultRevolutionLabelsLength_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDefaultRevolutionLabelsLength_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDefaultRevolutionLabelsLength_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDefaultRevolutionLabelsLength_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDesignPurlinSpacing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDesignPurlinSpacing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDesignPurlinSpacing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDesignPurlinSpacing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDottedLineForFarPosiStruts_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDottedLineForFarPosiStruts_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseDottedLineForFarPosiStruts_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseDottedLineForFarPosiStruts_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseHorizontalRakes_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseHorizontalRakes_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseHorizontalRakes_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseHorizontalRakes_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLayoutBraceColours_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLayoutBraceColours_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLayoutBraceColours_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLayoutBraceColours_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLegacyScaleCalculation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLegacyScaleCalculation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLegacyScaleCalculation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLegacyScaleCalculation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLinesForPolygons_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLinesForPolygons_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseLinesForPolygons_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseLinesForPolygons_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseOnlyHorizontalDimension_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseOnlyHorizontalDimension_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseOnlyHorizontalDimension_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseOnlyHorizontalDimension_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseOpaqueText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseOpaqueText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseOpaqueText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseOpaqueText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseTickTowardsTruss_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseTickTowardsTruss_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseTickTowardsTruss_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseTickTowardsTruss_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseUndersideApex_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_UseUndersideApex_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_UseUndersideApex_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_UseUndersideApex_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VariantText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_VariantText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VariantText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_VariantText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VariantTextSize_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_VariantTextSize_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VariantTextSize_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_VariantTextSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VerticalViewGap_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_VerticalViewGap_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VerticalViewGap_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_VerticalViewGap_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VisiblePartId_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_VisiblePartId_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_VisiblePartId_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_VisiblePartId_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WebBracingHeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_WebBracingHeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WebBracingHeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_WebBracingHeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WebBracingWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_WebBracingWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WebBracingWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_WebBracingWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WeightDesc_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_WeightDesc_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WeightDesc_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_WeightDesc_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WoodRotationStyle_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_WoodRotationStyle_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_WoodRotationStyle_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_WoodRotationStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Appearance_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Appearance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_BottomTickLength_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_BottomTickLength_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_BottomTickLength_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_BottomTickLength_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Combine_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_Combine_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Combine_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Combine_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Distance_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Distance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_DistanceStyle_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_DistanceStyle_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_DistanceStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_DistanceStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_EndStyle_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_EndStyle_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_EndStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_EndStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_EndSymbolColour_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_EndSymbolColour_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_EndSymbolColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_EndSymbolColour_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_ImperialUnitsHint_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_ImperialUnitsHint_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_ImperialUnitsHint_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_ImperialUnitsHint_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_InternalShiftY_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_InternalShiftY_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_InternalShiftY_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_InternalShiftY_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_IsOpaque_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_IsOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_IsOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_IsOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Layout_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Layout_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_LineColour_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_LineColour_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_LineColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_LineColour_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_LineStyle_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_LineStyle_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_LineStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_LineStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_MetricUnitsHint_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_MetricUnitsHint_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_MetricUnitsHint_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_MetricUnitsHint_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_MinVisibleDistance_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_MinVisibleDistance_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_MinVisibleDistance_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_MinVisibleDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Orientation_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_Orientation_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Orientation_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Orientation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Priority_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_Priority_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Priority_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Priority_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_ShowNegativeValues_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_ShowNegativeValues_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_ShowNegativeValues_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_ShowNegativeValues_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_SurpressOffset_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_SurpressOffset_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_SurpressOffset_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_SurpressOffset_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_TextDistance_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_TextDistance_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_TextDistance_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_TextDistance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_Ticks_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_Ticks_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_TopTickLength_Description {
            get {
                return ResourceManager.GetString("DimensionInstance_TopTickLength_Description", resourceCulture);
            }
        }
        
        internal static string DimensionInstance_TopTickLength_DisplayName {
            get {
                return ResourceManager.GetString("DimensionInstance_TopTickLength_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_BottomHorizontalDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_BottomHorizontalDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_BottomHorizontalPanelDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_BottomHorizontalPanelDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_BottomRakedDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_BottomRakedDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_Default {
            get {
                return ResourceManager.GetString("DimensionOrientation_Default", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_InternalDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_InternalDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_LeftVerticalDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_LeftVerticalDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_RightVerticalDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_RightVerticalDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_TopHorizontalDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_TopHorizontalDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_TopHorizontalTruncatedAreaDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_TopHorizontalTruncatedAreaDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_TopLeftRakedDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_TopLeftRakedDimension", resourceCulture);
            }
        }
        
        internal static string DimensionOrientation_TopRightRakedDimension {
            get {
                return ResourceManager.GetString("DimensionOrientation_TopRightRakedDimension", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_Box_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Box_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_BoxColour_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_BoxColour_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_BoxColour_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_BoxColour_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceStyle_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceStyle_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceTextLocation_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceTextLocation_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceTextLocation_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceTextLocation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceValue_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceValue_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_DistanceValue_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_DistanceValue_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_EndStyle_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_EndStyle_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontName_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_FontName_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontName_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_FontName_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontSize_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_FontSize_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontSize_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_FontSize_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontWeight_Description {
            get {
                return ResourceManager.GetString("DimensionPoint_FontWeight_Description", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_FontWeight_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_FontWeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_Format_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Format_DisplayName", resourceCulture);
            }
        }
        
        internal static string DimensionPoint_Line_DisplayName {
            get {
                return ResourceManager.GetString("DimensionPoint_Line_DisplayName", resourceCulture);
            }
        }
    }
}
