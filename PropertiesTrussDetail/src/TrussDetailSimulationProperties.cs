using System;
using LormeNix.DisplayProperties;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a truss-detail simulation (part 112): the truss parameters the custom
    /// detail is simulated with, which the detail's creator reads as its simulated information.
    /// </summary>
    [Serializable]
    public class TrussDetailSimulationProperties : PropertiesBase, ICustomDetailSimulatedInformation
    {
        public TrussDetailSimulationProperties()
        {
        }

        /// <summary>
        /// A copy of the source's values; the materials are shared.
        /// </summary>
        public TrussDetailSimulationProperties(TrussDetailSimulationProperties src)
            : base(src)
        {
            ApplicationType = src.ApplicationType;
            DetailCondition = src.DetailCondition;
            BuildType = src.BuildType;
            RoofSlope = src.RoofSlope;
            CeilingSlope = src.CeilingSlope;
            HeelHeight = src.HeelHeight;
            CantileverLength = src.CantileverLength;
            OverhangLength = src.OverhangLength;
            BearingSize = src.BearingSize;
            HeelMethod = src.HeelMethod;
            SplicingMethod = src.SplicingMethod;
            HasOverhangBearing = src.HasOverhangBearing;
            OverhangBearingX = src.OverhangBearingX;
            OverhangBearingY = src.OverhangBearingY;
            TCMaterial = src.TCMaterial;
            BCMaterial = src.BCMaterial;
            EndVerticalMaterial = src.EndVerticalMaterial;
        }

        public TrussType ApplicationType { get; set; }

        public CustomDetailCondition DetailCondition { get; set; }

        public TrussBuildType BuildType { get; set; }

        public float RoofSlope { get; set; }

        public float CeilingSlope { get; set; }

        public float HeelHeight { get; set; }

        public float CantileverLength { get; set; }

        public float OverhangLength { get; set; }

        public float BearingSize { get; set; }

        public CustomDetailHeelMethod HeelMethod { get; set; }

        public CustomDetailSplicingMethods SplicingMethod { get; set; }

        public bool HasOverhangBearing { get; set; }

        public float OverhangBearingX { get; set; }

        public float OverhangBearingY { get; set; }

        public IMaterial TCMaterial { get; set; }

        public IMaterial BCMaterial { get; set; }

        public IMaterial EndVerticalMaterial { get; set; }

        /// <summary>
        /// No value has a default other than its type's.
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }
    }
}
