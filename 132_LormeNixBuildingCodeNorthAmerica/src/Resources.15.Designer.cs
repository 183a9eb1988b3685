namespace LormeNix.BuildingCode.NorthAmerica.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Starting_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Starting_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Uniform {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Uniform", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Uniform_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__InW_Uniform_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Ending {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Ending", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Ending_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Ending_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Starting {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Starting", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Starting_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Starting_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Uniform {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Uniform", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Uniform_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__LTL_Uniform_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Ending {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Ending", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Ending_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Ending_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Starting {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Starting", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Starting_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Starting_D", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Uniform {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Uniform", resourceCulture);
            }
        }

        internal static string LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Uniform_D {
            get {
                return ResourceManager.GetString("LormeNix_Truss_NALoadTypesInfoFromTDE__Soil_Uniform_D", resourceCulture);
            }
        }

        internal static string NoOfDiagonalWebs_MoreThanOne {
            get {
                return ResourceManager.GetString("NoOfDiagonalWebs_MoreThanOne", resourceCulture);
            }
        }

        internal static string NoOfDiagonalWebs_One {
            get {
                return ResourceManager.GetString("NoOfDiagonalWebs_One", resourceCulture);
            }
        }

        internal static string NumberOfWindDirections_Eight {
            get {
                return ResourceManager.GetString("NumberOfWindDirections_Eight", resourceCulture);
            }
        }

        internal static string NumberOfWindDirections_Four {
            get {
                return ResourceManager.GetString("NumberOfWindDirections_Four", resourceCulture);
            }
        }

        internal static string OccupancyCategory_Commercial {
            get {
                return ResourceManager.GetString("OccupancyCategory_Commercial", resourceCulture);
            }
        }

        internal static string OccupancyCategory_EmergencyShelter {
            get {
                return ResourceManager.GetString("OccupancyCategory_EmergencyShelter", resourceCulture);
            }
        }

        internal static string OccupancyCategory_Farm {
            get {
                return ResourceManager.GetString("OccupancyCategory_Farm", resourceCulture);
            }
        }

        internal static string OccupancyCategory_LowOccupancy {
            get {
                return ResourceManager.GetString("OccupancyCategory_LowOccupancy", resourceCulture);
            }
        }

        internal static string OccupancyCategory_PostDisaster {
            get {
                return ResourceManager.GetString("OccupancyCategory_PostDisaster", resourceCulture);
            }
        }

        internal static string OccupancyCategory_Residential {
            get {
                return ResourceManager.GetString("OccupancyCategory_Residential", resourceCulture);
            }
        }

        internal static string OpeningConditions_Category1 {
            get {
                return ResourceManager.GetString("OpeningConditions_Category1", resourceCulture);
            }
        }

        internal static string OpeningConditions_Category2 {
            get {
                return ResourceManager.GetString("OpeningConditions_Category2", resourceCulture);
            }
        }

        internal static string OpeningConditions_Category3 {
            get {
                return ResourceManager.GetString("OpeningConditions_Category3", resourceCulture);
            }
        }

        internal static string ProfessionalLicenseFeatureName {
            get {
                return ResourceManager.GetString("ProfessionalLicenseFeatureName", resourceCulture);
            }
        }

        internal static string ProvinceType_Alberta {
            get {
                return ResourceManager.GetString("ProvinceType_Alberta", resourceCulture);
            }
        }

        internal static string ProvinceType_BritishColumbia {
            get {
                return ResourceManager.GetString("ProvinceType_BritishColumbia", resourceCulture);
            }
        }

        internal static string ProvinceType_Manitoba {
            get {
                return ResourceManager.GetString("ProvinceType_Manitoba", resourceCulture);
            }
        }

        internal static string ProvinceType_NewBrunswick {
            get {
                return ResourceManager.GetString("ProvinceType_NewBrunswick", resourceCulture);
            }
        }

        internal static string ProvinceType_Newfoundland {
            get {
                return ResourceManager.GetString("ProvinceType_Newfoundland", resourceCulture);
            }
        }

        internal static string ProvinceType_None {
            get {
                return ResourceManager.GetString("ProvinceType_None", resourceCulture);
            }
        }

        internal static string ProvinceType_NorthwestTerritories {
            get {
                return ResourceManager.GetString("ProvinceType_NorthwestTerritories", resourceCulture);
            }
        }

        internal static string ProvinceType_NovaScotia {
            get {
                return ResourceManager.GetString("ProvinceType_NovaScotia", resourceCulture);
            }
        }

        internal static string ProvinceType_Nunavut {
            get {
                return ResourceManager.GetString("ProvinceType_Nunavut", resourceCulture);
            }
        }

        internal static string ProvinceType_Ontario {
            get {
                return ResourceManager.GetString("ProvinceType_Ontario", resourceCulture);
            }
        }

        internal static string ProvinceType_PEI {
            get {
                return ResourceManager.GetString("ProvinceType_PEI", resourceCulture);
            }
        }

        internal static string ProvinceType_Quebec {
            get {
                return ResourceManager.GetString("ProvinceType_Quebec", resourceCulture);
            }
        }

        internal static string ProvinceType_Saskatchewan {
            get {
                return ResourceManager.GetString("ProvinceType_Saskatchewan", resourceCulture);
            }
        }

        internal static string ProvinceType_Yukon {
            get {
                return ResourceManager.GetString("ProvinceType_Yukon", resourceCulture);
            }
        }

        internal static string RainLoad_GroundSnowLoadInputWarning {
            get {
                return ResourceManager.GetString("RainLoad_GroundSnowLoadInputWarning", resourceCulture);
            }
        }

        internal static string RainLoad_RainLoadInputWarning {
            get {
                return ResourceManager.GetString("RainLoad_RainLoadInputWarning", resourceCulture);
            }
        }

        internal static string RainLoad_RoofLoadInputWarning {
            get {
                return ResourceManager.GetString("RainLoad_RoofLoadInputWarning", resourceCulture);
            }
        }

        internal static string RainOnSnowSurcharge_As_Required {
            get {
                return ResourceManager.GetString("RainOnSnowSurcharge_As_Required", resourceCulture);
            }
        }

        internal static string RainOnSnowSurcharge_No {
            get {
                return ResourceManager.GetString("RainOnSnowSurcharge_No", resourceCulture);
            }
        }

        internal static string RedundancyFactorRhoCategory_One {
            get {
                return ResourceManager.GetString("RedundancyFactorRhoCategory_One", resourceCulture);
            }
        }

        internal static string RedundancyFactorRhoCategory_OnePointThree {
            get {
                return ResourceManager.GetString("RedundancyFactorRhoCategory_OnePointThree", resourceCulture);
            }
        }

        internal static string RoofExposureCategory_FullyExposed {
            get {
                return ResourceManager.GetString("RoofExposureCategory_FullyExposed", resourceCulture);
            }
        }

        internal static string RoofExposureCategory_PartiallyExposed {
            get {
                return ResourceManager.GetString("RoofExposureCategory_PartiallyExposed", resourceCulture);
            }
        }

        internal static string RoofExposureCategory_Sheltered {
            get {
                return ResourceManager.GetString("RoofExposureCategory_Sheltered", resourceCulture);
            }
        }

        internal static string RoofExposureType_No {
            get {
                return ResourceManager.GetString("RoofExposureType_No", resourceCulture);
            }
        }

        internal static string RoofExposureType_NorthOfTreeLine {
            get {
                return ResourceManager.GetString("RoofExposureType_NorthOfTreeLine", resourceCulture);
            }
        }

        internal static string RoofExposureType_Yes {
            get {
                return ResourceManager.GetString("RoofExposureType_Yes", resourceCulture);
            }
        }

        internal static string RoofSurface_Other {
            get {
                return ResourceManager.GetString("RoofSurface_Other", resourceCulture);
            }
        }

        internal static string RoofSurface_Unobstructed_Slippery {
            get {
                return ResourceManager.GetString("RoofSurface_Unobstructed_Slippery", resourceCulture);
            }
        }

        internal static string RoofSurfaceType_Other {
            get {
                return ResourceManager.GetString("RoofSurfaceType_Other", resourceCulture);
            }
        }

        internal static string RoofSurfaceType_UnobstructedSlippery {
            get {
                return ResourceManager.GetString("RoofSurfaceType_UnobstructedSlippery", resourceCulture);
            }
        }

        internal static string RoofVentilation_Unventilated {
            get {
                return ResourceManager.GetString("RoofVentilation_Unventilated", resourceCulture);
            }
        }

        internal static string RoofVentilation_Ventilated {
            get {
                return ResourceManager.GetString("RoofVentilation_Ventilated", resourceCulture);
            }
        }

        internal static string RoofZone_Automatic {
            get {
                return ResourceManager.GetString("RoofZone_Automatic", resourceCulture);
            }
        }

        internal static string RoofZone_AutomaticGable {
            get {
                return ResourceManager.GetString("RoofZone_AutomaticGable", resourceCulture);
            }
        }

        internal static string RoofZone_AutomaticHip {
            get {
                return ResourceManager.GetString("RoofZone_AutomaticHip", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedCornerExteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedCornerExteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedCornerInteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedCornerInteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedExteriorCornerRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedExteriorCornerRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedExteriorInteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedExteriorInteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedInteriorCornerRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedInteriorCornerRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CombinedInteriorExteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_CombinedInteriorExteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_Complement {
            get {
                return ResourceManager.GetString("RoofZone_Complement", resourceCulture);
            }
        }

        internal static string RoofZone_CornerRoof {
            get {
                return ResourceManager.GetString("RoofZone_CornerRoof", resourceCulture);
            }
        }

        internal static string RoofZone_CornerRoofSubE {
            get {
                return ResourceManager.GetString("RoofZone_CornerRoofSubE", resourceCulture);
            }
        }

        internal static string RoofZone_CornerRoofSubR {
            get {
                return ResourceManager.GetString("RoofZone_CornerRoofSubR", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorCornerPrime {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorCornerPrime", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoofComplement {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoofComplement", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoofPrime {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoofPrime", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoofSubE {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoofSubE", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoofSubN {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoofSubN", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorRoofSubR {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorRoofSubR", resourceCulture);
            }
        }

        internal static string RoofZone_ExteriorWall {
            get {
                return ResourceManager.GetString("RoofZone_ExteriorWall", resourceCulture);
            }
        }

        internal static string RoofZone_InteriorRoof {
            get {
                return ResourceManager.GetString("RoofZone_InteriorRoof", resourceCulture);
            }
        }

        internal static string RoofZone_InteriorRoofComplement {
            get {
                return ResourceManager.GetString("RoofZone_InteriorRoofComplement", resourceCulture);
            }
        }

        internal static string RoofZone_InteriorRoofSubPrime {
            get {
                return ResourceManager.GetString("RoofZone_InteriorRoofSubPrime", resourceCulture);
            }
        }

        internal static string RoofZone_InteriorWall {
            get {
                return ResourceManager.GetString("RoofZone_InteriorWall", resourceCulture);
            }
        }

        internal static string RoofZone_NoZone {
            get {
                return ResourceManager.GetString("RoofZone_NoZone", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_A {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_A", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_B {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_B", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_C {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_C", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_D {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_D", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_E {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_E", resourceCulture);
            }
        }

        internal static string SeismicDesignCategory_F {
            get {
                return ResourceManager.GetString("SeismicDesignCategory_F", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_A {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_A", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_B {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_B", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_C {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_C", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_D {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_D", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_E {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_E", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_F {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_F", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_None {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_None", resourceCulture);
            }
        }

        internal static string SeismicDesignCategoryOverrideCategory_NotUsed {
            get {
                return ResourceManager.GetString("SeismicDesignCategoryOverrideCategory_NotUsed", resourceCulture);
            }
        }

        internal static string SiteClassCategory_A_HardRock {
            get {
                return ResourceManager.GetString("SiteClassCategory_A_HardRock", resourceCulture);
            }
        }

        internal static string SiteClassCategory_B_Estimated {
            get {
                return ResourceManager.GetString("SiteClassCategory_B_Estimated", resourceCulture);
            }
        }

        internal static string SiteClassCategory_B_Rock {
            get {
                return ResourceManager.GetString("SiteClassCategory_B_Rock", resourceCulture);
            }
        }

        internal static string SiteClassCategory_BC {
            get {
                return ResourceManager.GetString("SiteClassCategory_BC", resourceCulture);
            }
        }

        internal static string SiteClassCategory_C_VeryDenseSoil {
            get {
                return ResourceManager.GetString("SiteClassCategory_C_VeryDenseSoil", resourceCulture);
            }
        }

        internal static string SiteClassCategory_CD {
            get {
                return ResourceManager.GetString("SiteClassCategory_CD", resourceCulture);
            }
        }

        internal static string SiteClassCategory_D_Default {
            get {
                return ResourceManager.GetString("SiteClassCategory_D_Default", resourceCulture);
            }
        }

        internal static string SiteClassCategory_D_StiffSoil {
            get {
                return ResourceManager.GetString("SiteClassCategory_D_StiffSoil", resourceCulture);
            }
        }

        internal static string SiteClassCategory_DE {
            get {
                return ResourceManager.GetString("SiteClassCategory_DE", resourceCulture);
            }
        }

        internal static string SiteClassCategory_Default {
            get {
                return ResourceManager.GetString("SiteClassCategory_Default", resourceCulture);
            }
        }

        internal static string SiteClassCategory_E_SoftClaySoil {
            get {
                return ResourceManager.GetString("SiteClassCategory_E_SoftClaySoil", resourceCulture);
            }
        }

        internal static string SiteClassCategory_F_SiteResponseAnalysis {
            get {
                return ResourceManager.GetString("SiteClassCategory_F_SiteResponseAnalysis", resourceCulture);
            }
        }

        internal static string SnowLoadLocation_Ground {
            get {
                return ResourceManager.GetString("SnowLoadLocation_Ground", resourceCulture);
            }
        }

        internal static string SnowLoadLocation_IRCGround {
            get {
                return ResourceManager.GetString("SnowLoadLocation_IRCGround", resourceCulture);
            }
        }

        internal static string SnowLoadLocation_Roof {
            get {
                return ResourceManager.GetString("SnowLoadLocation_Roof", resourceCulture);
            }
        }

        internal static string SnowTerrainExposureCategory_AllOthers {
            get {
                return ResourceManager.GetString("SnowTerrainExposureCategory_AllOthers", resourceCulture);
            }
        }

        internal static string SnowTerrainExposureCategory_DenselyForested {
            get {
                return ResourceManager.GetString("SnowTerrainExposureCategory_DenselyForested", resourceCulture);
            }
        }

        internal static string SnowTerrainExposureCategory_OpenTerrain {
            get {
                return ResourceManager.GetString("SnowTerrainExposureCategory_OpenTerrain", resourceCulture);
            }
        }

        internal static string SolarConnectionPerpendicularSpacings_X1 {
            get {
                return ResourceManager.GetString("SolarConnectionPerpendicularSpacings_X1", resourceCulture);
            }
        }

        internal static string SolarConnectionPerpendicularSpacings_X2 {
            get {
                return ResourceManager.GetString("SolarConnectionPerpendicularSpacings_X2", resourceCulture);
            }
        }

        internal static string SolarConnectionPerpendicularSpacings_X3 {
            get {
                return ResourceManager.GetString("SolarConnectionPerpendicularSpacings_X3", resourceCulture);
            }
        }

        internal static string SolarConnectionPerpendicularSpacings_X4 {
            get {
                return ResourceManager.GetString("SolarConnectionPerpendicularSpacings_X4", resourceCulture);
            }
        }

        internal static string SolarDesignProcedures_Custom_Solar {
            get {
                return ResourceManager.GetString("SolarDesignProcedures_Custom_Solar", resourceCulture);
            }
        }

        internal static string SolarDesignProcedures_Solar_Ready {
            get {
                return ResourceManager.GetString("SolarDesignProcedures_Solar_Ready", resourceCulture);
            }
        }

        internal static string SolarInstallSide_From_Left {
            get {
                return ResourceManager.GetString("SolarInstallSide_From_Left", resourceCulture);
            }
        }

        internal static string SolarInstallSide_From_Right {
            get {
                return ResourceManager.GetString("SolarInstallSide_From_Right", resourceCulture);
            }
        }

        internal static string SolarPanelInstallationMethod_Left_Side {
            get {
                return ResourceManager.GetString("SolarPanelInstallationMethod_Left_Side", resourceCulture);
            }
        }

        internal static string SolarPanelInstallationMethod_Right_Side {
            get {
                return ResourceManager.GetString("SolarPanelInstallationMethod_Right_Side", resourceCulture);
            }
        }

        internal static string SolarPanelInstallationMethod_User_Defined {
            get {
                return ResourceManager.GetString("SolarPanelInstallationMethod_User_Defined", resourceCulture);
            }
        }

        internal static string SpectrumTypeCategory_Code {
            get {
                return ResourceManager.GetString("SpectrumTypeCategory_Code", resourceCulture);
            }
        }

        internal static string SpectrumTypeCategory_SiteSpecific {
            get {
                return ResourceManager.GetString("SpectrumTypeCategory_SiteSpecific", resourceCulture);
            }
        }

        internal static string SprinklerLoadDistributionEnum_AutomaticDistribution {
            get {
                return ResourceManager.GetString("SprinklerLoadDistributionEnum_AutomaticDistribution", resourceCulture);
            }
        }

        internal static string SprinklerLoadDistributionEnum_ManualDistribution {
            get {
                return ResourceManager.GetString("SprinklerLoadDistributionEnum_ManualDistribution", resourceCulture);
            }
        }

        internal static string StrongBackLocation_BottomChord {
            get {
                return ResourceManager.GetString("StrongBackLocation_BottomChord", resourceCulture);
            }
        }

        internal static string StrongBackLocation_NoRoomBetweenChords {
            get {
                return ResourceManager.GetString("StrongBackLocation_NoRoomBetweenChords", resourceCulture);
            }
        }

        internal static string StrongBackLocation_OverlapWeb {
            get {
                return ResourceManager.GetString("StrongBackLocation_OverlapWeb", resourceCulture);
            }
        }

        /// <summary>
        ///  Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Tbdbleps {
            get {
                object obj = ResourceManager.GetObject("Tbdbleps", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///  Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Tbposi {
            get {
                object obj = ResourceManager.GetObject("Tbposi", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string TerminatedEndConditionCategory_BridgeTermination {
            get {
                return ResourceManager.GetString("TerminatedEndConditionCategory_BridgeTermination", resourceCulture);
            }
        }

        internal static string TerminatedEndConditionCategory_TopPlateTermination {
            get {
                return ResourceManager.GetString("TerminatedEndConditionCategory_TopPlateTermination", resourceCulture);
            }
        }

        internal static string TerrainType_Open {
            get {
                return ResourceManager.GetString("TerrainType_Open", resourceCulture);
            }
        }

        internal static string TerrainType_Rough {
            get {
                return ResourceManager.GetString("TerrainType_Rough", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_ContinuouslyHeated {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_ContinuouslyHeated", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_IntentionallyBelowFreezing {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_IntentionallyBelowFreezing", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_JustAboveFreezing {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_JustAboveFreezing", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_JustBelowFreezing {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_JustBelowFreezing", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_KeptBelowFreezing {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_KeptBelowFreezing", resourceCulture);
            }
        }

        internal static string ThermalFactor_ASCE_Other {
            get {
                return ResourceManager.GetString("ThermalFactor_ASCE_Other", resourceCulture);
            }
        }

        internal static string TopChordGap_HalfInch {
            get {
                return ResourceManager.GetString("TopChordGap_HalfInch", resourceCulture);
            }
        }

        internal static string TopChordGap_OneAndAHalf {
            get {
                return ResourceManager.GetString("TopChordGap_OneAndAHalf", resourceCulture);
            }
        }

        internal static string TopChordGap_OverAllowedGap {
            get {
                return ResourceManager.GetString("TopChordGap_OverAllowedGap", resourceCulture);
            }
        }

        internal static string TopChordGap_ThreeAndAHalf {
            get {
                return ResourceManager.GetString("TopChordGap_ThreeAndAHalf", resourceCulture);
            }
        }

        internal static string TopChordGap_TwoAndAHalf {
            get {
                return ResourceManager.GetString("TopChordGap_TwoAndAHalf", resourceCulture);
            }
        }

        internal static string TopChordGap_ZeroInch {
            get {
                return ResourceManager.GetString("TopChordGap_ZeroInch", resourceCulture);
            }
        }

        internal static string TopologyShapeType_Plain {
            get {
                return ResourceManager.GetString("TopologyShapeType_Plain", resourceCulture);
            }
        }

        internal static string TopologyShapeType_ThreeDimenasionalAxiSymmetricalHill {
            get {
                return ResourceManager.GetString("TopologyShapeType_ThreeDimenasionalAxiSymmetricalHill", resourceCulture);
            }
        }

        internal static string TopologyShapeType_TwoDimensionalEscarpment {
            get {
                return ResourceManager.GetString("TopologyShapeType_TwoDimensionalEscarpment", resourceCulture);
            }
        }

        internal static string TopologyShapeType_TwoDimensionalHill {
            get {
                return ResourceManager.GetString("TopologyShapeType_TwoDimensionalHill", resourceCulture);
            }
        }

        /// <summary>
        ///  Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Trimend {
            get {
                object obj = ResourceManager.GetObject("Trimend", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string TrussLoadError_AutomaticSprinklerOnTopOrBottom {
            get {
                return ResourceManager.GetString("TrussLoadError_AutomaticSprinklerOnTopOrBottom", resourceCulture);
            }
        }

        internal static string TrussLoadError_SpanWarning {
            get {
                return ResourceManager.GetString("TrussLoadError_SpanWarning", resourceCulture);
            }
        }

        internal static string TrussLoadError_WarningBanner {
            get {
                return ResourceManager.GetString("TrussLoadError_WarningBanner", resourceCulture);
            }
        }

        internal static string TrussLoadError_WaterTankSpan {
            get {
                return ResourceManager.GetString("TrussLoadError_WaterTankSpan", resourceCulture);
            }
        }

        internal static string UnbalancedSnowLoadMethod_DoForAnyGeometry {
            get {
                return ResourceManager.GetString("UnbalancedSnowLoadMethod_DoForAnyGeometry", resourceCulture);
            }
        }

        internal static string UnbalancedSnowLoadMethod_OnlyAsNeededByCode {
            get {
                return ResourceManager.GetString("UnbalancedSnowLoadMethod_OnlyAsNeededByCode", resourceCulture);
            }
        }

        internal static string UnbalancedSnowLoadMethod_UniformSnowLoadCaseOnly {
            get {
                return ResourceManager.GetString("UnbalancedSnowLoadMethod_UniformSnowLoadCaseOnly", resourceCulture);
            }
        }

        internal static string UseExistingMaterialStatus_Disable {
            get {
                return ResourceManager.GetString("UseExistingMaterialStatus_Disable", resourceCulture);
            }
        }

        internal static string UseExistingMaterialStatus_DoNotUse {
            get {
                return ResourceManager.GetString("UseExistingMaterialStatus_DoNotUse", resourceCulture);
            }
        }

        internal static string UseExistingMaterialStatus_Use {
            get {
                return ResourceManager.GetString("UseExistingMaterialStatus_Use", resourceCulture);
            }
        }

        internal static string USOccupancyCategory_Agricultural {
            get {
                return ResourceManager.GetString("USOccupancyCategory_Agricultural", resourceCulture);
            }
        }

        internal static string USOccupancyCategory_Commercial {
            get {
                return ResourceManager.GetString("USOccupancyCategory_Commercial", resourceCulture);
            }
        }

        internal static string USOccupancyCategory_Essential {
            get {
                return ResourceManager.GetString("USOccupancyCategory_Essential", resourceCulture);
            }
        }

        internal static string USOccupancyCategory_Residential {
            get {
                return ResourceManager.GetString("USOccupancyCategory_Residential", resourceCulture);
            }
        }

        internal static string WallAngle_ANGLE_0 {
            get {
                return ResourceManager.GetString("WallAngle_ANGLE_0", resourceCulture);
            }
        }

        internal static string WallAngle_ANGLE_45 {
            get {
                return ResourceManager.GetString("WallAngle_ANGLE_45", resourceCulture);
            }
        }
    }
}
