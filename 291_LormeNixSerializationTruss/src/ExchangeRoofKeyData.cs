namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof key.
    /// </summary>
    public sealed class ExchangeRoofKeyData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the verticals top key.
        /// </summary>
        public System.Nullable<int> VerticalsTopKey {
            // Null means the key detail carries no value for this setting; an int is stored as is,
            // with no check on sign or range.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the verticals bottom key.
        /// </summary>
        public System.Nullable<int> VerticalsBottomKey {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key ribbon thickness.
        /// </summary>
        public System.Nullable<float> KeyRibbonThickness {
            // Null here is distinct from 0, so readers must test HasValue rather than treat a
            // missing thickness as a thin ribbon.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key height.
        /// </summary>
        public System.Nullable<float> KeyHeight {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key height offset.
        /// </summary>
        public System.Nullable<float> KeyHeightOffset {
            // Stored as given; the type imposes no sign rule, so a negative offset passes through
            // unchanged.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key gap.
        /// </summary>
        public System.Nullable<float> KeyGap {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cut bottom chord by top key.
        /// </summary>
        public System.Nullable<int> CutBottomChordByTopKey {
            // Held as a nullable int rather than a bool, so any integer value, not just 0 or 1,
            // round-trips through this object.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cut bottom chord by bottom key.
        /// </summary>
        public System.Nullable<int> CutBottomChordByBottomKey {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether create key ribbon.
        /// </summary>
        public System.Nullable<bool> CreateKeyRibbon {
            // Three states are possible: true, false, or null for not specified.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the blocks bottom key.
        /// </summary>
        public System.Nullable<int> BlocksBottomKey {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofKeyData"/> class.
        /// </summary>
        public ExchangeRoofKeyData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofKeyData"/> class.
        /// </summary>
        /// <param name="verticalsTopKey">Initial value of the <see cref="VerticalsTopKey"/> property.</param>
        /// <param name="verticalsBottomKey">Initial value of the <see cref="VerticalsBottomKey"/> property.</param>
        /// <param name="keyRibbonThickness">Initial value of the <see cref="KeyRibbonThickness"/> property.</param>
        /// <param name="keyHeight">Initial value of the <see cref="KeyHeight"/> property.</param>
        /// <param name="keyHeightOffset">Initial value of the <see cref="KeyHeightOffset"/> property.</param>
        /// <param name="keyGap">Initial value of the <see cref="KeyGap"/> property.</param>
        /// <param name="cutBottomChordByTopKey">Initial value of the <see cref="CutBottomChordByTopKey"/> property.</param>
        /// <param name="cutBottomChordByBottomKey">Initial value of the <see cref="CutBottomChordByBottomKey"/> property.</param>
        /// <param name="createKeyRibbon">Initial value of the <see cref="CreateKeyRibbon"/> property.</param>
        /// <param name="blocksBottomKey">Initial value of the <see cref="BlocksBottomKey"/> property.</param>
        public ExchangeRoofKeyData(System.Nullable<int> verticalsTopKey, System.Nullable<int> verticalsBottomKey, System.Nullable<float> keyRibbonThickness, System.Nullable<float> keyHeight, System.Nullable<float> keyHeightOffset, System.Nullable<float> keyGap, System.Nullable<int> cutBottomChordByTopKey, System.Nullable<int> cutBottomChordByBottomKey, System.Nullable<bool> createKeyRibbon, System.Nullable<int> blocksBottomKey) : base() {
            // Every argument is stored as given, with no range check, clamping or defaulting, so a
            // null argument leaves that setting unset rather than zero or false.
            this.VerticalsTopKey = verticalsTopKey;
            this.VerticalsBottomKey = verticalsBottomKey;
            this.KeyRibbonThickness = keyRibbonThickness;
            this.KeyHeight = keyHeight;
            this.KeyHeightOffset = keyHeightOffset;
            this.KeyGap = keyGap;
            this.CutBottomChordByTopKey = cutBottomChordByTopKey;
            this.CutBottomChordByBottomKey = cutBottomChordByBottomKey;
            this.CreateKeyRibbon = createKeyRibbon;
            this.BlocksBottomKey = blocksBottomKey;
        }
    }
}
