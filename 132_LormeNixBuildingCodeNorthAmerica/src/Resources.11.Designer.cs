namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA1_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRCA2" +
                    "_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS0" +
                    "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS0_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS1" +
                    "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS1_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS2" +
                    "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS2_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS3" +
                    "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomChordPanelLOverRUS3_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomDead {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomDead", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomDead_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomDead_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomLive {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomLive", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomLive_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofBottomLive_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsolute3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA0_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA1_" +
                    "D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteALTCA2_D" +
                    "", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverAbsoluteUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLiveDeflectionRatioCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLiveDeflectionRa" +
                    "tioCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLiveDeflectionRatioCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLiveDeflectionRa" +
                    "tioCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverR3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverLOverRUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverTotalDeflectionRatioCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverTotalDeflectionR" +
                    "atioCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverTotalDeflectionRatioCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCantileverTotalDeflectionR" +
                    "atioCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofChangeLoadFactorForCompanionLL {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofChangeLoadFactorForCompanio" +
                    "nLL", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofChangeLoadFactorForCompanionLL_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofChangeLoadFactorForCompanio" +
                    "nLL_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsolute3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS0", resourceCulture);
            }
        }
    }
}
