namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof rafter heel end.
    /// </summary>
    public sealed class ExchangeRoofRafterHeelEndData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the exchange roof end detail data.
        /// </summary>
        public ExchangeRoofEndDetailData ExchangeRoofEndDetailData {
            // A reference to shared end detail data; null means none was attached.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the end detail.
        /// </summary>
        public System.Nullable<RoofHeelEndDetailTypes> EndDetailType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the non end vertical heel.
        /// </summary>
        public System.Nullable<RoofNonEndVerticalHeelTypes> NonEndVerticalHeelType {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the add kicker web.
        /// </summary>
        public System.Nullable<bool> AddKickerWeb {
            // The kicker offset and angle are stored whether or not this flag is true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the kicker web offset.
        /// </summary>
        public System.Nullable<float> KickerWebOffset {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the kicker web angle.
        /// </summary>
        public System.Nullable<float> KickerWebAngle {
            // A float angle stored as supplied; this class applies no unit or range rule to it.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofRafterHeelEndData"/> class.
        /// </summary>
        public ExchangeRoofRafterHeelEndData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofRafterHeelEndData"/> class.
        /// </summary>
        /// <param name="exchangeRoofEndDetailData">Initial value of the <see cref="ExchangeRoofEndDetailData"/> property.</param>
        /// <param name="endDetailType">Initial value of the <see cref="EndDetailType"/> property.</param>
        /// <param name="nonEndVerticalHeelType">Initial value of the <see cref="NonEndVerticalHeelType"/> property.</param>
        /// <param name="addKickerWeb">Initial value of the <see cref="AddKickerWeb"/> property.</param>
        /// <param name="kickerWebOffset">Initial value of the <see cref="KickerWebOffset"/> property.</param>
        /// <param name="kickerWebAngle">Initial value of the <see cref="KickerWebAngle"/> property.</param>
        public ExchangeRoofRafterHeelEndData(ExchangeRoofEndDetailData exchangeRoofEndDetailData, System.Nullable<RoofHeelEndDetailTypes> endDetailType, System.Nullable<RoofNonEndVerticalHeelTypes> nonEndVerticalHeelType, System.Nullable<bool> addKickerWeb, System.Nullable<float> kickerWebOffset, System.Nullable<float> kickerWebAngle) : base() {
            // The nested detail object is stored by reference and may be null; the other arguments
            // are copied as given.
            this.ExchangeRoofEndDetailData = exchangeRoofEndDetailData;
            this.EndDetailType = endDetailType;
            this.NonEndVerticalHeelType = nonEndVerticalHeelType;
            this.AddKickerWeb = addKickerWeb;
            this.KickerWebOffset = kickerWebOffset;
            this.KickerWebAngle = kickerWebAngle;
        }
    }
}
