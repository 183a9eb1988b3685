namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof overhang end.
    /// </summary>
    public sealed class ExchangeRoofOverhangEndData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the vertical offset.
        /// </summary>
        public System.Nullable<float> VerticalOffset {
            // Null means no offset was given, which differs from an explicit offset of 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the overhang end detail.
        /// </summary>
        public System.Nullable<RoofOverhangEndDetailType> OverhangEndDetailType {
            // Any value of the enum type is accepted, including one not matching a named member,
            // since nothing here checks it.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofOverhangEndData"/> class.
        /// </summary>
        public ExchangeRoofOverhangEndData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofOverhangEndData"/> class.
        /// </summary>
        /// <param name="verticalOffset">Initial value of the <see cref="VerticalOffset"/> property.</param>
        /// <param name="overhangEndDetailType">Initial value of the <see cref="OverhangEndDetailType"/> property.</param>
        public ExchangeRoofOverhangEndData(System.Nullable<float> verticalOffset, System.Nullable<RoofOverhangEndDetailType> overhangEndDetailType) : base() {
            // Both values are stored without validation; a null enum means no detail type was
            // supplied.
            this.VerticalOffset = verticalOffset;
            this.OverhangEndDetailType = overhangEndDetailType;
        }
    }
}
