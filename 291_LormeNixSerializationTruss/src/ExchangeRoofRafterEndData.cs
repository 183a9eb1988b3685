namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof rafter end.
    /// </summary>
    public sealed class ExchangeRoofRafterEndData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the exchange roof end detail data.
        /// </summary>
        public ExchangeRoofEndDetailData ExchangeRoofEndDetailData {
            // Unlike the other settings this is a reference type, so null means no nested end
            // detail rather than an empty one.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the rafter end detail.
        /// </summary>
        public System.Nullable<RoofRafterEndDetailType> RafterEndDetailType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the vertical offset.
        /// </summary>
        public System.Nullable<float> VerticalOffset {
            // Null means no offset was supplied, distinct from an explicit 0.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofRafterEndData"/> class.
        /// </summary>
        public ExchangeRoofRafterEndData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofRafterEndData"/> class.
        /// </summary>
        /// <param name="exchangeRoofEndDetailData">Initial value of the <see cref="ExchangeRoofEndDetailData"/> property.</param>
        /// <param name="rafterEndDetailType">Initial value of the <see cref="RafterEndDetailType"/> property.</param>
        /// <param name="verticalOffset">Initial value of the <see cref="VerticalOffset"/> property.</param>
        public ExchangeRoofRafterEndData(ExchangeRoofEndDetailData exchangeRoofEndDetailData, System.Nullable<RoofRafterEndDetailType> rafterEndDetailType, System.Nullable<float> verticalOffset) : base() {
            // The nested detail object is stored by reference as given, so later changes to it are
            // seen through this property; null is accepted.
            this.ExchangeRoofEndDetailData = exchangeRoofEndDetailData;
            this.RafterEndDetailType = rafterEndDetailType;
            this.VerticalOffset = verticalOffset;
        }
    }
}
