namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        internal static string LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWindProperties__TopographicFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWi" +
                        "ndProperties__TopographicFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWindProperties__TopographicFactorWindUserDefined {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWi" +
                        "ndProperties__TopographicFactorWindUserDefined", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWindProperties__TopographicFactorWindUserDefined_D {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_DisplayBuildingCodeSettingsCA_TopographicFactorWi" +
                        "ndProperties__TopographicFactorWindUserDefined_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_DisplayDragLoadSettings__DragLoadDOL {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_DisplayDragLoadSettings__DragLoadDOL", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_DisplayDragLoadSettings__DragLoadDOL_D {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_DisplayDragLoadSettings__DragLoadDOL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Diagonal {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Diagonal", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Double {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Double", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__FourByTwo {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__FourByTwo", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Single {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Single", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__ThreeByTwo {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__ThreeByTwo", resourceCulture);
            }
        }
        
        internal static string LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Vertical {
            get {
                return ResourceManager.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Vertical", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadDist1 {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadDist1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadDist1_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadDist1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadDist2 {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadDist2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadDist2_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadDist2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadMeasureFrom {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadMeasureFrom", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_Dist__DragLoadMeasureFrom_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_Dist__DragLoadMeasureFrom_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadDOL {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadDOL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadDOL_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadDOL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadLiveLoadCondition {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadLiveLoadCondition", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadLiveLoadCondition_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadLiveLoadCondition_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadOriginSeismic {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadOriginSeismic", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadOriginSeismic_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadOriginSeismic_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadOriginWind {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadOriginWind", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadOriginWind_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadOriginWind_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadType {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadType", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__DragLoadType_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__DragLoadType_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__TotalDragLoadinMass {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__TotalDragLoadinMass", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__TotalDragLoadinMass_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__TotalDragLoadinMass_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__TotalDragLoadinPLF {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__TotalDragLoadinPLF", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_DragLoadCondition__TotalDragLoadinPLF_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_DragLoadCondition__TotalDragLoadinPLF_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__AngleWithWall {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__AngleWithWall", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__AngleWithWall_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__AngleWithWall_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__DiagonalWebs {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__DiagonalWebs", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__DiagonalWebs_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__DiagonalWebs_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__MaximumGap {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__MaximumGap", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_FlatTCBearingLimit__MaximumGap_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_FlatTCBearingLimit__MaximumGap_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_UnitStrongBackInfo__Distance {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_UnitStrongBackInfo__Distance", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_UnitStrongBackInfo__Distance_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_UnitStrongBackInfo__Distance_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_UnitStrongBackInfo__Location {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_UnitStrongBackInfo__Location", resourceCulture);
            }
        }
        
        internal static string LormeNix_Defaults_UnitStrongBackInfo__Location_D {
            get {
                return ResourceManager.GetString("LormeNix_Defaults_UnitStrongBackInfo__Location_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACAppliedTo {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACAppliedTo", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACAppliedTo_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACAppliedTo_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ActivateTransversePitch {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ActivateTransversePitch", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ActivateTransversePitch_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ActivateTransversePitch_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACUnit {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACUnit", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACUnit_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ACUnit_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableSeismicDrift {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableSeismicDrift", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableSeismicDrift_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableSeismicDrift_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableWindDrift {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableWindDrift", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableWindDrift_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AllowableWindDrift_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AltLCFact {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AltLCFact", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AltLCFact_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AltLCFact_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalysisMethod {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalysisMethod", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalysisMethod_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalysisMethod_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalyticalDesignMethodEndChoice {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalyticalDesignMethodEndChoice", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalyticalDesignMethodEndChoice_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AnalyticalDesignMethodEndChoice_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySheathingDeadLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySheathingDeadLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySheathingDeadLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySheathingDeadLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactors {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactors", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactors_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactors_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactorsPart4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactorsPart4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactorsPart4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ApplySlopeReductionFactorsPart4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoad1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoad1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoad1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoad1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticCeilingDeadLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoad1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoad1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoad1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoad1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorDeadLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoad1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoad1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoad1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoad1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticFloorLiveLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoad1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoad1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoad1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoad1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AtticWallDeadLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongBC {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongBC", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongTC {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongTC", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongTC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistributeAlongTC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongBC {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongBC", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongTC {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongTC", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongTC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__AutoDistrubuteAlongTC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BCLL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BCLL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BCLL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__BCLL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_IBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_IBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_NBCC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__Beam_NBCC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateMasonryWall {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateMasonryWall", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateMasonryWall_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateMasonryWall_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_IBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_IBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_NBCC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateOther_NBCC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_IBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_IBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_NBCC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlatePlate_NBCC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_IBC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_IBC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_NBCC_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateSolidWallPocket_NBCC_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateStressValueType {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateStressValueType", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateStressValueType_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateStressValueType_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__bearingPlateVerticalMember_D", resourceCulture);
            }
        }
    }
}
