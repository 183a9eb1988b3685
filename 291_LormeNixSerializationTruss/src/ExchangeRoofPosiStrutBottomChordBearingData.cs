namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof Posi Strut bottom chord bearing.
    /// </summary>
    public sealed class ExchangeRoofPosiStrutBottomChordBearingData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the leg down vertical offset.
        /// </summary>
        public System.Nullable<float> LegDownVerticalOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets leg down.
        /// </summary>
        public System.Nullable<bool> LegDown {
            // A nullable flag: null leaves the leg-down choice unspecified, separate from an
            // explicit false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets top ribbon.
        /// </summary>
        public System.Nullable<bool> HasTopRibbon {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets has bottom ribbon.
        /// </summary>
        public System.Nullable<bool> HasBottomRibbon {
            // This flag and HasTopRibbon are independent of HasRibbon; nothing here keeps the
            // three consistent.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end vertical plies.
        /// </summary>
        public System.Nullable<int> EndVerticalPlies {
            // Ply counts are plain nullable ints, so 0 or negative counts are not rejected here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional end vertical plies.
        /// </summary>
        public System.Nullable<int> AdditionalEndVerticalPlies {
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
        /// Gets or sets the end vertical setback.
        /// </summary>
        public System.Nullable<float> EndVerticalSetback {
            // Null means no setback was supplied; a supplied 0 is kept as 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the end detail.
        /// </summary>
        public System.Nullable<PosiStrutRoofBottomChordEndDetailTypes> EndDetailType {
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
        /// Gets or sets the top ribbon depth.
        /// </summary>
        public System.Nullable<float> TopRibbonDepth {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bottom ribbon depth.
        /// </summary>
        public System.Nullable<float> BottomRibbonDepth {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end verticals.
        /// </summary>
        public System.Nullable<int> EndVerticals {
            // The count of end verticals is not tied to EndVerticalsGap or ShortEndVerticals; each
            // may be set or left null on its own.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end verticals gap.
        /// </summary>
        public System.Nullable<float> EndVerticalsGap {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the short end verticals.
        /// </summary>
        public System.Nullable<int> ShortEndVerticals {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the short end verticals material ID.
        /// </summary>
        public System.Nullable<System.Guid> ShortEndVerticalsMaterialId {
            // A null Guid means no material was named, which is not the same as Guid.Empty; either
            // is stored unchanged.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cut top chord by verticals.
        /// </summary>
        public System.Nullable<int> CutTopChordByVerticals {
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
        /// Gets or sets the truss extension.
        /// </summary>
        public System.Nullable<float> TrussExtension {
            // A length kept as float with no unit conversion or rounding applied in this class.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ribbon.
        /// </summary>
        public System.Nullable<bool> HasRibbon {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the has end vertical offsets.
        /// </summary>
        public System.Nullable<bool> HasEndVerticalOffsets {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the extend vertical.
        /// </summary>
        public System.Nullable<bool> ExtendVertical {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutBottomChordBearingData"/> class.
        /// </summary>
        public ExchangeRoofPosiStrutBottomChordBearingData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutBottomChordBearingData"/> class.
        /// </summary>
        /// <param name="legDownVerticalOffset">Initial value of the <see cref="LegDownVerticalOffset"/> property.</param>
        /// <param name="legDown">Initial value of the <see cref="LegDown"/> property.</param>
        /// <param name="hasTopRibbon">Initial value of the <see cref="HasTopRibbon"/> property.</param>
        /// <param name="hasBottomRibbon">Initial value of the <see cref="HasBottomRibbon"/> property.</param>
        /// <param name="endVerticalPlies">Initial value of the <see cref="EndVerticalPlies"/> property.</param>
        /// <param name="additionalEndVerticalPlies">Initial value of the <see cref="AdditionalEndVerticalPlies"/> property.</param>
        /// <param name="verticalMemberOrientation">Initial value of the <see cref="VerticalMemberOrientation"/> property.</param>
        /// <param name="endVerticalSetback">Initial value of the <see cref="EndVerticalSetback"/> property.</param>
        /// <param name="endDetailType">Initial value of the <see cref="EndDetailType"/> property.</param>
        /// <param name="fireCutOffset">Initial value of the <see cref="FireCutOffset"/> property.</param>
        /// <param name="topRibbonDepth">Initial value of the <see cref="TopRibbonDepth"/> property.</param>
        /// <param name="bottomRibbonDepth">Initial value of the <see cref="BottomRibbonDepth"/> property.</param>
        /// <param name="endVerticals">Initial value of the <see cref="EndVerticals"/> property.</param>
        /// <param name="endVerticalsGap">Initial value of the <see cref="EndVerticalsGap"/> property.</param>
        /// <param name="shortEndVerticals">Initial value of the <see cref="ShortEndVerticals"/> property.</param>
        /// <param name="shortEndVerticalsMaterialId">Initial value of the <see cref="ShortEndVerticalsMaterialId"/> property.</param>
        /// <param name="cutTopChordByVerticals">Initial value of the <see cref="CutTopChordByVerticals"/> property.</param>
        /// <param name="cutBottomChordByVerticals">Initial value of the <see cref="CutBottomChordByVerticals"/> property.</param>
        /// <param name="trussExtension">Initial value of the <see cref="TrussExtension"/> property.</param>
        /// <param name="hasRibbon">Initial value of the <see cref="HasRibbon"/> property.</param>
        /// <param name="hasEndVerticalOffsets">Initial value of the <see cref="HasEndVerticalOffsets"/> property.</param>
        /// <param name="extendVertical">Initial value of the <see cref="ExtendVertical"/> property.</param>
        public ExchangeRoofPosiStrutBottomChordBearingData(System.Nullable<float> legDownVerticalOffset, System.Nullable<bool> legDown, System.Nullable<bool> hasTopRibbon, System.Nullable<bool> hasBottomRibbon, System.Nullable<int> endVerticalPlies, System.Nullable<int> additionalEndVerticalPlies, System.Nullable<MemberOrientationType> verticalMemberOrientation, System.Nullable<float> endVerticalSetback, System.Nullable<PosiStrutRoofBottomChordEndDetailTypes> endDetailType, System.Nullable<float> fireCutOffset, System.Nullable<float> topRibbonDepth, System.Nullable<float> bottomRibbonDepth, System.Nullable<int> endVerticals, System.Nullable<float> endVerticalsGap, System.Nullable<int> shortEndVerticals, System.Nullable<System.Guid> shortEndVerticalsMaterialId, System.Nullable<int> cutTopChordByVerticals, System.Nullable<int> cutBottomChordByVerticals, System.Nullable<float> trussExtension, System.Nullable<bool> hasRibbon, System.Nullable<bool> hasEndVerticalOffsets, System.Nullable<bool> extendVertical) : base() {
            // Assignments only copy the arguments into the properties, so no setting depends on
            // another and their order has no effect.
            this.LegDownVerticalOffset = legDownVerticalOffset;
            this.LegDown = legDown;
            this.HasTopRibbon = hasTopRibbon;
            this.HasBottomRibbon = hasBottomRibbon;
            this.EndVerticalPlies = endVerticalPlies;
            this.AdditionalEndVerticalPlies = additionalEndVerticalPlies;
            this.VerticalMemberOrientation = verticalMemberOrientation;
            this.EndVerticalSetback = endVerticalSetback;
            this.EndDetailType = endDetailType;
            this.FireCutOffset = fireCutOffset;
            this.TopRibbonDepth = topRibbonDepth;
            this.BottomRibbonDepth = bottomRibbonDepth;
            this.EndVerticals = endVerticals;
            this.EndVerticalsGap = endVerticalsGap;
            this.ShortEndVerticals = shortEndVerticals;
            this.ShortEndVerticalsMaterialId = shortEndVerticalsMaterialId;
            this.CutTopChordByVerticals = cutTopChordByVerticals;
            this.CutBottomChordByVerticals = cutBottomChordByVerticals;
            this.TrussExtension = trussExtension;
            this.HasRibbon = hasRibbon;
            this.HasEndVerticalOffsets = hasEndVerticalOffsets;
            this.ExtendVertical = extendVertical;
        }
    }
}
