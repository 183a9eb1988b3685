using System;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of an outlooker framing set, which no part declares (written from part 004's
    /// outlooker members and their factory, which read them, and part 088's input command, manager and
    /// fabricator, which make, copy and change them): the set's kind, the fabrication types of its
    /// outlookers and heel blocks, its verge (overlap, span material and analysis data, overhang), and
    /// its fascias (eave and rake kinds, the eave fascia's justification, the rake fascia material and
    /// the fascia members' extension). Only the settings part 004 reads so far; part 088 adds its own.
    /// </summary>
    [Serializable]
    public class OutlookerFramingProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The settings start as their fields' defaults (the property grid's base asks for this).
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }

        public OutlookerFramingProperties()
        {
        }

        public OutlookerFramingProperties(OutlookerFramingProperties source)
        {
            Type = source.Type;
            OutlookersFabricationType = source.OutlookersFabricationType;
            OutlookersHeelBlockingFabricationType = source.OutlookersHeelBlockingFabricationType;
            VergeOverlap = source.VergeOverlap;
            VergeSpanMaterial = source.VergeSpanMaterial;
            VergeSpanAnalysisInfo = source.VergeSpanAnalysisInfo;
            VergeOverhangDistance = source.VergeOverhangDistance;
            EaveFasciaType = source.EaveFasciaType;
            RakeFasciaType = source.RakeFasciaType;
            EaveFasciaJustification = source.EaveFasciaJustification;
            RakeFasciaMaterial = source.RakeFasciaMaterial;
            FasciaMemberExtension = source.FasciaMemberExtension;
            InfillBlockingRunDirection = source.InfillBlockingRunDirection;
        }

        /// <summary>
        /// Which way the set's infill blocking runs (part 088's outlooker fabricator).
        /// </summary>
        public OutlookerInfillBlockingRunDirection InfillBlockingRunDirection { get; set; }

        public OutlookerSetType Type { get; set; }

        public FabricatedType OutlookersFabricationType { get; set; }

        public FabricatedType OutlookersHeelBlockingFabricationType { get; set; }

        /// <summary>
        /// How far a verge sprocket overlaps the verge span member.
        /// </summary>
        public float VergeOverlap { get; set; }

        public DesignMaterialSelection VergeSpanMaterial { get; set; }

        public MaterialAnalysisInfo VergeSpanAnalysisInfo { get; set; }

        /// <summary>
        /// The verge's overhang from its end support (a vergeside set's; 0 for the other kinds).
        /// </summary>
        public float VergeOverhangDistance { get; set; }

        public OutlookerFasciaType EaveFasciaType { get; set; }

        public OutlookerFasciaType RakeFasciaType { get; set; }

        public FasciaJustification EaveFasciaJustification { get; set; }

        public DesignMaterialSelection RakeFasciaMaterial { get; set; }

        /// <summary>
        /// How far a purlin set's eave fascia runs on past its infill support.
        /// </summary>
        public float FasciaMemberExtension { get; set; }
    }

    /// <summary>
    /// Which way an outlooker set's infill blocking runs: along the members, or across them.
    /// </summary>
    public enum OutlookerInfillBlockingRunDirection
    {
        ParallelToMembers,
        PerpendicularToMembers
    }
}
