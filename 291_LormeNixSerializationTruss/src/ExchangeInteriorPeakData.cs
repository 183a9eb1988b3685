/*
 * Records whether an interior peak lies on the bottom chord, along with its peak style.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeInteriorPeakData : ITrussDetailData
    {
        /// <summary>
        /// Unlike most detail properties, this is not nullable, so an empty instance reads false
        /// here and the enum's default value in PeakStyle.
        /// </summary>
        public bool IsBottomChord { get; set; }

        public InteriorPeakStyle PeakStyle { get; set; }

        public ExchangeInteriorPeakData()
        {
        }

        public ExchangeInteriorPeakData(bool isBottomChord, InteriorPeakStyle peakStyle)
        {
            IsBottomChord = isBottomChord;
            PeakStyle = peakStyle;
        }
    }
}
