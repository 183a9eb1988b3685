/*
 * Describes one drill hole on a piece by its location, offset, diameter, member end and face, with
 * an id and a matching id; every value is copied by assignment, and Clone returns the copy as an
 * IOutputPieceFeature so it can sit in a member record's feature list.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMemberDrillHole : IOutputMemberDrillHole
    {
		public OutputMemberDrillHole()
		{
		}

		public OutputMemberDrillHole(OutputMemberDrillHole drillHole)
		{
			Location = drillHole.Location;
			Offset = drillHole.Offset;
			HoleDiameter = drillHole.HoleDiameter;
			Id = drillHole.Id;
			MatchingId = drillHole.MatchingId;
			MemberEnd = drillHole.MemberEnd;
			Face = drillHole.Face;
		}

		public double Location { get; set; }
        public double Offset { get; set; }
        public double HoleDiameter { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public int MemberEnd { get; set; }
        public PieceFace Face { get; set; }

        public IOutputPieceFeature Clone()
        {
	        return new OutputMemberDrillHole(this);
        }
    }
}
