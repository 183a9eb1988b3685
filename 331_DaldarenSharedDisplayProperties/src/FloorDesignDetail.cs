using System;
using LormeNix.Geometry;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A floor truss detail handed to the truss model (an interior condition's): its kind, width and
    /// place, its data read from the detail's grid on each read (as part 318's roof details do).
    /// </summary>
    public class FloorDesignDetail : ITrussDetail
    {
        private readonly IDisplayDetailTrussDetailProperty displayProperties;

        public FloorDesignDetail(TrussDetailType detailType, float detailWidth, Point2D location, IDisplayDetailTrussDetailProperty displayProperties)
        {
            DetailType = detailType;
            DetailWidth = detailWidth;
            Location = location;
            this.displayProperties = displayProperties;
            DetailID = Guid.NewGuid();
        }

        public TrussDetailType DetailType { get; }

        public float DetailWidth { get; }

        public Point2D Location { get; }

        public Guid DetailID { get; }

        /// <summary>The detail's grid it was made from (its settings).</summary>
        public IDisplayDetailTrussDetailProperty DisplayProperties => displayProperties;

        public ITrussDetailDataProvider DetailDataProvider => new TrussDetailDataProvider(DetailType, displayProperties as ITrussDetailData);
    }
}
