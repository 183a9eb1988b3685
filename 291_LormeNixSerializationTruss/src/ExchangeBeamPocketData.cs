
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Encapsulates the data needed to describe a roofbeam pocket for 
    /// the purpose of adding it to a ExchangeFile. Implements the <see cref="ITrussDetailData" /> interface.
    /// </summary>
    /// <seealso cref="ITrussDetailData" />
    public sealed class ExchangeBeamPocketData : ITrussDetailData
    {
        /// <summary>
        /// Gets or sets the type of roof beam pocket.
        /// </summary>
        public RoofBeamPocketTypes? BeamPocketType { get; set; }

        /// <summary>
        /// Gets or sets the vertical style of the roof beam pocket.
        /// </summary>
        public AdditionalVerticalStyleType? VerticalStyle { get; set; }

        /// <summary>
        /// Gets or sets the bearing gap distance.
        /// </summary>
        public float? BearingGapDistance { get; set; }

        /// <summary>
        /// Gets or sets the width of the roof pocket without bearing.
        /// </summary>
        public float? WidthWithoutBearing { get; set; }

        /// <summary>
        /// Gets or sets the overlap distance.
        /// </summary>
        public float? OverlapDistance { get; set; }

        /// <summary>
        /// Gets or sets the beam pocket maximum width.
        /// </summary>
        public float? BeamPocketMaximumWidth { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeBeamPocketData" /> class.
        /// </summary>
        public ExchangeBeamPocketData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExchangeBeamPocketData" /> class.
        /// </summary>
        /// <param name="beamPocketType">Type of the beam pocket.</param>
        /// <param name="verticalStyle">The vertical style.</param>
        /// <param name="bearingGapDistance">The bearing gap distance.</param>
        /// <param name="widthWithoutBearing">The width of the roof pocket without bearing.</param>
        /// <param name="overlapDistance">The overlap distance.</param>
        /// <param name="beamPocketMaximumWidth">width of the beam pocket.</param>
        public ExchangeBeamPocketData(RoofBeamPocketTypes? beamPocketType, AdditionalVerticalStyleType? verticalStyle, 
                                      float? bearingGapDistance, float? widthWithoutBearing, float? overlapDistance, 
                                      float? beamPocketMaximumWidth)
        {
            // Each value is stored as given; null means it was not supplied, and no relation
            // between the widths, the overlap and the gap is enforced here.
            this.BeamPocketType = beamPocketType;
            this.VerticalStyle = verticalStyle;
            this.BearingGapDistance = bearingGapDistance;
            this.WidthWithoutBearing = widthWithoutBearing;
            this.OverlapDistance = overlapDistance;
            this.BeamPocketMaximumWidth = beamPocketMaximumWidth;
        }
    }
}
