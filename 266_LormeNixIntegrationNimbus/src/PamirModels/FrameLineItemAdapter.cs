/*
 * Line item for one designed frame. On top of the base label, quantity, cost and price, it adds
 * geometry, member sizes, weights, split costs, design references and shipping dimensions. It only
 * holds values set by its creator; nothing here computes or checks them.
 */
using System;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    using BelvoDex.Gateways.Designer.Client.Export;

    internal class FrameLineItemAdapter : LineItemAdapter, IFrameLineItemAdapter
    {
        /// <summary>
        /// Only these three strings default to string.Empty; FrameId, TrussRef and the other
        /// strings stay null unless set.
        /// </summary>
        public string Type { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string ImageSvg { get; set; } = string.Empty;
        public short PlyCount { get; set; }
        /// <summary>
        /// The material, labour and miscellaneous costs sit beside the base Cost; nothing here sums
        /// them into Cost or Price.
        /// </summary>
        public decimal MaterialCost { get; set; }
        public decimal LabourCost { get; set; }
        public decimal MiscellaneousCost { get; set; }
        public string FrameId { get; set; }
        public string TrussRef { get; set; }
        /// <summary>
        /// TcPitches and BcPitches are text, not numbers, so no unit or format is enforced here.
        /// </summary>
        public string TcPitches { get; set; }
        public string BcPitches { get; set; }
        public decimal BaseSpan { get; set; }
        public decimal OverallSpan { get; set; }
        public decimal LeftHeelHeight { get; set; }
        public decimal RightHeelHeight { get; set; }
        public decimal OverhangDimensionLeft { get; set; }
        public decimal OverhangDimensionRight { get; set; }
        public decimal CantileverDimensionLeft { get; set; }
        public decimal CantileverDimensionRight { get; set; }
        public decimal StubDimensionLeft { get; set; }
        public decimal StubDimensionRight { get; set; }
        public string SoftwareVersion { get; set; }
        public string BasisOfStructuralDesign { get; set; }
        public string DesignOfTimberStructures { get; set; }
        /// <summary>
        /// HandlingWeightSinglePly is stored separately; HandlingWeight is not derived from it or
        /// from PlyCount here.
        /// </summary>
        public decimal HandlingWeight { get; set; }
        public decimal HandlingWeightSinglePly { get; set; }
        public decimal CladdingAndPackingWeight { get; set; }
        public decimal AtticRoomWidth { get; set; }
        public decimal AtticRoomHeight { get; set; }
        public decimal FrameBodyHeight { get; set; }
        public decimal FrameOverallHeight { get; set; }
        public decimal FrameThickness { get; set; }
        public decimal TcDepth { get; set; }
        public decimal TcThickness { get; set; }
        public decimal BcDepth { get; set; }
        public decimal BcThickness { get; set; }
        public string TimberGrades { get; set; }
        public decimal TimberVolume { get; set; }
        /// <summary>
        /// QuantityMembers and QuantityJoints are int, while the base Quantity is short.
        /// </summary>
        public int QuantityMembers { get; set; }
        public decimal ShippingHeight { get; set; }
        public decimal ShippingLength { get; set; }
        public decimal Area { get; set; }
        public int QuantityJoints { get; set; }
    }
}
