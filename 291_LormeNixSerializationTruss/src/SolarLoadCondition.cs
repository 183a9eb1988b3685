/*
 * Collects the solar load settings for one truss: the enable switch, design procedure,
 * installation method, dead load and connection spacing, plus the piggyback options and angles,
 * the zone counts, the list of SolarZone spans and a SolarLoadTrussContext with the truss
 * geometry. Nothing is computed. Values go in through the constructor or the setters and come out
 * through the getters. The zone list and the context are kept by reference, so this object shares
 * them with whoever built it.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class SolarLoadCondition
    {
        #region constructors

        public SolarLoadCondition() { }

        /// <summary>
        /// Takes fourteen positional parameters with same-typed runs side by side: generatedZones
        /// and supportedZones are both int?, and the three piggyback values are all double?. A
        /// swapped pair still compiles, so match positions exactly or use named arguments.
        /// </summary>
        public SolarLoadCondition(
            bool? solarLoadingEnabled,
            SolarDesignProcedures? solarDesignType,
            SolarPanelInstallationMethod? installationType,
            double? solarDeadLoadPsf,
            List<SolarZone> solarZones,
            double? connectionParallel,
            SolarConnectionPerpendicularSpacings? connectionMultiple,
            bool? applySolarLoadOnPiggyBack,
            int? generatedZones,
            int? supportedZones,
            SolarLoadTrussContext trussContext,
            double? piggybackAngleLeft,
            double? piggybackAngleRight,
            double? piggybackMidPoint)
        {
            this.SolarLoadingEnabled = solarLoadingEnabled;
            this.SolarDesignType = solarDesignType;
            this.InstallationType = installationType;
            this.SolarDeadLoadPsf = solarDeadLoadPsf;
            // Stores the caller's list itself, not a copy, so later changes to that list show
            // through SolarZones.
            this.SolarZones = solarZones;
            this.ConnectionParallel = connectionParallel;
            this.ConnectionMultiple = connectionMultiple;
            this.ApplySolarLoadOnPiggyBack = applySolarLoadOnPiggyBack;
            this.GeneratedZones = generatedZones;
            this.SupportedZones = supportedZones;
            this.TrussContext = trussContext;
            this.PiggybackAngleLeft = piggybackAngleLeft;
            this.PiggybackAngleRight = piggybackAngleRight;
            this.PiggybackMidPoint = piggybackMidPoint;
        }
        #endregion

        #region properties
        public bool? SolarLoadingEnabled { get; set; }
        public SolarDesignProcedures? SolarDesignType { get; set; }
        public SolarPanelInstallationMethod? InstallationType { get; set; }
        public double? SolarDeadLoadPsf { get; set; }
        /// <summary>
        /// This is null after the parameterless constructor, so readers must check it before
        /// iterating.
        /// </summary>
        public List<SolarZone> SolarZones { get; set; }
        public double? ConnectionParallel { get; set; }
        public SolarConnectionPerpendicularSpacings? ConnectionMultiple { get; set; }
        public bool? ApplySolarLoadOnPiggyBack { get; set; }
        public int? GeneratedZones { get; set; }
        public int? SupportedZones { get; set; }
        public SolarLoadTrussContext TrussContext {get;set;}
        public double? PiggybackAngleLeft { get; set; }
        public double? PiggybackAngleRight { get; set; }
        public double? PiggybackMidPoint { get; set; }
        #endregion  

    }
}
