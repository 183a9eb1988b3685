/*
 * Holds a straight marking line between two Point2 ends, with an id and a matching id, and copies
 * itself through Clone as an IOutputAssemblyFeature.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    public class OutputLayerMarkingLine : IOutputLayerMarkingLine
    {
		public OutputLayerMarkingLine()
		{
		}

		public OutputLayerMarkingLine(OutputLayerMarkingLine lineToCopy)
		{
			Id = lineToCopy.Id;
			MatchingId = lineToCopy.MatchingId;
			// Both ends pass through Point2's copy constructor rather than being assigned, so the
			// copy's ends are built apart from the source's.
			StartPoint = new Point2(lineToCopy.StartPoint);
			EndPoint = new Point2(lineToCopy.EndPoint);
		}

		public long Id { get; set; }
		public int MatchingId { get; set; }
		public Point2 StartPoint { get; set; }
		public Point2 EndPoint { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputLayerMarkingLine(this);
        }
    }
}
