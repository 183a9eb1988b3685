using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The values that a material label template's tokens are replaced by (see
    /// LabelTemplateParserHelper): texts as shown, and the dimensions and thinned flag that
    /// expression templates compare. Texts start empty.
    /// </summary>
    [Serializable]
    public partial class MaterialLabelTokenTemplateData
    {
        public string LabelTokenDepth { get; set; } = string.Empty;
        public string LabelTokenActualDepth { get; set; } = string.Empty;
        public string LabelTokenWidth { get; set; } = string.Empty;
        public string LabelTokenActualWidth { get; set; } = string.Empty;
        public string LabelTokenGrade { get; set; } = string.Empty;
        public string LabelTokenCondition { get; set; } = string.Empty;
        public string LabelTokenSpecies { get; set; } = string.Empty;
        public string LabelTokenTreatment { get; set; } = string.Empty;
        public string LabelTokenMaterialName { get; set; } = string.Empty;
        public string LabelTokenLength { get; set; } = string.Empty;
        public string LabelTokenExactLength { get; set; } = string.Empty;
        public string LabelTokenPlank { get; set; } = string.Empty;
        public string LabelTokenMaterialSeries { get; set; } = string.Empty;
        public string LabelTokenMemberLabel { get; set; } = string.Empty;
        public string LabelTokenSize { get; set; } = string.Empty;
        public string LabelTokenMemberName { get; set; } = string.Empty;
        public string LabelTokenQuantity { get; set; } = string.Empty;
        public string LabelTokenPly { get; set; } = string.Empty;
        public bool LabelTokenThinned { get; set; }

        public float LabelTokenLengthValue { get; set; }
        public float LabelTokenWidthValue { get; set; }
        public float LabelTokenDepthValue { get; set; }

        // The exact length and actual sizes as numbers (the member's cut length, the material's
        // actual width and depth), beside the texts shown for them.
        public float LabelTokenExactLengthValue { get; set; }
        public float LabelTokenActualWidthValue { get; set; }
        public float LabelTokenActualDepthValue { get; set; }

        /// <summary>The product label prefix of an engineered (i-level) product (ProductLabelSettings.ProductPrefix).</summary>
        public string LabelTokeniLevelProductLabel { get; set; } = string.Empty;
    }
}
