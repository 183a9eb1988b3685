/*
 * Holds a reduction hole on a layer: a label, a shape, an outline of points, a center and a
 * radius, plus an id and a matching id. Clone returns a copy made by the copy constructor, typed
 * as an IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputLayerReductionRecord : IOutputLayerReductionRecord
    {
	    public OutputLayerReductionRecord()
	    {
	    }

	    public OutputLayerReductionRecord(OutputLayerReductionRecord reductionHoleRecord)
	    {
		    Label = reductionHoleRecord.Label;
		    Shape = reductionHoleRecord.Shape;
		    // Each point is copied into a new list, so the copy and the source share no points.
		    Points = reductionHoleRecord.Points?.Select(p => new Point2(p)).ToList();
			// CenterPoint is assigned as it stands, unlike the outline points, which go through
			// Point2's copy constructor; a null Points on the source leaves Points null in the
			// copy.
			CenterPoint = reductionHoleRecord.CenterPoint;
			Radius = reductionHoleRecord.Radius;
			Id = reductionHoleRecord.Id;
			MatchingId = reductionHoleRecord.MatchingId;
	    }

	    public string Label { get; set; }
        public LayerReductionShape Shape { get; set; }

        /// <summary>
        /// Typed as IEnumerable, so callers may set any sequence, though the copy constructor
        /// always stores a List or null.
        /// </summary>
        public IEnumerable<Point2> Points
        {
            get;
            set;
        }

        public long Id { get; set; }
	    public int MatchingId { get; set; }
	    public Point2 CenterPoint { get; set; }
	    public double Radius { get; set; }

		public IOutputAssemblyFeature Clone()
		{
			return new OutputLayerReductionRecord(this);
		}
    }
}
