namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof Posi Strut top chord bearing intermediate.
    /// </summary>
    public sealed class ExchangeRoofPosiStrutTopChordBearingIntermediateData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the right end vertical plies.
        /// </summary>
        public System.Nullable<int> RightEndVerticalPlies {
            // Left and right ply counts are separate nullable ints; nothing here requires them to
            // match.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the left end vertical plies.
        /// </summary>
        public System.Nullable<int> LeftEndVerticalPlies {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the continuous bottom chord.
        /// </summary>
        public System.Nullable<bool> ContinuousBottomChord {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bearing gap distance.
        /// </summary>
        public System.Nullable<float> BearingGapDistance {
            // This and BearingGap are separate properties; nothing here keeps them equal or
            // derives one from the other.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the include block.
        /// </summary>
        public System.Nullable<bool> IncludeBlock {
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
        /// Gets or sets the verticals left of support.
        /// </summary>
        public System.Nullable<int> VerticalsLeftOfSupport {
            // Counts on either side of the support are stored independently and may each be null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the verticals right of support.
        /// </summary>
        public System.Nullable<int> VerticalsRightOfSupport {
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
        /// Gets or sets a value indicating whether the cut in field.
        /// </summary>
        public System.Nullable<bool> CutInField {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the block material ID.
        /// </summary>
        public System.Nullable<System.Guid> BlockMaterialId {
            // Kept whether or not SpecifyBlockMaterial is true; null differs from Guid.Empty.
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
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutTopChordBearingIntermediateData"/> class.
        /// </summary>
        public ExchangeRoofPosiStrutTopChordBearingIntermediateData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutTopChordBearingIntermediateData"/> class.
        /// </summary>
        /// <param name="rightEndVerticalPlies">Initial value of the <see cref="RightEndVerticalPlies"/> property.</param>
        /// <param name="leftEndVerticalPlies">Initial value of the <see cref="LeftEndVerticalPlies"/> property.</param>
        /// <param name="continuousBottomChord">Initial value of the <see cref="ContinuousBottomChord"/> property.</param>
        /// <param name="bearingGapDistance">Initial value of the <see cref="BearingGapDistance"/> property.</param>
        /// <param name="includeBlock">Initial value of the <see cref="IncludeBlock"/> property.</param>
        /// <param name="addAdditionalTopChord">Initial value of the <see cref="AddAdditionalTopChord"/> property.</param>
        /// <param name="additionalTopChordPly">Initial value of the <see cref="AdditionalTopChordPly"/> property.</param>
        /// <param name="verticalsLeftOfSupport">Initial value of the <see cref="VerticalsLeftOfSupport"/> property.</param>
        /// <param name="verticalsRightOfSupport">Initial value of the <see cref="VerticalsRightOfSupport"/> property.</param>
        /// <param name="bearingGap">Initial value of the <see cref="BearingGap"/> property.</param>
        /// <param name="cutInField">Initial value of the <see cref="CutInField"/> property.</param>
        /// <param name="blockMaterialId">Initial value of the <see cref="BlockMaterialId"/> property.</param>
        /// <param name="specifyBlockMaterial">Initial value of the <see cref="SpecifyBlockMaterial"/> property.</param>
        public ExchangeRoofPosiStrutTopChordBearingIntermediateData(System.Nullable<int> rightEndVerticalPlies, System.Nullable<int> leftEndVerticalPlies, System.Nullable<bool> continuousBottomChord, System.Nullable<float> bearingGapDistance, System.Nullable<bool> includeBlock, System.Nullable<bool> addAdditionalTopChord, System.Nullable<int> additionalTopChordPly, System.Nullable<int> verticalsLeftOfSupport, System.Nullable<int> verticalsRightOfSupport, System.Nullable<float> bearingGap, System.Nullable<bool> cutInField, System.Nullable<System.Guid> blockMaterialId, System.Nullable<bool> specifyBlockMaterial) : base() {
            // All arguments are copied straight to the properties with no cross-checks between
            // left and right values.
            this.RightEndVerticalPlies = rightEndVerticalPlies;
            this.LeftEndVerticalPlies = leftEndVerticalPlies;
            this.ContinuousBottomChord = continuousBottomChord;
            this.BearingGapDistance = bearingGapDistance;
            this.IncludeBlock = includeBlock;
            this.AddAdditionalTopChord = addAdditionalTopChord;
            this.AdditionalTopChordPly = additionalTopChordPly;
            this.VerticalsLeftOfSupport = verticalsLeftOfSupport;
            this.VerticalsRightOfSupport = verticalsRightOfSupport;
            this.BearingGap = bearingGap;
            this.CutInField = cutInField;
            this.BlockMaterialId = blockMaterialId;
            this.SpecifyBlockMaterial = specifyBlockMaterial;
        }
    }
}
