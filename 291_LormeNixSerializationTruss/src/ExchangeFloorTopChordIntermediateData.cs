/*
 * Stores a floor top-chord intermediate detail as nullable values: vertical counts on each side of
 * the support, block and material options, a field-cut flag, bottom-chord continuity, a bearing
 * gap and additional top chord settings. It shares several property names with
 * ExchangeFloorTopChordEndData, but the two classes are not linked.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorTopChordIntermediateData : ITrussDetailData
    {
        /// <summary>
        /// The right-hand count is declared before the left-hand one, and the constructor takes
        /// them in the same order. Positional callers must therefore pass the right count first,
        /// and since both are int? a swap goes unnoticed.
        /// </summary>
        public int? VerticalsRightOfSupport { get; set; }

        public int? VerticalsLeftOfSupport { get; set; }

        public bool? IncludeBlock { get; set; }

        public bool? CutInField { get; set; }

        public bool? ContinuousBottomChord { get; set; }

        public Guid? BlockMaterialID { get; set; }

        public float? BearingGap { get; set; }

        public int? AdditionalTopChordPly { get; set; }

        public bool? AddAdditionalTopChord { get; set; }

        public bool? SpecifyBlockMaterial { get; set; }

        public ExchangeFloorTopChordIntermediateData()
        {
        }

        public ExchangeFloorTopChordIntermediateData(int? verticalsRightOfSupport, int? verticalsLeftOfSupport, bool? includeBlock, bool? cutInField, bool? continuousBottomChord, Guid? blockMaterialID, float? bearingGap, int? additionalTopChordPly, bool? addAdditionalTopChord, bool? specifyBlockMaterial)
        {
            VerticalsRightOfSupport = verticalsRightOfSupport;
            VerticalsLeftOfSupport = verticalsLeftOfSupport;
            IncludeBlock = includeBlock;
            CutInField = cutInField;
            ContinuousBottomChord = continuousBottomChord;
            BlockMaterialID = blockMaterialID;
            BearingGap = bearingGap;
            AdditionalTopChordPly = additionalTopChordPly;
            AddAdditionalTopChord = addAdditionalTopChord;
            SpecifyBlockMaterial = specifyBlockMaterial;
        }
    }
}
