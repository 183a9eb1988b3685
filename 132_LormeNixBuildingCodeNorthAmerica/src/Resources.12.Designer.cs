namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    internal partial class Resources {
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarAbsoluteUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverR3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofCollarLOverRUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsolute3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalAbsoluteUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverR3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRALTCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRCA2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS0", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS0_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS0_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS1 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS1", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS1_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS1_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS2 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS2", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS2_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS2_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS3 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS3", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS3_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofHorizontalLOverRUS3_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionLimitCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionLimitCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionLimitCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionLimitCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionRatioCA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionRatioCA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionRatioCA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofLiveDeflectionRatioCA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofMassDeadLoadNA {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofMassDeadLoadNA", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofMassDeadLoadNA_D {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofMassDeadLoadNA_D", resourceCulture);
            }
        }
        
        internal static string LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute0 {
            get {
                return ResourceManager.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA__RoofOverhangAbsolute0", resourceCulture);
            }
        }
    }
}
