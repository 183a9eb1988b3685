using System;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces.Accessory;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of one outlooker or infill member, which no part declares (written from part 088's
    /// outlooker fabricator, which makes them from its set's settings, and part 004's outlooker members,
    /// which read them): its material and analysis data, the set's kind, how the member lies, which
    /// face it is placed from, its plies and whether it goes into the material lists.
    /// </summary>
    [Serializable]
    public class OutlookerInfillEntityProperties
    {
        public OutlookerInfillEntityProperties(DesignMaterialSelection material, MaterialAnalysisInfo analysisInfo,
            OutlookerSetType type, Orientation orientation, OoPlaneRefAxis justification, bool includeMaterials)
        {
            Material = material;
            AnalysisInfo = analysisInfo;
            Type = type;
            Orientation = orientation;
            Justification = justification;
            IncludeMaterials = includeMaterials;
            Ply = material != null ? material.SelectedMaterialPly : 1;
        }

        public OutlookerInfillEntityProperties(OutlookerInfillEntityProperties source)
            : this(source.Material, source.AnalysisInfo, source.Type, source.Orientation, source.Justification, source.IncludeMaterials)
        {
            Ply = source.Ply;
        }

        public DesignMaterialSelection Material { get; set; }

        public MaterialAnalysisInfo AnalysisInfo { get; set; }

        /// <summary>
        /// The kind of outlooker set the member belongs to.
        /// </summary>
        public OutlookerSetType Type { get; set; }

        /// <summary>
        /// Whether the member stands on edge, lies on its side or flat.
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// The face of the member that its reference line gives.
        /// </summary>
        public OoPlaneRefAxis Justification { get; set; }

        public bool IncludeMaterials { get; set; }

        public int Ply { get; set; }
    }
}
