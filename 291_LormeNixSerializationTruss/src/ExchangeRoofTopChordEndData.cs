namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof top chord end.
    /// </summary>
    public sealed class ExchangeRoofTopChordEndData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the overlap distance.
        /// </summary>
        public System.Nullable<float> OverlapDistance {
            // Null means no overlap was given, which differs from an explicit 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the leg down vertical offset.
        /// </summary>
        public System.Nullable<float> LegDownVerticalOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the leg down end vertical plies.
        /// </summary>
        public System.Nullable<int> LegDownEndVerticalPlies {
            // Ply counts are nullable ints with no check on sign or range.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the leg down additional vertical offset.
        /// </summary>
        public System.Nullable<float> LegDownAdditionalVerticalOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is leg down.
        /// </summary>
        public System.Nullable<bool> IsLegDown {
            // Three states: true, false, or null for unspecified; the leg-down values are kept
            // regardless.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional vertical style.
        /// </summary>
        public System.Nullable<AdditionalVerticalStyleType> AdditionalVerticalStyle {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional leg down end vertical plies.
        /// </summary>
        public System.Nullable<int> AdditionalLegDownEndVerticalPlies {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the leg down bc adjustment.
        /// </summary>
        public System.Nullable<float> LegDownBCAdjustment {
            // A float adjustment with no sign check; negative values pass through unchanged.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the top chord ledger pocket offset.
        /// </summary>
        public System.Nullable<float> TopChordLedgerPocketOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the top chord end detail.
        /// </summary>
        public System.Nullable<RoofTopChordEndDetailTypes> TopChordEndDetailType {
            // Top and bottom chord end detail types are separate enums, each of which may be null
            // on its own.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the end vertical offset.
        /// </summary>
        public System.Nullable<float> EndVerticalOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the bottom chord ledger pocket offset.
        /// </summary>
        public System.Nullable<float> BottomChordLedgerPocketOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the bottom chord end detail.
        /// </summary>
        public System.Nullable<RoofBottomChordEndDetailTypes> BottomChordEndDetailType {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofTopChordEndData"/> class.
        /// </summary>
        public ExchangeRoofTopChordEndData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofTopChordEndData"/> class.
        /// </summary>
        /// <param name="overlapDistance">Initial value of the <see cref="OverlapDistance"/> property.</param>
        /// <param name="legDownVerticalOffset">Initial value of the <see cref="LegDownVerticalOffset"/> property.</param>
        /// <param name="legDownEndVerticalPlies">Initial value of the <see cref="LegDownEndVerticalPlies"/> property.</param>
        /// <param name="legDownAdditionalVerticalOffset">Initial value of the <see cref="LegDownAdditionalVerticalOffset"/> property.</param>
        /// <param name="isLegDown">Initial value of the <see cref="IsLegDown"/> property.</param>
        /// <param name="additionalVerticalStyle">Initial value of the <see cref="AdditionalVerticalStyle"/> property.</param>
        /// <param name="additionalLegDownEndVerticalPlies">Initial value of the <see cref="AdditionalLegDownEndVerticalPlies"/> property.</param>
        /// <param name="legDownBCAdjustment">Initial value of the <see cref="LegDownBCAdjustment"/> property.</param>
        /// <param name="topChordLedgerPocketOffset">Initial value of the <see cref="TopChordLedgerPocketOffset"/> property.</param>
        /// <param name="topChordEndDetailType">Initial value of the <see cref="TopChordEndDetailType"/> property.</param>
        /// <param name="endVerticalOffset">Initial value of the <see cref="EndVerticalOffset"/> property.</param>
        /// <param name="bottomChordLedgerPocketOffset">Initial value of the <see cref="BottomChordLedgerPocketOffset"/> property.</param>
        /// <param name="bottomChordEndDetailType">Initial value of the <see cref="BottomChordEndDetailType"/> property.</param>
        public ExchangeRoofTopChordEndData(System.Nullable<float> overlapDistance, System.Nullable<float> legDownVerticalOffset, System.Nullable<int> legDownEndVerticalPlies, System.Nullable<float> legDownAdditionalVerticalOffset, System.Nullable<bool> isLegDown, System.Nullable<AdditionalVerticalStyleType> additionalVerticalStyle, System.Nullable<int> additionalLegDownEndVerticalPlies, System.Nullable<float> legDownBCAdjustment, System.Nullable<float> topChordLedgerPocketOffset, System.Nullable<RoofTopChordEndDetailTypes> topChordEndDetailType, System.Nullable<float> endVerticalOffset, System.Nullable<float> bottomChordLedgerPocketOffset, System.Nullable<RoofBottomChordEndDetailTypes> bottomChordEndDetailType) : base() {
            // Each argument is copied to its property with no defaults, so leg-down values may be
            // set even when IsLegDown is false or null.
            this.OverlapDistance = overlapDistance;
            this.LegDownVerticalOffset = legDownVerticalOffset;
            this.LegDownEndVerticalPlies = legDownEndVerticalPlies;
            this.LegDownAdditionalVerticalOffset = legDownAdditionalVerticalOffset;
            this.IsLegDown = isLegDown;
            this.AdditionalVerticalStyle = additionalVerticalStyle;
            this.AdditionalLegDownEndVerticalPlies = additionalLegDownEndVerticalPlies;
            this.LegDownBCAdjustment = legDownBCAdjustment;
            this.TopChordLedgerPocketOffset = topChordLedgerPocketOffset;
            this.TopChordEndDetailType = topChordEndDetailType;
            this.EndVerticalOffset = endVerticalOffset;
            this.BottomChordLedgerPocketOffset = bottomChordLedgerPocketOffset;
            this.BottomChordEndDetailType = bottomChordEndDetailType;
        }
    }
}
