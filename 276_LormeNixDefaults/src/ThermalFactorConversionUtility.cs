namespace LormeNix.Defaults
{
    /// <summary>
    /// Class for conversion from System.Enum default loads to a building  code thermal factor and vice versa.
    /// </summary>
    internal static class ThermalFactorConversionUtility
    {
        /// <summary>
        /// Convert from a Building Code Thermal Factor to a Defaults Thermal Factor.
        /// </summary>
        /// <param name="thermalFactor">A building code thermal factor.</param>
        /// <returns>A Defaults Thermal Factor.</returns>
        internal static ThermalFactor ConvertToDefaultsThermalFactor(LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor thermalFactor)
        {
            // Mapping is by explicit case rather than numeric cast, so the two enums may assign
            // different underlying values to same-named members.
            switch (thermalFactor)
            {
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_10:
                    return ThermalFactor.Ct_10;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_11:
                    return ThermalFactor.Ct_11;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_12:
                    return ThermalFactor.Ct_12;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_13:
                    return ThermalFactor.Ct_13;
                default:
                    // Any building-code value without a matching case, including Ct_Default itself
                    // and any value added to that enum later, lands here, so an unmapped setting
                    // silently becomes the standard default instead of throwing.
                    return ThermalFactor.Ct_Default;
            }
        }

        /// <summary>
        /// Convert from a Defaults Thermal Factor to a Building Code Thermal Factor.
        /// </summary>
        /// <param name="thermalFactor">A Thermal Factor.</param>
        /// <returns>A Building Code Thermal Factor.</returns>
        internal static LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor ConvertToBuildingCodeThermalFactor(ThermalFactor thermalFactor)
        {
            // Must stay the exact inverse of ConvertToDefaultsThermalFactor for the four named
            // factors.
            switch (thermalFactor)
            {
                case ThermalFactor.Ct_10:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_10;
                case ThermalFactor.Ct_11:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_11;
                case ThermalFactor.Ct_12:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_12;
                case ThermalFactor.Ct_13:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_13;
                default:
                    // Same fallback in this direction; new members added to the defaults enum must
                    // also get a case here, or they round-trip back as Ct_Default.
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.Ct_Default;
            }
        }
    }
}
