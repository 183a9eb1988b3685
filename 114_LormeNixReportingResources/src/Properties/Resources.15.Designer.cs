namespace LormeNix.Reporting.Resources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string DiagramStyle_ShowLeaderLineAnnotations_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLeaderLineAnnotations_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowLeaderLines_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLeaderLines_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowLeaderLines_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowLeaderLines_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMaterialSummary_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMaterialSummary_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMaterialSummary_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMaterialSummary_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMemberReductions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMemberReductions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMemberReductions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMemberReductions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMembers_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMembers_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMembers_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMembers_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMemberText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMemberText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMemberText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMemberText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMomentConnectionFixedDims_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMomentConnectionFixedDims_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMomentConnectionFixedDims_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMomentConnectionFixedDims_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMomentConnections_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMomentConnections_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMomentConnections_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMomentConnections_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMoments_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMoments_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowMoments_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowMoments_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNailConnections_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNailConnections_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNailConnections_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNailConnections_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNearSidePosiStruts_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNearSidePosiStruts_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNearSidePosiStruts_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNearSidePosiStruts_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNegativeRevolutions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNegativeRevolutions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNegativeRevolutions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNegativeRevolutions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNonStructuralPlates_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNonStructuralPlates_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowNonStructuralPlates_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowNonStructuralPlates_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOddSizedMembers_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOddSizedMembers_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOddSizedMembers_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOddSizedMembers_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetDim_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetDim_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetDim_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetDim_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetOrigins_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetOrigins_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetOrigins_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetOrigins_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetsOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetsOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOffsetsOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOffsetsOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOnlyBCHorizontalDimension_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOnlyBCHorizontalDimension_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowOnlyBCHorizontalDimension_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowOnlyBCHorizontalDimension_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPartDescriptions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPartDescriptions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPartDescriptions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPartDescriptions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPhysicalBearings_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPhysicalBearings_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPhysicalBearings_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPhysicalBearings_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateGrid_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateGrid_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateGrid_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateGrid_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateLabelOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateLabelOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateLabelOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateLabelOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateLabelsSeparately_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateLabelsSeparately_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateLabelsSeparately_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateLabelsSeparately_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCData_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCData_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCData_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCData_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCLegend_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCLegend_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCLegend_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCLegend_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCLegendOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCLegendOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCLegendOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCLegendOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCToothData_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCToothData_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateQCToothData_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateQCToothData_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlates_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlates_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlates_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlates_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateSummary_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateSummary_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateSummary_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateSummary_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateTeeth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateTeeth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlateTeeth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlateTeeth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodDesc_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodDesc_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodDesc_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodDesc_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLabels_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLabels_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLabels_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLabels_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLabelsOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLabelsOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLabelsOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLabelsOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLocation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLocation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodLocation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodLocation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodOrientation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodOrientation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodOrientation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodOrientation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodSheet_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodSheet_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodSheet_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodSheet_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPlywoodWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPlywoodWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPosiStrutMemberText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPosiStrutMemberText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPosiStrutMemberText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPosiStrutMemberText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPurlins_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPurlins_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowPurlins_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowPurlins_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowQCLabel_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowQCLabel_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowQCLabel_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowQCLabel_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowRafterBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowRafterBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowRafterBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowRafterBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowRevolutionLabelsOnSingleLine_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowRevolutionLabelsOnSingleLine_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowRevolutionLabelsOnSingleLine_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowRevolutionLabelsOnSingleLine_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnectionFixedDims_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnectionFixedDims_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnectionFixedDims_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnectionFixedDims_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnections_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnections_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnections_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnections_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnectorFacePref_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnectorFacePref_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabConnectorFacePref_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabConnectorFacePref_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabs_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabs_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScabs_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScabs_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScrewNumbers_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScrewNumbers_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScrewNumbers_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScrewNumbers_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScrewsOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScrewsOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowScrewsOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowScrewsOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowShapeFileDimensions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowShapeFileDimensions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowShapeFileDimensions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowShapeFileDimensions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSlingPositions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSlingPositions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSlingPositions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSlingPositions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStackDimensions_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStackDimensions_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStackDimensions_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStackDimensions_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStrongbackBlocks_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStrongbackBlocks_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStrongbackBlocks_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStrongbackBlocks_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStudAboveOpening_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStudAboveOpening_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStudAboveOpening_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStudAboveOpening_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStudBelowOpening_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStudBelowOpening_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowStudBelowOpening_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowStudBelowOpening_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSummaryAtBottom_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSummaryAtBottom_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSummaryAtBottom_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSummaryAtBottom_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSymmetricalAngles_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSymmetricalAngles_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowSymmetricalAngles_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowSymmetricalAngles_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotation_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotation_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotation_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotation_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotationExtra_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotationExtra_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotationExtra_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotationExtra_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotationText_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotationText_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTankAnnotationText_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTankAnnotationText_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTBrace_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTBrace_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTBrace_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTBrace_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTCBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTCBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTCBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTCBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTCBracingA_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTCBracingA_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTCBracingA_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTCBracingA_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowToothCount_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowToothCount_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowToothCount_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowToothCount_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowToothCountOpaque_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowToothCountOpaque_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowToothCountOpaque_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowToothCountOpaque_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrimmedRoomWidth_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrimmedRoomWidth_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrimmedRoomWidth_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrimmedRoomWidth_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussData_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussData_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussData_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussData_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussVersion_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussVersion_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussVersion_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussVersion_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussWeight_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussWeight_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTrussWeight_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTrussWeight_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTStiffenerMemberBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTStiffenerMemberBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTStiffenerMemberBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTStiffenerMemberBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTurboWebOverlay_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTurboWebOverlay_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowTurboWebOverlay_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowTurboWebOverlay_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowUserDim_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowUserDim_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowUserDim_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowUserDim_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowUSPPlateSummary_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowUSPPlateSummary_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowUSPPlateSummary_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowUSPPlateSummary_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantChevronBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantChevronBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantChevronBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantChevronBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantRafterBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantRafterBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantRafterBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantRafterBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantWebBracing_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantWebBracing_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVariantWebBracing_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVariantWebBracing_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVersionCompliance_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVersionCompliance_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVersionCompliance_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVersionCompliance_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVerticalView_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVerticalView_Description", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowVerticalView_DisplayName {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowVerticalView_DisplayName", resourceCulture);
            }
        }
        
        internal static string DiagramStyle_ShowWallAnnotations_Description {
            get {
                return ResourceManager.GetString("DiagramStyle_ShowWallAnnotations_Description", resourceCulture);
            }
        }
    }
}
