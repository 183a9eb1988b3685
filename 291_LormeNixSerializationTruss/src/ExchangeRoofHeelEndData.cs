/*
 * Holds a roof heel end detail as nullable values: slider length, reduction distance, two heel
 * type enums, web and vertical flags, a heel member material Guid, an end offset with the bevel it
 * is offset from, and a four-sided wedge flag.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofHeelEndData : ITrussDetailData
    {
        public float? SliderLength { get; set; }

        public float? ReductionDistance { get; set; }

        public RoofNonEndVerticalHeelTypes? NonEndVerticalHeelType { get; set; }

        public bool? IncludeWeb { get; set; }

        public Guid? HeelMemberMatID { get; set; }

        public bool? ExtendVertical { get; set; }

        /// <summary>
        /// Has the same name as the property in ExchangeRoofFlushEndData, but it is a separate
        /// value. It is stored beside OffsetFrom, which nothing in this class applies to it.
        /// </summary>
        public float? EndOffsetDistance { get; set; }

        public OffsetFromBevel? OffsetFrom { get; set; }

        /// <summary>
        /// EndDetailType and NonEndVerticalHeelType are independent enums, and the class does not
        /// check that they agree.
        /// </summary>
        public RoofHeelEndDetailTypes? EndDetailType { get; set; }

        public bool? UseFourSidedWedge { get; set; }

        public ExchangeRoofHeelEndData()
        {
        }

        public ExchangeRoofHeelEndData(float? sliderLength, float? reductionDistance, RoofNonEndVerticalHeelTypes? nonEndVerticalHeelType, bool? includeWeb, Guid? heelMemberMatID, bool? extendVertical, float? endOffsetDistance, OffsetFromBevel? offsetFrom, RoofHeelEndDetailTypes? endDetailType, bool? useFourSidedWedge)
        {
            SliderLength = sliderLength;
            ReductionDistance = reductionDistance;
            NonEndVerticalHeelType = nonEndVerticalHeelType;
            IncludeWeb = includeWeb;
            HeelMemberMatID = heelMemberMatID;
            ExtendVertical = extendVertical;
            EndOffsetDistance = endOffsetDistance;
            OffsetFrom = offsetFrom;
            EndDetailType = endDetailType;
            UseFourSidedWedge = useFourSidedWedge;
        }
    }
}
