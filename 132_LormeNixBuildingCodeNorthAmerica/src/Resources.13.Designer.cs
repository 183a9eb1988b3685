namespace LormeNix.BuildingCode.NorthAmerica.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelAbsoluteUS3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverR3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRALTCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopChordPanelLOverRUS3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopDead {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopDead", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopDead_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopDead_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopLive {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopLive", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopLive_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopLive_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopSnow {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopSnow", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopSnow_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTopSnow_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionLimitCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionLimitCA", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionLimitCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionLimitCA_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionRatioCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionRatioCA", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionRatioCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTotalDeflectionRatioCA_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsolute3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteALTCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussAbsoluteUS3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverR3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRALTCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRCA2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS0", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS0_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS1", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS1_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS2", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS2_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS3", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofTrussLOverRUS3_D", resourceCulture);
            }
        }
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofVentilation {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofVentilation", resourceCulture);
            }
        }
    }
}
