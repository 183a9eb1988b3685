/*
 * Holds solar panel load input: a design type, an installation type, a dead load, a list of
 * SolarDist spans, connection spacing and a piggyback flag. Compared with SolarLoadCondition, the
 * spans are SolarDist rather than SolarZone, and ConnectionMultiple is a plain int? rather than an
 * enum.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class SolarPanelLoadCondition
    {
        #region constructors
        public SolarPanelLoadCondition() { }

        public SolarPanelLoadCondition(
            SolarTypeEnum? solarDesignType,
            SolarPanelInstallationTypeEnum? installationType,
            double? solarDeadLoad,
            List<SolarDist> solarDistanceArray,
            double? connectionParallel,
            int? connectionMultiple,
            bool? applySolarLoadOnPiggyBack )
        {
            this.SolarDesignType = solarDesignType;
            this.InstallationType = installationType;
            this.SolarDeadLoad = solarDeadLoad;
            // Keeps the caller's list by reference, and a null argument leaves SolarDistanceArray
            // null.
            this.SolarDistanceArray = solarDistanceArray;
            this.ConnectionParallel = connectionParallel;
            this.ConnectionMultiple = connectionMultiple;
            this.ApplySolarLoadOnPiggyBack = applySolarLoadOnPiggyBack;
        }
        #endregion

        #region properties
        public SolarTypeEnum? SolarDesignType { get; set; }
        public SolarPanelInstallationTypeEnum? InstallationType { get; set; }
        public double? SolarDeadLoad { get; set; }
        public List<SolarDist> SolarDistanceArray { get; set; }
        public double? ConnectionParallel { get; set; }
        public int? ConnectionMultiple { get; set; }
        public bool? ApplySolarLoadOnPiggyBack { get; set; }
        #endregion
    }
}
