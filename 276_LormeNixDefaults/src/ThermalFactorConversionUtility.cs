namespace LormeNix.Defaults
{
    /// <summary>
    /// Class for conversion from System.Enum default loads to a building  code thermal factor and vice versa.
    /// </summary>
    public static class ThermalFactorConversionUtility
    {
        /// <summary>
        /// Convert from a Building Code Thermal Factor to a Defaults Thermal Factor.
        /// </summary>
        /// <param name="thermalFactor">A building code thermal factor.</param>
        /// <returns>A Defaults Thermal Factor.</returns>
        public static ThermalFactor ConvertToDefaultsThermalFactor(LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor thermalFactor)
        {
            // Mapping is by explicit case rather than numeric cast, so the two enums may assign
            // different underlying values to same-named members.
            switch (thermalFactor)
            {
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_Other:
                    return ThermalFactor.ASCE_Other;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_JustAboveFreezing:
                    return ThermalFactor.ASCE_JustAboveFreezing;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_JustBelowFreezing:
                    return ThermalFactor.ASCE_JustBelowFreezing;
                case LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_KeptBelowFreezing:
                    return ThermalFactor.ASCE_IntentionallyBelowFreezing;
                default:
                    // Any building-code value without a matching case, such as the continuously
                    // heated factor or any value added to that enum later, lands here, so an
                    // unmapped setting silently becomes the standard default (Other, Ct 1.0)
                    // instead of throwing.
                    return ThermalFactor.ASCE_Other;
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
                case ThermalFactor.ASCE_Other:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_Other;
                case ThermalFactor.ASCE_JustAboveFreezing:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_JustAboveFreezing;
                case ThermalFactor.ASCE_JustBelowFreezing:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_JustBelowFreezing;
                case ThermalFactor.ASCE_IntentionallyBelowFreezing:
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_KeptBelowFreezing;
                default:
                    // Same fallback in this direction; new members added to the defaults enum must
                    // also get a case here, or they round-trip back as Other.
                    return LormeNix.Engineering.BuildingCode.ASCE.ThermalFactor.ASCE_Other;
            }
        }
    }
}
