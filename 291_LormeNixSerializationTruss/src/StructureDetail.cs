/*
 * Places one truss detail through its data provider, type, location, width and Guid.
 */
#nullable enable
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureDetail
    {
        public ExchangeDetailDataProvider? DetailDataProvider { get; set; }
        public TrussDetailType? DetailType { get; set; }
        public Point2D? Location { get; set; }
        public float? DetailWidth { get; set; }
        public Guid? DetailID { get; set; }

        public StructureDetail()
        {
        }

        /// <summary>
        /// Unlike the properties, the parameters carry no nullable marker, so the float width and
        /// the Guid always arrive set, and passing null for a reference-type parameter gives a
        /// compiler warning.
        /// </summary>
        public StructureDetail(ExchangeDetailDataProvider detailDataProvider, TrussDetailType detailType, Point2D location, float detailWidth, Guid detailID)
        {
            DetailDataProvider = detailDataProvider;
            DetailType = detailType;
            Location = location;
            DetailWidth = detailWidth;
            DetailID = detailID;
        }
    }
}
