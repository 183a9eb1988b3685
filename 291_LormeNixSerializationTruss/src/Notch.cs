/*
 * Describes one notch: its outline polygon, the MLinePoint pairs that define it (lineDefPts), a
 * solved flag, its NotchType, several Location values for side and position, and an optional
 * depth. NotchCollection.Notches gathers instances of this class.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Notch
	{
		public System.Collections.Generic.List<Point2D> Polygon
		{
			get;
			set;
		}

		public System.Collections.Generic.List<MLinePoint> lineDefPts
		{
			get;
			set;
		}

		public System.Nullable<bool> solved
		{
			get;
			set;
		}

		public NotchType Type
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the other Location properties this one is not nullable, so a Notch built with the
		/// parameterless constructor holds Location's default value here rather than null.
		/// </summary>
		public Location iSideTruss
		{
			get;
			set;
		}

		public System.Nullable<Location> iMemberEnd
		{
			get;
			set;
		}

		public System.Nullable<Location> iMemberStart
		{
			get;
			set;
		}

		public System.Nullable<Location> heelLoc
		{
			get;
			set;
		}

		public System.Nullable<Location> memberFace
		{
			get;
			set;
		}

		public System.Nullable<float> depth
		{
			get;
			set;
		}

		public Notch()
		{
		}

		/// <summary>
		/// Both lists are stored by reference, not copied, so the caller and this notch share them.
		/// </summary>
		public Notch(System.Collections.Generic.List<Point2D> polygon, System.Collections.Generic.List<MLinePoint> lineDefPts, System.Nullable<bool> solved, NotchType type, Location iSideTruss, System.Nullable<Location> iMemberEnd, System.Nullable<Location> iMemberStart, System.Nullable<Location> heelLoc, System.Nullable<Location> memberFace, System.Nullable<float> depth)
		{
			this.Polygon = polygon;
			this.lineDefPts = lineDefPts;
			this.solved = solved;
			this.Type = type;
			this.iSideTruss = iSideTruss;
			this.iMemberEnd = iMemberEnd;
			this.iMemberStart = iMemberStart;
			this.heelLoc = heelLoc;
			this.memberFace = memberFace;
			this.depth = depth;
		}
	}
}
