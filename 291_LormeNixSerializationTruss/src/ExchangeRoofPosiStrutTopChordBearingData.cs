namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof Posi Strut top chord bearing.
    /// </summary>
    public sealed class ExchangeRoofPosiStrutTopChordBearingData : ITrussDetailData {
        /// <summary>
        /// Gets or sets a value indicating whether the ledger placement.
        /// </summary>
        public System.Nullable<bool> LedgerPlacement {
            // A nullable bool: null leaves the ledger placement unspecified rather than false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ledger offset distance.
        /// </summary>
        public System.Nullable<float> LedgerOffsetDistance {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the gap distance.
        /// </summary>
        public System.Nullable<float> GapDistance {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end vertical plies.
        /// </summary>
        public System.Nullable<int> EndVerticalPlies {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the vertical member orientation.
        /// </summary>
        public System.Nullable<MemberOrientationType> VerticalMemberOrientation {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the include block.
        /// </summary>
        public System.Nullable<bool> IncludeBlock {
            // Kept independent of NumberOfBlocks and BlockMaterialID; nothing here clears those
            // when this is false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the has end vertical.
        /// </summary>
        public System.Nullable<bool> HasEndVertical {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the end detail.
        /// </summary>
        public System.Nullable<PosiStrutTopChordEndDetailType> EndDetailType {
            // This end detail uses a different enum type from the bottom chord bearing classes, so
            // values do not carry across by type.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the fire cut offset.
        /// </summary>
        public System.Nullable<float> FireCutOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the analytical design method end.
        /// </summary>
        public System.Nullable<AnalyticalDesignMethodEndChoice> AnalyticalDesignMethodEnd {
            // Null means no design method end choice was supplied.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bearing gap.
        /// </summary>
        public System.Nullable<float> BearingGap {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the first panel with forty five degree web.
        /// </summary>
        public System.Nullable<bool> FirstPanelWithFortyFiveDegreeWeb {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the first panel has webbing.
        /// </summary>
        public System.Nullable<bool> FirstPanelHasWebbing {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end verticals.
        /// </summary>
        public System.Nullable<int> EndVerticals {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the double web.
        /// </summary>
        public System.Nullable<bool> DoubleWeb {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cut bottom chord by verticals.
        /// </summary>
        public System.Nullable<int> CutBottomChordByVerticals {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bottom chord hold back.
        /// </summary>
        public System.Nullable<float> BottomChordHoldBack {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the block material ID.
        /// </summary>
        public System.Nullable<System.Guid> BlockMaterialID {
            // Stored whether or not SpecifyBlockMaterial is true; null and Guid.Empty are kept as
            // distinct values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add additional top chord.
        /// </summary>
        public System.Nullable<bool> AddAdditionalTopChord {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional top chord ply.
        /// </summary>
        public System.Nullable<int> AdditionalTopChordPly {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the auto calculate additional top chord length.
        /// </summary>
        public System.Nullable<bool> AutoCalculateAdditionalTopChordLength {
            // Both this flag and AdditionalTopChordLength are stored as given; setting the flag
            // does not clear or compute the length here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional top chord length.
        /// </summary>
        public System.Nullable<float> AdditionalTopChordLength {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add additional top chord end vertical.
        /// </summary>
        public System.Nullable<bool> AddAdditionalTopChordEndVertical {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the auto calculate block count.
        /// </summary>
        public System.Nullable<bool> AutoCalculateBlockCount {
            // Both this flag and NumberOfBlocks are stored; nothing here computes a count when the
            // flag is true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of blocks.
        /// </summary>
        public System.Nullable<int> NumberOfBlocks {
            // A nullable int with no check on sign, so 0 or negative counts pass through.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the specify block material.
        /// </summary>
        public System.Nullable<bool> SpecifyBlockMaterial {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the bottom chord extension required.
        /// </summary>
        public System.Nullable<bool> BottomChordExtensionRequired {
            // The extension value is kept even when this flag is false or null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bottom chord extension value.
        /// </summary>
        public System.Nullable<float> BottomChordExtensionValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pelmet end bottom chord offset.
        /// </summary>
        public System.Nullable<float> PelmetEndBottomChordOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pelmet end bottom chord hold back.
        /// </summary>
        public System.Nullable<float> PelmetEndBottomChordHoldBack {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pelmet end number of full verticals.
        /// </summary>
        public System.Nullable<int> PelmetEndNumberOfFullVerticals {
            // A plain nullable count; null means none was supplied, not zero verticals.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pelmet end full vertical offset.
        /// </summary>
        public System.Nullable<float> PelmetEndFullVerticalOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cut lower TC to vertical.
        /// </summary>
        public System.Nullable<bool> CutLowerTCToVertical {
            // Three states: true, false, or null for unspecified.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutTopChordBearingData"/> class.
        /// </summary>
        public ExchangeRoofPosiStrutTopChordBearingData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutTopChordBearingData"/> class.
        /// </summary>
        /// <param name="ledgerPlacement">Initial value of the <see cref="LedgerPlacement"/> property.</param>
        /// <param name="ledgerOffsetDistance">Initial value of the <see cref="LedgerOffsetDistance"/> property.</param>
        /// <param name="gapDistance">Initial value of the <see cref="GapDistance"/> property.</param>
        /// <param name="endVerticalPlies">Initial value of the <see cref="EndVerticalPlies"/> property.</param>
        /// <param name="verticalMemberOrientation">Initial value of the <see cref="VerticalMemberOrientation"/> property.</param>
        /// <param name="includeBlock">Initial value of the <see cref="IncludeBlock"/> property.</param>
        /// <param name="hasEndVertical">Initial value of the <see cref="HasEndVertical"/> property.</param>
        /// <param name="endDetailType">Initial value of the <see cref="EndDetailType"/> property.</param>
        /// <param name="fireCutOffset">Initial value of the <see cref="FireCutOffset"/> property.</param>
        /// <param name="analyticalDesignMethodEnd">Initial value of the <see cref="AnalyticalDesignMethodEnd"/> property.</param>
        /// <param name="bearingGap">Initial value of the <see cref="BearingGap"/> property.</param>
        /// <param name="firstPanelWithFortyFiveDegreeWeb">Initial value of the <see cref="FirstPanelWithFortyFiveDegreeWeb"/> property.</param>
        /// <param name="firstPanelHasWebbing">Initial value of the <see cref="FirstPanelHasWebbing"/> property.</param>
        /// <param name="endVerticals">Initial value of the <see cref="EndVerticals"/> property.</param>
        /// <param name="doubleWeb">Initial value of the <see cref="DoubleWeb"/> property.</param>
        /// <param name="cutBottomChordByVerticals">Initial value of the <see cref="CutBottomChordByVerticals"/> property.</param>
        /// <param name="bottomChordHoldBack">Initial value of the <see cref="BottomChordHoldBack"/> property.</param>
        /// <param name="blockMaterialID">Initial value of the <see cref="BlockMaterialID"/> property.</param>
        /// <param name="addAdditionalTopChord">Initial value of the <see cref="AddAdditionalTopChord"/> property.</param>
        /// <param name="additionalTopChordPly">Initial value of the <see cref="AdditionalTopChordPly"/> property.</param>
        /// <param name="autoCalculateAdditionalTopChordLength">Initial value of the <see cref="AutoCalculateAdditionalTopChordLength"/> property.</param>
        /// <param name="additionalTopChordLength">Initial value of the <see cref="AdditionalTopChordLength"/> property.</param>
        /// <param name="addAdditionalTopChordEndVertical">Initial value of the <see cref="AddAdditionalTopChordEndVertical"/> property.</param>
        /// <param name="autoCalculateBlockCount">Initial value of the <see cref="AutoCalculateBlockCount"/> property.</param>
        /// <param name="numberOfBlocks">Initial value of the <see cref="NumberOfBlocks"/> property.</param>
        /// <param name="specifyBlockMaterial">Initial value of the <see cref="SpecifyBlockMaterial"/> property.</param>
        /// <param name="bottomChordExtensionRequired">Initial value of the <see cref="BottomChordExtensionRequired"/> property.</param>
        /// <param name="bottomChordExtensionValue">Initial value of the <see cref="BottomChordExtensionValue"/> property.</param>
        /// <param name="pelmetEndBottomChordOffset">Initial value of the <see cref="PelmetEndBottomChordOffset"/> property.</param>
        /// <param name="pelmetEndBottomChordHoldBack">Initial value of the <see cref="PelmetEndBottomChordHoldBack"/> property.</param>
        /// <param name="pelmetEndNumberOfFullVerticals">Initial value of the <see cref="PelmetEndNumberOfFullVerticals"/> property.</param>
        /// <param name="pelmetEndFullVerticalOffset">Initial value of the <see cref="PelmetEndFullVerticalOffset"/> property.</param>
        /// <param name="cutLowerTCToVertical">Initial value of the <see cref="CutLowerTCToVertical"/> property.</param>
        public ExchangeRoofPosiStrutTopChordBearingData(System.Nullable<bool> ledgerPlacement, System.Nullable<float> ledgerOffsetDistance, System.Nullable<float> gapDistance, System.Nullable<int> endVerticalPlies, System.Nullable<MemberOrientationType> verticalMemberOrientation, System.Nullable<bool> includeBlock, System.Nullable<bool> hasEndVertical, System.Nullable<PosiStrutTopChordEndDetailType> endDetailType, System.Nullable<float> fireCutOffset, System.Nullable<AnalyticalDesignMethodEndChoice> analyticalDesignMethodEnd, System.Nullable<float> bearingGap, System.Nullable<bool> firstPanelWithFortyFiveDegreeWeb, System.Nullable<bool> firstPanelHasWebbing, System.Nullable<int> endVerticals, System.Nullable<bool> doubleWeb, System.Nullable<int> cutBottomChordByVerticals, System.Nullable<float> bottomChordHoldBack, System.Nullable<System.Guid> blockMaterialID, System.Nullable<bool> addAdditionalTopChord, System.Nullable<int> additionalTopChordPly, System.Nullable<bool> autoCalculateAdditionalTopChordLength, System.Nullable<float> additionalTopChordLength, System.Nullable<bool> addAdditionalTopChordEndVertical, System.Nullable<bool> autoCalculateBlockCount, System.Nullable<int> numberOfBlocks, System.Nullable<bool> specifyBlockMaterial, System.Nullable<bool> bottomChordExtensionRequired, System.Nullable<float> bottomChordExtensionValue, System.Nullable<float> pelmetEndBottomChordOffset, System.Nullable<float> pelmetEndBottomChordHoldBack, System.Nullable<int> pelmetEndNumberOfFullVerticals, System.Nullable<float> pelmetEndFullVerticalOffset, System.Nullable<bool> cutLowerTCToVertical) : base() {
            // Each of the arguments is copied to its property without validation, so dependent
            // pairs such as a flag and its value may disagree.
            this.LedgerPlacement = ledgerPlacement;
            this.LedgerOffsetDistance = ledgerOffsetDistance;
            this.GapDistance = gapDistance;
            this.EndVerticalPlies = endVerticalPlies;
            this.VerticalMemberOrientation = verticalMemberOrientation;
            this.IncludeBlock = includeBlock;
            this.HasEndVertical = hasEndVertical;
            this.EndDetailType = endDetailType;
            this.FireCutOffset = fireCutOffset;
            this.AnalyticalDesignMethodEnd = analyticalDesignMethodEnd;
            this.BearingGap = bearingGap;
            this.FirstPanelWithFortyFiveDegreeWeb = firstPanelWithFortyFiveDegreeWeb;
            this.FirstPanelHasWebbing = firstPanelHasWebbing;
            this.EndVerticals = endVerticals;
            this.DoubleWeb = doubleWeb;
            this.CutBottomChordByVerticals = cutBottomChordByVerticals;
            this.BottomChordHoldBack = bottomChordHoldBack;
            this.BlockMaterialID = blockMaterialID;
            this.AddAdditionalTopChord = addAdditionalTopChord;
            this.AdditionalTopChordPly = additionalTopChordPly;
            this.AutoCalculateAdditionalTopChordLength = autoCalculateAdditionalTopChordLength;
            this.AdditionalTopChordLength = additionalTopChordLength;
            this.AddAdditionalTopChordEndVertical = addAdditionalTopChordEndVertical;
            this.AutoCalculateBlockCount = autoCalculateBlockCount;
            this.NumberOfBlocks = numberOfBlocks;
            this.SpecifyBlockMaterial = specifyBlockMaterial;
            this.BottomChordExtensionRequired = bottomChordExtensionRequired;
            this.BottomChordExtensionValue = bottomChordExtensionValue;
            this.PelmetEndBottomChordOffset = pelmetEndBottomChordOffset;
            this.PelmetEndBottomChordHoldBack = pelmetEndBottomChordHoldBack;
            this.PelmetEndNumberOfFullVerticals = pelmetEndNumberOfFullVerticals;
            this.PelmetEndFullVerticalOffset = pelmetEndFullVerticalOffset;
            this.CutLowerTCToVertical = cutLowerTCToVertical;
        }
    }
}
