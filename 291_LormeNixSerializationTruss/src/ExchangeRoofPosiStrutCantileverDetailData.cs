namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof Posi Strut cantilever.
    /// </summary>
    public sealed class ExchangeRoofPosiStrutCantileverDetailData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the end vertical plies.
        /// </summary>
        public System.Nullable<int> EndVerticalPlies {
            // Null means the ply count was not supplied; a value is stored without a range check.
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
            // A supplied 0 is kept as 0, distinct from null for an unset setback.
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
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end verticals gap.
        /// </summary>
        public System.Nullable<float> EndVerticalsGap {
            // Stored independently of EndVerticals; a gap may be present while the count is null.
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
            // Null and Guid.Empty are different values here and both are carried through
            // unchanged.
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
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the top ribbon.
        /// </summary>
        public System.Nullable<bool> HasTopRibbon {
            // The top, bottom and general ribbon flags are independent nullable values; nothing
            // here derives one from another.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the has bottom ribbon.
        /// </summary>
        public System.Nullable<bool> HasBottomRibbon {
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
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutCantileverDetailData"/> class.
        /// </summary>
        public ExchangeRoofPosiStrutCantileverDetailData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutCantileverDetailData"/> class.
        /// </summary>
        /// <param name="endVerticalPlies">Initial value of the <see cref="EndVerticalPlies"/> property.</param>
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
        /// <param name="hasTopRibbon">Initial value of the <see cref="HasTopRibbon"/> property.</param>
        /// <param name="hasBottomRibbon">Initial value of the <see cref="HasBottomRibbon"/> property.</param>
        /// <param name="hasRibbon">Initial value of the <see cref="HasRibbon"/> property.</param>
        /// <param name="hasEndVerticalOffsets">Initial value of the <see cref="HasEndVerticalOffsets"/> property.</param>
        public ExchangeRoofPosiStrutCantileverDetailData(System.Nullable<int> endVerticalPlies, System.Nullable<MemberOrientationType> verticalMemberOrientation, System.Nullable<float> endVerticalSetback, System.Nullable<PosiStrutRoofBottomChordEndDetailTypes> endDetailType, System.Nullable<float> fireCutOffset, System.Nullable<float> topRibbonDepth, System.Nullable<float> bottomRibbonDepth, System.Nullable<int> endVerticals, System.Nullable<float> endVerticalsGap, System.Nullable<int> shortEndVerticals, System.Nullable<System.Guid> shortEndVerticalsMaterialId, System.Nullable<int> cutTopChordByVerticals, System.Nullable<int> cutBottomChordByVerticals, System.Nullable<float> trussExtension, System.Nullable<bool> hasTopRibbon, System.Nullable<bool> hasBottomRibbon, System.Nullable<bool> hasRibbon, System.Nullable<bool> hasEndVerticalOffsets) : base() {
            // Plain copies of each argument with no defaults, so an instance built this way can
            // hold any mix of set and unset values.
            this.EndVerticalPlies = endVerticalPlies;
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
            this.HasTopRibbon = hasTopRibbon;
            this.HasBottomRibbon = hasBottomRibbon;
            this.HasRibbon = hasRibbon;
            this.HasEndVerticalOffsets = hasEndVerticalOffsets;
        }
    }
}
