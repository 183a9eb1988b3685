using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a verge sprocket, which no part declares (written from part 004's outlooker
    /// member factory, which makes them from a member's settings and its set's verge settings): the
    /// member's own settings with the verge overlap and the verge span's material and analysis data.
    /// </summary>
    [Serializable]
    public class VergeSprocketProperties : OutlookerInfillEntityProperties
    {
        public VergeSprocketProperties(OutlookerInfillEntityProperties props, float vergeOverlap, DesignMaterialSelection vergeSpanMaterial, MaterialAnalysisInfo vergeSpanAnalysisInfo)
            : base(props)
        {
            VergeOverlap = vergeOverlap;
            VergeSpanMaterial = vergeSpanMaterial;
            VergeSpanAnalysisInfo = vergeSpanAnalysisInfo;
        }

        public VergeSprocketProperties(VergeSprocketProperties source)
            : this(source, source.VergeOverlap, source.VergeSpanMaterial, source.VergeSpanAnalysisInfo)
        {
        }

        public float VergeOverlap { get; set; }

        public DesignMaterialSelection VergeSpanMaterial { get; set; }

        public MaterialAnalysisInfo VergeSpanAnalysisInfo { get; set; }
    }
}
