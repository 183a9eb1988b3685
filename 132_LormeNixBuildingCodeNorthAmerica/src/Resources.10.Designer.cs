namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14Hf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NDf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS14NHf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Df4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16Hf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NDf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf4 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf4", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf4_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__PS16NHf4_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainIntensityRoof {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainIntensityRoof", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainIntensityRoof_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainIntensityRoof_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoad {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoad", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoad_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoad_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoadRoof {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoadRoof", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoadRoof_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RainLoadRoof_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReactionLimits {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReactionLimits", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReduceByPitch {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReduceByPitch", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReduceByPitch_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ReduceByPitch_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhox {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhox", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhox_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhox_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhoy {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhoy", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhoy_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RedundancyFactorRhoy_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactor {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactor", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactor_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactor_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRx {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRx", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRx_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRx_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRy {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRy", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRy_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__ResponseModificationFactorRy_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightHeelHeight {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightHeelHeight", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightHeelHeight_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightHeelHeight_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightSlope {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightSlope", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightSlope_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RightSlope_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordDeadLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordLiveLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordLiveLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordLiveLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordLiveLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsolute3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelAbsoluteUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverR3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA1", resourceCulture);
            }
        }
    }
}
