/*
 * Holds one dimension segment: the points to dimension together with the grouping info that styles
 * them. Both are set once in the constructor and exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using System.Xml.Serialization;


namespace Daldaren.Entity.AutoDimension
{
    public class DimensionSegmentDefinition
    {
        [NonSerialized]
        private readonly IEnumerable<FPoint> _dimensionPoints;

        [NonSerialized]
        private readonly FrameDimensionStyleInfo.FrameDimensionGroupingInfo _dimensionGroupingInfo;

        public IEnumerable<FPoint> DimensionPoints
        {
            get { return _dimensionPoints; }
        }

        public FrameDimensionStyleInfo.FrameDimensionGroupingInfo DimensionGroupingInfo
        {
            get { return _dimensionGroupingInfo; }
        }

        public DimensionSegmentDefinition(IEnumerable<FPoint> dimensionPoints, FrameDimensionStyleInfo.FrameDimensionGroupingInfo dimensionGroupingInfo)
        {
            // A null point sequence becomes an empty one, so DimensionPoints never returns null.
            // The grouping info is stored as given and may be null.
            _dimensionPoints = dimensionPoints ?? Enumerable.Empty<FPoint>();
            _dimensionGroupingInfo = dimensionGroupingInfo;

        }

        

    }
}
