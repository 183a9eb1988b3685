namespace LormeNix.Management.Reporting.Entities.Properties {
    internal partial class Resources {
        
        internal static string XMLField_ExternalStudSpacingDescription {
            get {
                return ResourceManager.GetString("XMLField_ExternalStudSpacingDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ExternalStudSpacingDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ExternalStudSpacingDisplayName", resourceCulture);
            }
        }
        
        internal static string XMLField_ExternalStudTimberDescDescription {
            get {
                return ResourceManager.GetString("XMLField_ExternalStudTimberDescDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ExternalStudTimberDescDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ExternalStudTimberDescDisplayName", resourceCulture);
            }
        }
        
        internal static string XMLField_ExternalTopPlateTimberDescDescription {
            get {
                return ResourceManager.GetString("XMLField_ExternalTopPlateTimberDescDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ExternalTopPlateTimberDescDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ExternalTopPlateTimberDescDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_ExtraPlatesQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_ExtraPlatesQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ExtraPlatesQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ExtraPlatesQtyDisplayName", resourceCulture);
            }
        }
        
        internal static string XMLField_FailedWailingPlateQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_FailedWailingPlateQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_FailedWailingPlateQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_FailedWailingPlateQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_FloorLiningDescription {
            get {
                return ResourceManager.GetString("XMLField_FloorLiningDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_FloorLiningDisplayName {
            get {
                return ResourceManager.GetString("XMLField_FloorLiningDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_FloorLiveLoadDescription {
            get {
                return ResourceManager.GetString("XMLField_FloorLiveLoadDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_FloorLiveLoadDisplayName {
            get {
                return ResourceManager.GetString("XMLField_FloorLiveLoadDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_FloorRestraintsDescription {
            get {
                return ResourceManager.GetString("XMLField_FloorRestraintsDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_FloorRestraintsDisplayName {
            get {
                return ResourceManager.GetString("XMLField_FloorRestraintsDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_FrontHangerQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_FrontHangerQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_FrontHangerQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_FrontHangerQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_ImportanceLevelDescription {
            get {
                return ResourceManager.GetString("XMLField_ImportanceLevelDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ImportanceLevelDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ImportanceLevelDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalBottomPlateTimberDescDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalBottomPlateTimberDescDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalBottomPlateTimberDescDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalBottomPlateTimberDescDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalPressureCoefficientDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalPressureCoefficientDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalPressureCoefficientDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalPressureCoefficientDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalStudHeightDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalStudHeightDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalStudHeightDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalStudHeightDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalStudSpacingDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalStudSpacingDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalStudSpacingDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalStudSpacingDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalStudTimberDescDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalStudTimberDescDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalStudTimberDescDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalStudTimberDescDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_InternalTopPlateTimberDescDescription {
            get {
                return ResourceManager.GetString("XMLField_InternalTopPlateTimberDescDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_InternalTopPlateTimberDescDisplayName {
            get {
                return ResourceManager.GetString("XMLField_InternalTopPlateTimberDescDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_JointsWithMultiplePlatesQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_JointsWithMultiplePlatesQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_JointsWithMultiplePlatesQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_JointsWithMultiplePlatesQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_JoistSpacingDescription {
            get {
                return ResourceManager.GetString("XMLField_JoistSpacingDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_JoistSpacingDisplayName {
            get {
                return ResourceManager.GetString("XMLField_JoistSpacingDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_LargeBirdsmouthQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_LargeBirdsmouthQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_LargeBirdsmouthQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_LargeBirdsmouthQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_LargeTaperCutQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_LargeTaperCutQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_LargeTaperCutQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_LargeTaperCutQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_LateralBraceQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_LateralBraceQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_LateralBraceQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_LateralBraceQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_MiscPlatesQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_MiscPlatesQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_MiscPlatesQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_MiscPlatesQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_MVMasterTrussIdDescription {
            get {
                return ResourceManager.GetString("XMLField_MVMasterTrussIdDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_MVMasterTrussIdDisplayName {
            get {
                return ResourceManager.GetString("XMLField_MVMasterTrussIdDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_NailsQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_NailsQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_NailsQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_NailsQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_OccupancyCategoryDescription {
            get {
                return ResourceManager.GetString("XMLField_OccupancyCategoryDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_OccupancyCategoryDisplayName {
            get {
                return ResourceManager.GetString("XMLField_OccupancyCategoryDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_OtherMPSQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_OtherMPSQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_OtherMPSQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_OtherMPSQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_OtherMPSScabQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_OtherMPSScabQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_OtherMPSScabQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_OtherMPSScabQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_OverallHeightDescription {
            get {
                return ResourceManager.GetString("XMLField_OverallHeightDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_OverallHeightDisplayName {
            get {
                return ResourceManager.GetString("XMLField_OverallHeightDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_OverhangDescription {
            get {
                return ResourceManager.GetString("XMLField_OverhangDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_OverhangDisplayName {
            get {
                return ResourceManager.GetString("XMLField_OverhangDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_PitchDescription {
            get {
                return ResourceManager.GetString("XMLField_PitchDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_PitchDisplayName {
            get {
                return ResourceManager.GetString("XMLField_PitchDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_PosiStrutTypeDescription1 {
            get {
                return ResourceManager.GetString("XMLField_PosiStrutTypeDescription1", resourceCulture);
            }
        }
        
        internal static string XMLField_PosiStrutTypeDisplayName1 {
            get {
                return ResourceManager.GetString("XMLField_PosiStrutTypeDisplayName1", resourceCulture);
            }
        }
        internal static string XMLField_RoofMaterialDescription {
            get {
                return ResourceManager.GetString("XMLField_RoofMaterialDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_RoofMaterialDisplayName {
            get {
                return ResourceManager.GetString("XMLField_RoofMaterialDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_ScrewQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_ScrewQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ScrewQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ScrewQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_ScrewsInHardwoodQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_ScrewsInHardwoodQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ScrewsInHardwoodQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ScrewsInHardwoodQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_ScrewsInSoftwoodQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_ScrewsInSoftwoodQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_ScrewsInSoftwoodQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_ScrewsInSoftwoodQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SetInfoSetDefiningTrussIdDescription {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetDefiningTrussIdDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SetInfoSetDefiningTrussIdDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetDefiningTrussIdDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SetInfoSetNumberDescription {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetNumberDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SetInfoSetNumberDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetNumberDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SetInfoSetTypeDescription {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetTypeDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SetInfoSetTypeDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SetInfoSetTypeDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SlipperySurfaceFgDescription {
            get {
                return ResourceManager.GetString("XMLField_SlipperySurfaceFgDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SlipperySurfaceFgDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SlipperySurfaceFgDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SmallBirdsmouthQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_SmallBirdsmouthQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SmallBirdsmouthQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SmallBirdsmouthQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SmallTaperCutQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_SmallTaperCutQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SmallTaperCutQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SmallTaperCutQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SnowDesignMethodDescription {
            get {
                return ResourceManager.GetString("XMLField_SnowDesignMethodDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SnowDesignMethodDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SnowDesignMethodDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SnowLoadDescription {
            get {
                return ResourceManager.GetString("XMLField_SnowLoadDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SnowLoadDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SnowLoadDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SnowRoofExposureCategoryDescription {
            get {
                return ResourceManager.GetString("XMLField_SnowRoofExposureCategoryDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SnowRoofExposureCategoryDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SnowRoofExposureCategoryDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_SnowThermalFactorDescription {
            get {
                return ResourceManager.GetString("XMLField_SnowThermalFactorDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_SnowThermalFactorDisplayName {
            get {
                return ResourceManager.GetString("XMLField_SnowThermalFactorDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TIBraceQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_TIBraceQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TIBraceQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TIBraceQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TopChordPitchBreakQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_TopChordPitchBreakQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TopChordPitchBreakQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TopChordPitchBreakQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TopChordPPSQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_TopChordPPSQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TopChordPPSQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TopChordPPSQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TopChordRestraintsDescription {
            get {
                return ResourceManager.GetString("XMLField_TopChordRestraintsDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TopChordRestraintsDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TopChordRestraintsDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TopChordSnowLoadDescription {
            get {
                return ResourceManager.GetString("XMLField_TopChordSnowLoadDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TopChordSnowLoadDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TopChordSnowLoadDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TotalLengthOfEliminatorDescription {
            get {
                return ResourceManager.GetString("XMLField_TotalLengthOfEliminatorDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TotalLengthOfEliminatorDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TotalLengthOfEliminatorDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TotalPlateAreaDescription {
            get {
                return ResourceManager.GetString("XMLField_TotalPlateAreaDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TotalPlateAreaDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TotalPlateAreaDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TotalSpliceQtyDescription {
            get {
                return ResourceManager.GetString("XMLField_TotalSpliceQtyDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TotalSpliceQtyDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TotalSpliceQtyDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TrussSpacingDescription {
            get {
                return ResourceManager.GetString("XMLField_TrussSpacingDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TrussSpacingDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TrussSpacingDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_TrussThicknessDescription {
            get {
                return ResourceManager.GetString("XMLField_TrussThicknessDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_TrussThicknessDisplayName {
            get {
                return ResourceManager.GetString("XMLField_TrussThicknessDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WebPatternDescription {
            get {
                return ResourceManager.GetString("XMLField_WebPatternDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WebPatternDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WebPatternDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindAreaDescription {
            get {
                return ResourceManager.GetString("XMLField_WindAreaDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindAreaDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindAreaDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindDesignMethodDescription {
            get {
                return ResourceManager.GetString("XMLField_WindDesignMethodDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindDesignMethodDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindDesignMethodDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindExposureCategoryDescription {
            get {
                return ResourceManager.GetString("XMLField_WindExposureCategoryDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindExposureCategoryDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindExposureCategoryDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindMaxBCDeadLoadDescription {
            get {
                return ResourceManager.GetString("XMLField_WindMaxBCDeadLoadDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindMaxBCDeadLoadDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindMaxBCDeadLoadDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindMaxTCDeadLoadDescription {
            get {
                return ResourceManager.GetString("XMLField_WindMaxTCDeadLoadDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindMaxTCDeadLoadDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindMaxTCDeadLoadDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindOccupancyCategoryDescription {
            get {
                return ResourceManager.GetString("XMLField_WindOccupancyCategoryDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindOccupancyCategoryDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindOccupancyCategoryDisplayName", resourceCulture);
            }
        }
        internal static string XMLField_WindVelocityDescription {
            get {
                return ResourceManager.GetString("XMLField_WindVelocityDescription", resourceCulture);
            }
        }
        
        internal static string XMLField_WindVelocityDisplayName {
            get {
                return ResourceManager.GetString("XMLField_WindVelocityDisplayName", resourceCulture);
            }
        }
    }
}
