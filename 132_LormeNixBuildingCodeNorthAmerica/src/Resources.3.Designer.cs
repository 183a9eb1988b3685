namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_IBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_IBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_NBCC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_NBCC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BearingStressFRTReductionFactor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BearingStressFRTReductionFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BearingStressFRTReductionFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BearingStressFRTReductionFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingCodeEx {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingCodeEx", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingCodeEx_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingCodeEx_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLength {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLength", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLength_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLength_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLu {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLu", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLu_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingLu_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingRigidity {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingRigidity", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingRigidity_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingRigidity_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingWidth {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingWidth", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingWidth_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BuildingWidth_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CalculatedSeismicDesignCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CalculatedSeismicDesignCategory", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CalculatedSeismicDesignCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CalculatedSeismicDesignCategory_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategory {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategory", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategory_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategory_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategoryPart4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategoryPart4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategoryPart4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CAOccupancyCategoryPart4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCLoadCases {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCLoadCases", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCLoadCases_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCLoadCases_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCRoofZone {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCRoofZone", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCRoofZone_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CCRoofZone_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloorNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloorNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloorNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeFloorNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeRoofNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeRoofNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeRoofNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CeilingTypeRoofNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChangeGSLFactorLC1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChangeGSLFactorLC1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChangeGSLFactorLC1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChangeGSLFactorLC1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CheckUnbalancedSnowLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CheckUnbalancedSnowLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CheckUnbalancedSnowLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CheckUnbalancedSnowLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChordSizes {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ChordSizes", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CompressiveStressFRTReductionFactor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CompressiveStressFRTReductionFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CompressiveStressFRTReductionFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CompressiveStressFRTReductionFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentLoads {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentLoads", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentLoads_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentLoads_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentSprinklerLoads {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentSprinklerLoads", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentSprinklerLoads_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConcurrentSprinklerLoads_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderACLoads {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderACLoads", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderACLoads_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderACLoads_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderAtticFloorLiveLongTerm {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderAtticFloorLiveLongTerm", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderAtticFloorLiveLongTerm_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderAtticFloorLiveLongTerm_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingJoist {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingJoist", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingJoist_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingJoist_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingTruss {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingTruss", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingTruss_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__considerBeamSecondaryLoadingTruss_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderDragLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderDragLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderDragLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderDragLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderFloorLiveLongTerm {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderFloorLiveLongTerm", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderFloorLiveLongTerm_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderFloorLiveLongTerm_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderHills {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderHills", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderHills_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderHills_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeFloorMovingLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeFloorMovingLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeFloorMovingLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeFloorMovingLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeMovingLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeMovingLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeMovingLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderOfficeMovingLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRainOnSnowSurcharge {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRainOnSnowSurcharge", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRainOnSnowSurcharge_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRainOnSnowSurcharge_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofBeamMovingLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofBeamMovingLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofBeamMovingLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofBeamMovingLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofTrussMovingLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofTrussMovingLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofTrussMovingLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderRoofTrussMovingLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderSprinkler {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderSprinkler", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderSprinkler_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderSprinkler_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderUnbalancedFloorLL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderUnbalancedFloorLL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderUnbalancedFloorLL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderUnbalancedFloorLL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderWind {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderWind", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderWind_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConsiderWind_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionDOL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionDOL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionDOL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionDOL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionTypeNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionTypeNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionTypeNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ConstructionTypeNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CsForFarmApplications {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CsForFarmApplications", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CsForFarmApplications_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CsForFarmApplications_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CVCCalculationMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CVCCalculationMethod", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CVCCalculationMethod_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__CVCCalculationMethod_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampedSpectralAccelerationSa {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampedSpectralAccelerationSa", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampedSpectralAccelerationSa_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampedSpectralAccelerationSa_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampingRatioBeta {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampingRatioBeta", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampingRatioBeta_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DampingRatioBeta_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeadOnlyDOL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeadOnlyDOL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeadOnlyDOL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeadOnlyDOL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefaultCompressionPostWidth {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefaultCompressionPostWidth", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefaultCompressionPostWidth_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefaultCompressionPostWidth_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefinitionOfContinuousSpanforCVCCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefinitionOfContinuousSpanforCVCCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefinitionOfContinuousSpanforCVCCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DefinitionOfContinuousSpanforCVCCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdx {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdx", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdx_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdx_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdy {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdy", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdy_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DeflectionAmplificationFactorCdy_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Depth {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Depth", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DepthOfSoil {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DepthOfSoil", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DepthOfSoil_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DepthOfSoil_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignCodeNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignCodeNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignCodeNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignCodeNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponse {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponse", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponse_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponse_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponseSd1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__DesignSpectralResponseSd1", resourceCulture);
            }
        }
    }
}
