/*
 * Adds a rafter end detail type and a vertical offset to the common roof end data stored by the
 * base class, and fixes the angle at zero. All values are captured at construction.
 */
using System;

using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeRoofRafterEndData : ExchangeRoofEndDetailData, IRoofRafterEndData, IRoofEndDetailData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first and stores the shared end-detail values from the same
        /// source. Then the two rafter-specific values are read.
        /// </summary>
        public ExchangeRoofRafterEndData(IRoofRafterEndData from) : base(from)
        {
            _rafterEndDetailType = from.RafterEndDetailType;
            _verticalOffset = from.VerticalOffset;
        }
        #endregion Constructors


        #region Properties

        public RoofRafterEndDetailType RafterEndDetailType => _rafterEndDetailType;

        public float VerticalOffset => _verticalOffset;

        /// <summary>
        /// Always zero, because no angle is taken from the source.
        /// </summary>
        public float Angle => 0.0f;

        #endregion Properties


        #region Fields

        private readonly RoofRafterEndDetailType _rafterEndDetailType;
        private readonly float _verticalOffset;

        #endregion Fields
    }
}
