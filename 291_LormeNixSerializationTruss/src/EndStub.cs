using System.Linq;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// A specified end stub 
    /// </summary>
    public sealed class EndStub
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EndStub()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="isByDistance"></param>
        /// <param name="isMaintainSeatCut"></param>
        /// <param name="isLegdown"></param>
        /// <param name="isMaintainOverhangs"></param>
        /// <param name="bearingHeight"></param>
        /// <param name="distance"></param>
        public EndStub(bool? isByDistance, bool? isMaintainSeatCut, bool? isLegdown, bool? isMaintainOverhangs, float? bearingHeight, float? distance)
        {
            // The by-distance flag is what gives the distance value meaning; when it is false or
            // null, the distance is not the controlling input.
            this.IsByDistance = isByDistance;
            this.IsMaintainSeatCut = isMaintainSeatCut;
            this.IsLegdown = isLegdown;
            this.IsMaintainOverhangs = isMaintainOverhangs;
            // The bearing height and the distance are nullable floats, so an unset value stays
            // distinct from a real zero.
            this.BearingHeight = bearingHeight;
            this.Distance = distance;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets whether the plies are by distance
        /// </summary>
        public bool? IsByDistance { get; set; }

        /// <summary>
        /// Gets or sets if the seat cut is maintained
        /// </summary>
        public bool? IsMaintainSeatCut { get; set; }

        /// <summary>
        /// Gets or sets if the plies are a legdown
        /// </summary>
        public bool? IsLegdown { get; set; }

        /// <summary>
        /// Gets or sets if the existing overhangs are maintained
        /// </summary>
        public bool? IsMaintainOverhangs { get; set; }

        /// <summary>
        /// Gets or sets the bearing height for the plies
        /// </summary>
        public float? BearingHeight { get; set; }

        /// <summary>
        /// Gets or sets the distance away from the plies end 
        /// </summary>
        public float? Distance { get; set; }

        #endregion Public properties
    }
}
