/*
 * Adds heel end settings and kicker web options to the common roof end data held by the base
 * class. They are read once from the source into readonly fields, so the object stays serializable
 * and is unaffected by later changes to the source.
 */
using System;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable]
    public class ExchangeRoofRafterHeelEndData : ExchangeRoofEndDetailData, IRoofRafterHeelEndData, IRoofEndDetailData, ITrussDetailData
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first on the same source, so from must not be null. Then the
        /// heel and kicker values are read.
        /// </summary>
        public ExchangeRoofRafterHeelEndData(IRoofRafterHeelEndData from) : base(from)
        {
            _endDetailType = from.EndDetailType;
            _nonEndVerticalHeelType = from.NonEndVerticalHeelType;
            _addKickerWeb = from.AddKickerWeb;
            _kickerWebOffset = from.KickerWebOffset;
            _kickerWebAngle = from.KickerWebAngle;
        }
        #endregion Constructors


        #region Properties

        public RoofHeelEndDetailTypes EndDetailType => _endDetailType;

        public RoofNonEndVerticalHeelTypes NonEndVerticalHeelType => _nonEndVerticalHeelType;

        /// <summary>
        /// The offset and angle are read from the source whether or not a kicker web is added.
        /// </summary>
        public bool AddKickerWeb => _addKickerWeb;

        public float KickerWebOffset => _kickerWebOffset;

        public float KickerWebAngle => _kickerWebAngle;

        #endregion Properties


        #region Fields
        private readonly RoofHeelEndDetailTypes _endDetailType;
        private readonly RoofNonEndVerticalHeelTypes _nonEndVerticalHeelType;
        private readonly bool _addKickerWeb;
        private readonly float _kickerWebOffset;
        private readonly float _kickerWebAngle = 0.7853982f;

        #endregion Fields
    }
}
