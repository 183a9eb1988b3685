using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared;

namespace Daldaren.Engineering
{
	/// <summary>
	/// The kind of framing line a connection analog stands for (the load cells of part 134, the wall
	/// members of part 204).
	/// </summary>
	public enum LineTypeCA
	{
		FramingMember,
		Spacer,
		Blocking,
		Rimboard,
		HipRafterScabbed
	}
}

namespace Daldaren.Entity
{
	/// <summary>
	/// The analogs joined to one end of a connection analog segment.
	/// </summary>
	public class ConnectionAnalogArray : List<ConnectionAnalog>
	{
		public ConnectionAnalogArray()
		{
		}

		public ConnectionAnalogArray(IEnumerable<ConnectionAnalog> connections)
			: base(connections)
		{
		}
	}

	/// <summary>
	/// One piece of a connection analog between two joints, with the analogs joined at each end and
	/// the number of load cells it bounds on each side.
	/// </summary>
	public class CASegment
	{
		public CASegment(LineSeg lineSegment, int cellsLeft, int cellsRight)
		{
			LineSegment = lineSegment;
			CellsLeft = cellsLeft;
			CellsRight = cellsRight;
			StartConn = new ConnectionAnalogArray();
			EndConn = new ConnectionAnalogArray();
		}

		/// <summary>
		/// A segment that takes the place of <paramref name="source"/> along a new line; it keeps the
		/// source's cell counts and the same connection lists, so joints recorded on either stay shared.
		/// </summary>
		public CASegment(CASegment source, LineSeg lineSegment)
		{
			LineSegment = lineSegment;
			CellsLeft = source.CellsLeft;
			CellsRight = source.CellsRight;
			StartConn = source.StartConn;
			EndConn = source.EndConn;
		}

		public LineSeg LineSegment { get; }
		public ConnectionAnalogArray StartConn { get; set; }
		public ConnectionAnalogArray EndConn { get; set; }
		public int CellsLeft { get; set; }
		public int CellsRight { get; set; }
	}

	/// <summary>
	/// A framing line of a plan as the load cells see it: its segments run from start to end, cut at
	/// each joint with another analog.
	/// </summary>
	public class ConnectionAnalog
	{
		private readonly FPoint startPoint;
		private readonly FPoint endPoint;

		/// <summary>An analog whose loose end is worked on must be longer than this.</summary>
		public static float MinimumLengthForSoloEnding => Units.TolFiveInchToInternal;

		// The last argument (1 at every caller) is read by no caller.
		public ConnectionAnalog(string name, FPoint start, FPoint end, LineTypeCA definingLineType, int plies)
		{
			Name = name;
			startPoint = start;
			endPoint = end;
			DefiningLineType = definingLineType;
			LineSegments = new List<CASegment>();
			PossibleStartConnections = new ConnectionAnalogArray();
			PossibleEndConnections = new ConnectionAnalogArray();
		}

		public string Name { get; }
		public LineTypeCA DefiningLineType { get; }
		/// <summary>The entity that supports the line, when one does.</summary>
		public object Supporter { get; set; }

		// Whether the analog carries load, and the widths of its bearing and of the structural it
		// stands for: a bare line carries none and has no width; a member's analog says its own.
		public virtual bool CanSupportLoad => false;
		public virtual float WidthOfBearing => 0f;
		public virtual float WidthOfStructural => 0f;

		/// <summary>The supporter of the analog as the asked kind; null when it is of another kind.</summary>
		public virtual TSupport GetSupportByType<TSupport>() where TSupport : class
		{
			return Supporter as TSupport;
		}
		public List<CASegment> LineSegments { get; }
		/// <summary>Analogs that may take a loose end, found near each end.</summary>
		public ConnectionAnalogArray PossibleStartConnections { get; set; }
		public ConnectionAnalogArray PossibleEndConnections { get; set; }

		public CASegment FirstSegment => LineSegments[0];
		public CASegment LastSegment => LineSegments[LineSegments.Count - 1];

		/// <summary>The outer ends of the segments (the defining ends while there are none).</summary>
		public FPoint StartPoint => LineSegments.Count > 0 ? FirstSegment.LineSegment.StartPoint : startPoint;
		public FPoint EndPoint => LineSegments.Count > 0 ? LastSegment.LineSegment.EndPoint : endPoint;
		public FPoint CenterPoint => LineSegment.MidPoint;
		public LineSeg LineSegment => new LineSeg(StartPoint, EndPoint);
		public LineEq LineEquation => new LineEq(StartPoint, EndPoint);

		public bool StartConnected => LineSegments.Count > 0 && FirstSegment.StartConn.Count > 0;
		public bool EndConnected => LineSegments.Count > 0 && LastSegment.EndConn.Count > 0;

		public void ReplaceCASegmentAtEnd(CASegment segment, bool atStart)
		{
			LineSegments[atStart ? 0 : LineSegments.Count - 1] = segment;
		}

		/// <summary>
		/// Joins the nearer end of <paramref name="other"/> to this analog where its line meets this
		/// one: that end moves to the meeting point, and the segment of this analog under the point is
		/// cut there, both pieces joined to <paramref name="other"/>.
		/// </summary>
		public void CAIntersect3(ConnectionAnalog other)
		{
			FPoint point;
			if (!LineEquation.Intersect(other.LineEquation, out point))
				return;
			bool atStart = other.StartPoint.DistanceSq(point) < other.EndPoint.DistanceSq(point);
			CASegment end = atStart ? other.FirstSegment : other.LastSegment;
			LineSeg moved = atStart ? new LineSeg(point, end.LineSegment.EndPoint) : new LineSeg(end.LineSegment.StartPoint, point);
			other.ReplaceCASegmentAtEnd(new CASegment(end, moved), atStart);
			(atStart ? end.StartConn : end.EndConn).Add(this);

			for (int i = 0; i < LineSegments.Count; i++)
			{
				CASegment segment = LineSegments[i];
				if (!segment.LineSegment.PointOn(point, Units.ToleranceDistance))
					continue;
				if (point.Equal(segment.LineSegment.StartPoint, Units.ToleranceDistance))
					segment.StartConn.Add(other);
				else if (point.Equal(segment.LineSegment.EndPoint, Units.ToleranceDistance))
					segment.EndConn.Add(other);
				else
				{
					CASegment first = new CASegment(new LineSeg(segment.LineSegment.StartPoint, point), segment.CellsLeft, segment.CellsRight);
					CASegment second = new CASegment(new LineSeg(point, segment.LineSegment.EndPoint), segment.CellsLeft, segment.CellsRight);
					first.StartConn = segment.StartConn;
					first.EndConn.Add(other);
					second.StartConn.Add(other);
					second.EndConn = segment.EndConn;
					LineSegments[i] = first;
					LineSegments.Insert(i + 1, second);
				}
				return;
			}
		}

		/// <summary>
		/// Gives <paramref name="connections"/> (the joint of <paramref name="analog"/>) the analogs
		/// of <paramref name="otherConnections"/> (the joint of <paramref name="otherAnalog"/>) that
		/// it does not hold yet, leaving out <paramref name="analog"/> itself.
		/// </summary>
		public static void ShareConnectingCAsConns(ConnectionAnalogArray connections, ConnectionAnalog analog, ConnectionAnalogArray otherConnections, ConnectionAnalog otherAnalog)
		{
			foreach (ConnectionAnalog connected in otherConnections)
			{
				if (!ReferenceEquals(connected, analog) && !connections.Contains(connected))
					connections.Add(connected);
			}
		}
	}
}
