namespace LormeNix.Serialization.Truss {
    /// <summary>
    /// Defines the detail data for an exchange roof Posi Strut bottom chord bearing intermediate.
    /// </summary>
    public sealed class ExchangeRoofPosiStrutBottomChordBearingIntermediateData : ITrussDetailData {
        /// <summary>
        /// Gets or sets the number of verticals.
        /// </summary>
        public System.Nullable<int> NumberOfVerticals {
            // This count and Verticals are separate properties; nothing here keeps them equal.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the member orientation.
        /// </summary>
        public System.Nullable<MemberOrientationType> MemberOrientation {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of verticals.
        /// </summary>
        public System.Nullable<int> Verticals {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add a strongback vertical.
        /// </summary>
        public System.Nullable<bool> AddStrongbackVertical {
            // The two strongback placement properties are stored even when this flag is false or
            // null, since nothing here links them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the horizontal placement.
        /// </summary>
        public System.Nullable<StrongbackVerticalsHorizontalPlacement> StrongbackVerticalHorizontalPlacement {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the veritcal placement.
        /// </summary>
        public System.Nullable<StrongbackVerticalsVerticalPlacement> StrongbackVerticalVerticalPlacement {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the web style.
        /// </summary>
        public System.Nullable<VerticalDetailWebbingStyles> VerticalDetailWebbingStyle {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cut in field.
        /// </summary>
        public System.Nullable<bool> CutInField {
            // Null, true and false are all kept; FieldCutGap is stored whether or not this is
            // true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the field cut gap.
        /// </summary>
        public System.Nullable<float> FieldCutGap {
            // A float gap with no check on sign; null means no gap was given.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutBottomChordBearingIntermediateData"/> class.
        /// </summary>
        public ExchangeRoofPosiStrutBottomChordBearingIntermediateData() : base() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeRoofPosiStrutBottomChordBearingIntermediateData"/> class.
        /// </summary>
        /// <param name="numberOfVerticals">Initial value of the <see cref="NumberOfVerticals"/> property.</param>
        /// <param name="memberOrientation">Initial value of the <see cref="MemberOrientation"/> property.</param>
        /// <param name="verticals">Initial value of the <see cref="Verticals"/> property.</param>
        /// <param name="addStrongbackVertical">Initial value of the <see cref="AddStrongbackVertical"/> property.</param>
        /// <param name="strongbackVerticalHorizontalPlacement">Initial value of the <see cref="StrongbackVerticalHorizontalPlacement"/> property.</param>
        /// <param name="strongbackVerticalVerticalPlacement">Initial value of the <see cref="StrongbackVerticalVerticalPlacement"/> property.</param>
        /// <param name="verticalDetailWebbingStyle">Initial value of the <see cref="VerticalDetailWebbingStyle"/> property.</param>
        /// <param name="cutInField">Initial value of the <see cref="CutInField"/> property.</param>
        /// <param name="fieldCutGap">Initial value of the <see cref="FieldCutGap"/> property.</param>
        public ExchangeRoofPosiStrutBottomChordBearingIntermediateData(System.Nullable<int> numberOfVerticals, System.Nullable<MemberOrientationType> memberOrientation, System.Nullable<int> verticals, System.Nullable<bool> addStrongbackVertical, System.Nullable<StrongbackVerticalsHorizontalPlacement> strongbackVerticalHorizontalPlacement, System.Nullable<StrongbackVerticalsVerticalPlacement> strongbackVerticalVerticalPlacement, System.Nullable<VerticalDetailWebbingStyles> verticalDetailWebbingStyle, System.Nullable<bool> cutInField, System.Nullable<float> fieldCutGap) : base() {
            // Each argument is copied straight to its property; null arguments leave those
            // settings unset.
            this.NumberOfVerticals = numberOfVerticals;
            this.MemberOrientation = memberOrientation;
            this.Verticals = verticals;
            this.AddStrongbackVertical = addStrongbackVertical;
            this.StrongbackVerticalHorizontalPlacement = strongbackVerticalHorizontalPlacement;
            this.StrongbackVerticalVerticalPlacement = strongbackVerticalVerticalPlacement;
            this.VerticalDetailWebbingStyle = verticalDetailWebbingStyle;
            this.CutInField = cutInField;
            this.FieldCutGap = fieldCutGap;
        }
    }
}
