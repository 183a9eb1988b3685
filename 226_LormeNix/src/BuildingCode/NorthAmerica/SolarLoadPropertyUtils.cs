/*
 * Solar-loading predicates for a North American building-code setup, exposed as public static
 * delegate fields. Most of them pass through IsValidType, which yields false unless
 * LoadingStandardProperties is a LoadingStandardPropertiesNBCC. They then test that object's
 * SolarLoadingCondition together with the building code, occupancy category and a caller-supplied
 * trussExists flag. Several predicates call other delegate fields, such as
 * checkIfSolarloadingEnabled, at the moment they run. Reassigning one public field therefore
 * changes every predicate built on it.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using System;
using System.Linq;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Solar loading counts as enabled only when SolarLoadingEnabled is set and the code is one of
    /// the three listed NBCC editions. checkIfResidential, checkForPiggyback,
    /// checkForPiggybackOptionsVisible and checkIfZonesCountIsVariable all require that.
    /// checkIfCustomSolar is true for a Custom_Solar design type or for any non-residential
    /// occupancy. checkIfZoneBrowsabled also needs zoneNum to be at most SupportedZones: with 3
    /// supported zones, zone 4 is rejected. solarOptionsVisible never reads the loading properties;
    /// it rejects the Shedding and StairCase application types.
    /// </summary>
    public static class SolarLoadPropertyUtils
    {
        /**
         * Buildcode restrictions for solar loading 
         * */
        static LormeNix.Defaults.BuildingCode[] buildingCodesAllowingSolar
            = { Defaults.BuildingCode.NBCC2005, Defaults.BuildingCode.NBCC2010, Defaults.BuildingCode.NBCC2015 };

        /**
         * solarRestrictedApplicationType 
         * */
        static LormeNix.Defaults.TrussApplicationType[] solarRetrictedApplicationTypes = { Defaults.TrussApplicationType.Shedding, Defaults.TrussApplicationType.StairCase };

        /**
         * lambda function for checkIfSolarLoadingEnabled
         * */
        public static Func<BuildingCodePropertiesNA, bool> checkIfSolarloadingEnabled = (BuildingCodePropertiesNA c) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => { return d.SolarLoadingCondition.SolarLoadingEnabled && SolarSupportingBuildCode((Defaults.BuildingCode)c.BuildingCodeEng); });

        /**
         * lambda function for solarOptionsVisible
         * */
        public static Func<BuildingCodePropertiesNA, Defaults.TrussApplicationType, bool> solarOptionsVisible =
            (BuildingCodePropertiesNA c, Defaults.TrussApplicationType appType) => SolarSupportingBuildCode((Defaults.BuildingCode)c.BuildingCodeEng) && !solarRetrictedApplicationTypes.Contains(appType);

        /**
         * lambda function for checkIfCustomSolar
         * */
        public static Func<BuildingCodePropertiesNA, bool> checkIfCustomSolar =
            (BuildingCodePropertiesNA c) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.SolarDesignType == SolarDesignProcedures.Custom_Solar || c.OccupancyCategory != Defaults.OccupancyCategory.Residential);

        /**
         * lambda function for checkIfZonesCountIsVariable
         * */
        public static Func<BuildingCodePropertiesNA, bool, bool> checkIfZonesCountIsVariable =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => checkIfSolarloadingEnabled(c) && (d.SolarLoadingCondition.InstallationType == Engineering.BuildingCode.SolarPanelInstallationMethod.CustomerSpecific || !trussExists));


        /**
         * lambda function for checkIfTrussLevel
         * */
        public static Func<BuildingCodePropertiesNA, bool, bool> checkIfTrussLevel =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => trussExists && d.SolarLoadingCondition.SolarLoadingEnabled && SolarSupportingBuildCode((Defaults.BuildingCode)c.BuildingCodeEng));


        /// <summary>
        /// Appends one space per zone number, so ("Zone", 2) gives "Zone" followed by two spaces. A
        /// zone of 0 or below returns the name unchanged.
        /// </summary>
        public static Func<string, int, string> createUniqueZonePropName =
            (string propName, int zoneNumber) => { string v = propName; for (int i = 0; i < zoneNumber; ++i) v += " "; return v; };
        /**
         * lambda function for checkIfZoneBrowsabled
         * */
        public static Func<BuildingCodePropertiesNA, int, bool, bool> checkIfZoneBrowsabled =
            (BuildingCodePropertiesNA c, int zoneNum, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => { return (trussExists && d.SolarLoadingCondition.SolarLoadingEnabled && SolarSupportingBuildCode((Defaults.BuildingCode)c.BuildingCodeEng) && !(zoneNum > d.SolarLoadingCondition.SupportedZones)); });

        /**
         * lambda function for checkIfZoneUserControlled
         * */
        public static Func<BuildingCodePropertiesNA, bool, bool> checkIfZoneUserControlled =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => trussExists && d.SolarLoadingCondition.SolarLoadingEnabled && SolarSupportingBuildCode((Defaults.BuildingCode)c.BuildingCodeEng) && d.SolarLoadingCondition.InstallationType == Engineering.BuildingCode.SolarPanelInstallationMethod.CustomerSpecific);

        /// <summary>
        /// A truss counts as mono when its solar chord model holds exactly one chord whose angle is
        /// not near zero within Tolerance.LargeAngle. A null context or model yields false.
        /// isLeftSideMono and isRightSideMono then split on the sign of that single chord's angle:
        /// positive is left, negative is right. Both also require trussExists.
        /// </summary>
        private static Func<BuildingCodePropertiesNA, bool> isMonoCheck =
            (BuildingCodePropertiesNA c) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => d.SolarLoadingCondition.TrussContext != null && d.SolarLoadingCondition.TrussContext.TrussSolarChordModel != null && d.SolarLoadingCondition.TrussContext.TrussSolarChordModel.Count == 1 && !Geometry.Utilities.Tolerance.IsNearZero(d.SolarLoadingCondition.TrussContext.TrussSolarChordModel[0].chordAngle, Geometry.Utilities.Tolerance.LargeAngle));

        /**
         * lambda function for isLeftSideMono
         * */
        public static Func<BuildingCodePropertiesNA, bool, bool> isLeftSideMono =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => trussExists && isMonoCheck(c) && d.SolarLoadingCondition.TrussContext.TrussSolarChordModel[0].chordAngle > 0.0);


        /**
         * lambda function for isRightSideMono
         * */
        public static Func<BuildingCodePropertiesNA, bool, bool> isRightSideMono =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => trussExists && isMonoCheck(c) && d.SolarLoadingCondition.TrussContext.TrussSolarChordModel[0].chordAngle < 0.0);

        /**
         *  lambda function for checkIfResidential
         * */
        public static Func<BuildingCodePropertiesNA, bool> checkIfResidential =
            (BuildingCodePropertiesNA c) => c.OccupancyCategory == Defaults.OccupancyCategory.Residential && checkIfSolarloadingEnabled(c);

        /***
         * lambda function for checkForPiggyback
         */
        public static Func<BuildingCodePropertiesNA, bool> checkForPiggyback =
            (BuildingCodePropertiesNA c) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties, (LoadingStandardPropertiesNBCC d) => checkIfSolarloadingEnabled(c) && ((LoadingStandardPropertiesNBCC)c.LoadingStandardProperties).PiggyBackTruss);


        /**
         * lambda function for checkForPiggybackOptionsVisible
         */
        public static Func<BuildingCodePropertiesNA, bool, bool> checkForPiggybackOptionsVisible =
            (BuildingCodePropertiesNA c, bool trussExists) => IsValidType<LoadingStandardPropertiesNBCC>(c.LoadingStandardProperties,
            (LoadingStandardPropertiesNBCC d) => checkIfSolarloadingEnabled(c) && trussExists && d.SolarLoadingCondition.TrussContext.PiggybackChordInTruss && d.SolarLoadingCondition.InstallationType != Engineering.BuildingCode.SolarPanelInstallationMethod.CustomerSpecific);


        /// <summary>
        /// The is test is false for null and for any other type. So f runs only on a real
        /// CheckType, and a mismatch reads as false instead of throwing on the cast.
        /// </summary>
        private static bool IsValidType<CheckType>(object t, Func<CheckType, bool> f)
        {
            if (!(t is CheckType))
                return false;

            return f((CheckType)t);
        }
        /// <summary>
        /// Callers cast BuildingCodeEng to Defaults.BuildingCode before this membership test
        /// against the three listed editions.
        /// </summary>
        private static bool SolarSupportingBuildCode(Defaults.BuildingCode code)
        {
            return buildingCodesAllowingSolar.Contains(code);
        }
    }
}
