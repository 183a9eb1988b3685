/*
 * Holds the settings of a floor truss top-chord end detail, all nullable: the end detail type,
 * block options, end verticals, first-panel webbing, bottom-chord cutback and an additional top
 * chord. It is filled through setters after the parameterless constructor, or through the full
 * constructor. ExchangeFloorKeyData holds one as its top-chord end settings. Several settings come
 * in pairs of an auto flag and a value, such as AutoCalculateBlockCount with NumberOfBlocks; the
 * class stores both and never chooses between them.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorTopChordEndData : ITrussDetailData
    {
        public FloorTopChordEndDetailType? TopChordEndDetail { get; set; }

        /// <summary>
        /// IncludeBlock, SpecifyBlockMaterial and BlockMaterialID are separate values. Setting
        /// either flag neither fills nor clears the Guid.
        /// </summary>
        public bool? IncludeBlock { get; set; }

        public bool? HasEndVertical { get; set; }

        public bool? FirstPanelWithFortyFiveDegreeWeb { get; set; }

        public bool? FirstPanelHasWebbing { get; set; }

        public AnalyticalDesignMethodEndChoice? AnalyticalDesignMethodEnd { get; set; }

        public int? EndVerticals { get; set; }

        public bool? DoubleWeb { get; set; }

        public bool? IncludeVertAtEndOfFirstWeb { get; set; }

        public int? CutBottomChordByVerticals { get; set; }

        /// <summary>
        /// Capitalised BottomChordHoldBack here, unlike BottomChordHoldback in
        /// ExchangeFloorEndData, so code that maps between the two must use each exact name.
        /// </summary>
        public float? BottomChordHoldBack { get; set; }

        public Guid? BlockMaterialID { get; set; }

        public float? BearingGap { get; set; }

        public bool? AutoCalculateAdditionalTopChordLength { get; set; }

        public bool? AutoTrimAdditionalTC { get; set; }

        /// <summary>
        /// A ply count kept apart from the AddAdditionalTopChord flag. A ply value can be stored
        /// while the flag is false or null.
        /// </summary>
        public int? AdditionalTopChordPly { get; set; }

        public float? AdditionalTopChordLength { get; set; }

        public bool? AddAdditionalTopChordEndVertical { get; set; }

        public bool? AddAdditionalTopChord { get; set; }

        /// <summary>
        /// With AutoCalculateBlockCount true, NumberOfBlocks is still stored as given; nothing here
        /// overwrites or ignores it.
        /// </summary>
        public bool? AutoCalculateBlockCount { get; set; }

        public int? NumberOfBlocks { get; set; }

        public bool? SpecifyBlockMaterial { get; set; }

        public bool? CutLowerTCToVertical { get; set; }

        public ExchangeFloorTopChordEndData()
        {
        }

        /// <summary>
        /// Copies each argument to its matching property in declaration order, without validation.
        /// Many adjacent parameters share the type bool?, so swapped arguments still compile.
        /// </summary>
        public ExchangeFloorTopChordEndData(FloorTopChordEndDetailType? topChordEndDetail, bool? includeBlock, bool? hasEndVertical, bool? firstPanelWithFortyFiveDegreeWeb, bool? firstPanelHasWebbing, AnalyticalDesignMethodEndChoice? analyticalDesignMethodEnd, int? endVerticals, bool? doubleWeb, bool? includeVertAtEndOfFirstWeb, int? cutBottomChordByVerticals, float? bottomChordHoldBack, Guid? blockMaterialID, float? bearingGap, bool? autoCalculateAdditionalTopChordLength, bool? autoTrimAdditionalTC, int? additionalTopChordPly, float? additionalTopChordLength, bool? addAdditionalTopChordEndVertical, bool? addAdditionalTopChord, bool? autoCalculateBlockCount, int? numberOfBlocks, bool? specifyBlockMaterial, bool? cutLowerTCToVertical)
        {
            TopChordEndDetail = topChordEndDetail;
            IncludeBlock = includeBlock;
            HasEndVertical = hasEndVertical;
            FirstPanelWithFortyFiveDegreeWeb = firstPanelWithFortyFiveDegreeWeb;
            FirstPanelHasWebbing = firstPanelHasWebbing;
            AnalyticalDesignMethodEnd = analyticalDesignMethodEnd;
            EndVerticals = endVerticals;
            DoubleWeb = doubleWeb;
            IncludeVertAtEndOfFirstWeb = includeVertAtEndOfFirstWeb;
            CutBottomChordByVerticals = cutBottomChordByVerticals;
            BottomChordHoldBack = bottomChordHoldBack;
            BlockMaterialID = blockMaterialID;
            BearingGap = bearingGap;
            AutoCalculateAdditionalTopChordLength = autoCalculateAdditionalTopChordLength;
            AutoTrimAdditionalTC = autoTrimAdditionalTC;
            AdditionalTopChordPly = additionalTopChordPly;
            AdditionalTopChordLength = additionalTopChordLength;
            AddAdditionalTopChordEndVertical = addAdditionalTopChordEndVertical;
            AddAdditionalTopChord = addAdditionalTopChord;
            AutoCalculateBlockCount = autoCalculateBlockCount;
            NumberOfBlocks = numberOfBlocks;
            SpecifyBlockMaterial = specifyBlockMaterial;
            CutLowerTCToVertical = cutLowerTCToVertical;
        }
    }
}
