/*
 * Describes something that obstructs a member: its function, type and shape with width, height and
 * thickness, an optional outline polygon, a courtesy cut type and offset, and the member it
 * intersects, named by record id and internal name. The copy constructor assigns every value and
 * rebuilds the polygon, and Clone returns the copy as an IOutputPieceFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMemberObstruction : IOutputMemberObstruction
    { 
		public OutputMemberObstruction()
		{
			
		}

		public OutputMemberObstruction(OutputMemberObstruction obstruction)
		{
			Function = obstruction.Function;
			ObstructionType = obstruction.ObstructionType;
			Shape = obstruction.Shape;
			ShapeWidth = obstruction.ShapeWidth;
			ShapeHeight = obstruction.ShapeHeight;
			ShapeThickness = obstruction.ShapeThickness;
			Label = obstruction.Label;
			// A null polygon stays null in the copy; otherwise each vertex goes through Point2's
			// copy constructor into a new list, so the copy's outline is built apart from the
			// source's.
			Polygon = obstruction.Polygon?.Select(p => new Point2(p))?.ToList();
			CourtesyCutType = obstruction.CourtesyCutType;
			CourtesyCutOffset = obstruction.CourtesyCutOffset;
			Id = obstruction.Id;
			MatchingId = obstruction.MatchingId;
			MemberEnd = obstruction.MemberEnd;
			Face = obstruction.Face;
			IntersectingMemberRecordId = obstruction.IntersectingMemberRecordId;
			IntersectingMemberInternalName = obstruction.IntersectingMemberInternalName;
		}

		public ObstructionFunction Function { get; set; }

		public ObstructionType ObstructionType { get; set; }

		public ObstructionShape Shape { get; set; }

		public float ShapeWidth { get; set; }

		public float ShapeHeight { get; set; }

		public float ShapeThickness { get; set; }

		public string Label { get; set; }

		/// <summary>
		/// Typed as IEnumerable, so any sequence may be set; the copy constructor stores a List, or
		/// null.
		/// </summary>
		public IEnumerable<Point2> Polygon { get; set; }

		public int CourtesyCutType { get; set; }

		public float CourtesyCutOffset { get; set; }

		public long Id { get; set; }

		public int MatchingId { get; set; }

		public int MemberEnd { get; set; }

		public PieceFace Face { get; set; }

		public long IntersectingMemberRecordId { get; set; }

		public string IntersectingMemberInternalName { get; set; }

        public IOutputPieceFeature Clone()
        {
	        return new OutputMemberObstruction(this);
        }
    }
}
