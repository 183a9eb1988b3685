using LormeNix.Persistence.Utilities;
using Daldaren.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Geometry
{
	/// <summary>
	/// Line Segment Class
	/// </summary>
	/// <remarks>
	/// The Tolerance variable is used a few places.  It should be a very small value (1e-5 or less)
	/// It is used in determining if a line is vertical or horizontal, among other things.
	/// </remarks>
	[Serializable,
	 Daldaren.Serialization.GuaranteedImmutable,
	 DebuggerDisplay("({StartPoint}, {EndPoint})")]
	public partial class LineSeg : Daldaren.Interfaces.IPersist, ISerializable, ISpecializedUndoRedoMemento, IMMDLFormatterPersist
	{
		#region Class Data Members
		/// <summary>
		/// The two end points of the line segment
		/// </summary>
		[NonSerialized]
		private FPoint[] ptLineSeg = new FPoint[2];

		[NonSerialized]
		private bool assertOnMods = false;

		/// <summary>
		/// The tolerance use in comparisons
		/// </summary>
		private float tolerence;
		#endregion

		#region LineSeg Methods
		/// <summary>
		/// Projects onto the infinite line. With toSegment, a projection off the segment snaps to
		/// the nearer end, and a tie snaps to this[0].
		/// </summary>
		public FPoint ConstrainPoint(FPoint point, bool toSegment)
		{
			var lineEq = new LineEq(this);
			var projectedPoint = lineEq.Project(point);
			if (toSegment && !PointOn(projectedPoint))
			{
				if (projectedPoint.DistanceSq(this[0]) > projectedPoint.DistanceSq(this[1]))
					projectedPoint = this[1];
				else
					projectedPoint = this[0];
			}
			return projectedPoint;
		}
		#endregion

		#region ISpecializedUndoRedoMemento

		/// <summary>
		/// The state is one float array laid out x0, y0, x1, y1, tolerance, and SetData and
		/// GetObjectData rely on that order.
		/// </summary>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			return new UndoRedoMemento(
				new object[] { new float[] { ptLineSeg[0].X, ptLineSeg[0].Y,
						ptLineSeg[1].X, ptLineSeg[1].Y, Tolerance}
				},
				true);
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			var args = (float[])((object[])memento.StateData)[
			0];
			// Assigns a new array instead of writing into the existing one.
			ptLineSeg = new[]{
				   new FPoint(args[0], args[1]),
				   new FPoint(args[2], args[3]),
			};
			this.Tolerance = args[4];
		}

		#endregion

		#region IMMDLFormatterPersist methods

		/// <summary>
		/// PrimitivesIn does not read fileVersion, so a change to the primitive layout would
		/// misread files written with the old one.
		/// </summary>
		byte IMMDLFormatterPersist.CurrentClassVersion => 0;

		/// <summary>
		/// Reads in exactly the order PrimitivesOut writes: x0, y0, x1, y1, tolerance.
		/// </summary>
		void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
		{
			ptLineSeg = new[]{
				new FPoint(primitiveTypeReader.ReadSingle(),primitiveTypeReader.ReadSingle()),
				new FPoint(primitiveTypeReader.ReadSingle(),primitiveTypeReader.ReadSingle()),
			};
			Tolerance = primitiveTypeReader.ReadSingle();
		}

		void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
		{ }

		/// <summary>
		/// All state travels as primitives, so there are no named fields to write or read.
		/// </summary>
		IList IMMDLFormatterPersist.FieldsOut() => null;

		void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
		{
			primitiveTypeWriter.Write(ptLineSeg[0].X);
			primitiveTypeWriter.Write(ptLineSeg[0].Y);
			primitiveTypeWriter.Write(ptLineSeg[1].X);
			primitiveTypeWriter.Write(ptLineSeg[1].Y);
			primitiveTypeWriter.Write(Tolerance);
		}

		#endregion

		#region ISerializable methods

		private LineSeg(SerializationInfo info, StreamingContext context)
		{
			LineSegDataIn(info, context);
		}

		static bool useOldFieldNames = false;
		/// <summary>
		/// Reads either the current names x0, y0, x1, y1 and t, or the older ptLineSeg and
		/// tolerence pair. A SerializationException flips the static flag and retries with the
		/// other set. The flag is shared by all instances, so the next object starts with whichever
		/// set the last one needed. Renaming the fields ptLineSeg or tolerence changes the older
		/// names looked up here.
		/// </summary>
		private void LineSegDataIn(SerializationInfo info, StreamingContext context)
		{
			try
			{
				if (useOldFieldNames)
				{
					ptLineSeg = (FPoint[])info.GetValue(nameof(ptLineSeg), typeof(FPoint[]));
					Tolerance = info.GetSingle(nameof(tolerence));
				}
				else
				{
					// This writes into the array made by the field initializer. The initializer
					// also runs in the deserialization constructor, because that constructor does
					// not chain to another one.
					ptLineSeg[0] = new FPoint(info.GetSingle("x0"), info.GetSingle("y0"));
					ptLineSeg[1] = new FPoint(info.GetSingle("x1"), info.GetSingle("y1"));
					Tolerance = info.GetSingle("t");
				}
			}
			catch (SerializationException) // ...assume SerializationException be from a missing member.
			{
				useOldFieldNames = !useOldFieldNames; // ...if members are missing, try the other field names.
				LineSegDataIn(info, context); // ...try again.
			}
		}

		/// <summary>
		/// Goes through the memento so the names x0 to t follow the same array order.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// ...currently, binary serialization is still at least 2X faster than these individual AddValue methods:
			var memento = ((ISpecializedUndoRedoMemento)this).GetData().StateData;
			var x = ((float[])((object[])memento)[0]);
			info.AddValue("x0", x[0]);
			info.AddValue("y0", x[1]);
			info.AddValue("x1", x[2]);
			info.AddValue("y1", x[3]);
			info.AddValue("t", x[4]);
		}

		#endregion

		#region Type Accessors

		/// <summary>
		/// Conditionally compiled (in call site code) to complain if anyone attempts to modify our Points information. Since
		/// This class is synchronized by locking on the class instance, modifications to instances of this class do not occur
		/// within the locked context of that class.
		/// </summary>
		[Conditional("DEBUG"), SuppressMessage("Microsoft.Performance", "CA1822", Justification = "Lock allowed only on this class instances.")]
		public void AssertOnModificationsToInstance()
		{
		}

		/// <summary>
		/// Conditional("DEBUG") removes calls from callers built without DEBUG, so the flag only
		/// changes in DEBUG builds.
		/// </summary>
		[Conditional("DEBUG"), SuppressMessage("Microsoft.Performance", "CA1822", Justification = "Lock allowed only on this class instances.")]
		public void AssertOnModificationsToInstance(bool value)
		{
			assertOnMods = value;
		}

		/// <summary>
		/// End 0 (start) or 1 (end); setting one while modifications are asserted on fails a debug
		/// assertion.
		/// </summary>
		public FPoint this[int index]
		{
			[DebuggerStepThrough]
			get => ptLineSeg[index];
			set
			{
				Debug.Assert(!assertOnMods, "This LineSeg must not be modified.");
				ptLineSeg[index] = value;
			}
		}

		/// <summary>
		/// The segment's two ends, start then end (the points the modification asserts guard).
		/// </summary>
		public FPoint[] Points
		{
			[DebuggerStepThrough]
			get => ptLineSeg;
		}

		/// <summary>
		///  Return the start point of the segment
		/// </summary>
		public FPoint StartPoint
		{
			[DebuggerStepThrough]
			get => this[0];
		}

		/// <summary>
		/// Return the end point of the segment
		/// </summary>
		public FPoint EndPoint
		{
			[DebuggerStepThrough]
			get => this[1];
		}

		/// <summary>
		/// Get/Set the tolerence
		/// </summary>
		[Obsolete("Obsolete. Use Tolerance instead.", true)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float Tolerence
		{
			// Marked obsolete as an error, so any reference fails to compile; it forwards to
			// Tolerance.
			[DebuggerStepThrough]
			get => Tolerance;
			set => Tolerance = value;
		}

		/// <summary>
		/// Get/Set the tolerence
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public float Tolerance
		{
			[DebuggerStepThrough]
			get => tolerence;
			set => tolerence = value;
		}

		public FPoint LineDirection
		{
			get
			{
				// A zero-length segment returns the zero vector instead of dividing by a zero
				// length.
				var direction = EndPoint - StartPoint;
				if (!direction.IsZeroVector())
					direction = direction.NormalizedVector();
				return direction;
			}
		}

		#endregion

		#region Construction
		/// <summary>
		/// Construct default line segment
		/// </summary>
		public LineSeg() : this(new FPoint(0, 0), new FPoint(0, 0), 0.0001f)
		{
		}

		/// <summary>
		/// Construct from points
		/// </summary>
		/// <param name="ax">The first points x coordinates</param>
		/// <param name="ay">The first points y coordinates</param>
		/// <param name="bx">The second points x coordinates</param>
		/// <param name="by">The second points x coordinates</param>
		/// <param name="aTol">The tolerance value</param>
		public LineSeg(float ax, float ay, float bx, float by, float aTol)
		{
			Tolerance = aTol;
			ptLineSeg[0] = new FPoint(ax, ay);
			ptLineSeg[1] = new FPoint(bx, by);
		}

		/// <summary>
		/// Construct from coordinates with the default tolerance (part 204's custom component).
		/// </summary>
		public LineSeg(float ax, float ay, float bx, float by) : this(ax, ay, bx, by, 0.0001f)
		{
		}

		/// <summary>
		/// Construct from FPoints
		/// </summary>
		/// <param name="point1">The first point</param>
		/// <param name="point2">The second point</param>
		public LineSeg(FPoint point1, FPoint point2) : this(point1, point2, 0.0001f)
		{
		}

		/// <summary>
		/// Construct from FPoints
		/// </summary>
		/// <param name="point1">The first point</param>
		/// <param name="point2">The second point</param>
		/// <param name="aTol">The tolerance value</param>
		public LineSeg(FPoint point1, FPoint point2, float aTol)
		{
			Tolerance = aTol;
			ptLineSeg[0] = point1;
			ptLineSeg[1] = point2;
		}

		/// <summary>
		/// Construct from a LineSeg
		/// </summary>
		/// <param name="src">The source line segment to copy</param>
		public LineSeg(LineSeg src) : this(src[0], src[1], src.Tolerance)
		{
		}
		#endregion

		#region LineSeg Methods
		/// <summary>
		/// Find the angle to horizontal for the segment with a range of [0, pi)
		/// </summary>
		/// <returns>Angle in radians</returns>
		public float FindAngleToHorizontal()
		{
			// An X extent within Tolerance of zero counts as vertical: upward gives pi/2 and
			// downward 3*pi/2. A segment within Tolerance in both axes gives 0. Otherwise
			// rightward segments get atan, in (-pi/2, pi/2), and leftward ones get pi plus atan,
			// in (pi/2, 3*pi/2). For (0,0)-(1,-1) the result is -pi/4.
			double newAngle;
			var Slope = ptLineSeg[1] - ptLineSeg[0];

			if (Math.Abs(Slope.X) <= Tolerance)
			{
				if (Math.Abs(Slope.Y) <= Tolerance)
				{
					newAngle = 0;
				}
				else if (Slope.Y > Tolerance)
				{
					newAngle = Math.PI * 0.5; // also 1.5707963267948966;
				}
				else
				{
					newAngle = Math.PI * 1.5; // also 4.71238898038469;
				}
			}
			else if (Slope.X > 0)
			{
				newAngle = Math.Atan(Slope.Y / Slope.X);
			}
			else
			{
				newAngle = Math.PI + Math.Atan(Slope.Y / Slope.X);
			}

			return (float)newAngle;
		}

		/// <summary>
		/// Gets the segment midpoint
		/// </summary>
		public FPoint MidPoint
		{
			get => new FPoint((this[0].X + this[1].X) / 2f, (this[0].Y + this[1].Y) / 2f);
		}

		/// <summary>
		/// Find angle to horizontal with limit to range[lowLimit+pi, lowLimit)
		/// </summary>
		/// <param name="lowLimit"> Low limit of angle</param>
		/// <returns>Angle in radian</returns>
		public float FindAngleToHorizontal(float lowLimit)
		{
			// Steps by whole multiples of pi, so only the undirected line is kept. The result
			// lands in (lowLimit - 1e-5, lowLimit + pi + 1e-5]. With lowLimit 0, -pi/4 becomes
			// 3*pi/4 and 3*pi/2 becomes pi/2.
			var angleToHorizontal = FindAngleToHorizontal();
			for (; angleToHorizontal + 1E-05f <= lowLimit; angleToHorizontal += (float)Math.PI)
			{
			}
			for (; angleToHorizontal - 1E-05f > (lowLimit + Math.PI); angleToHorizontal -= (float)Math.PI)
			{
			}
			return angleToHorizontal;
		}

		/// <summary>
		/// Method to work out the acute angle between the segment and another (range[0, pi/2])
		/// </summary>
		/// <param name="segRef">The segment to compare with</param>
		/// <returns>Angle in radian</returns>
		public float FindAngleToLine(LineSeg segRef)
		{
			return FindAngleToLine(segRef, true);
		}

		/// <summary>
		/// Method to work out the acute angle between the segment and another (range[0, pi/2])
		/// </summary>
		/// <param name="segRef">The segment to compare with</param>
		/// <param name="acute">True => clockwise angle between segments, False => counter-clockwise angle</param>
		/// <returns>Angle in radian</returns>
		public float FindAngleToLine(LineSeg segRef, bool acute)
		{
			// The difference of the two angles is folded into [0, pi]. With acute true, anything
			// above pi/2 becomes pi minus it, giving [0, pi/2]; with false, anything below pi/2 is
			// mapped the same way, giving [pi/2, pi]. Angles within Tolerance of pi/2 are left as
			// they are. Angles 0.1 and 2.0 give 1.2416 with acute and 1.9 without.
			var angle = 0.0f;
			var angleToHorizontalA = FindAngleToHorizontal();
			var angleToHorizontalB = segRef.FindAngleToHorizontal();

			angle = angleToHorizontalA - angleToHorizontalB;
			var pi = (float)Math.PI;
			while (angle < 0.0)
				angle += pi;
			for (; angle > pi; angle -= pi)
			{
			}

			if ((acute && angle - Tolerance > pi / 2.0) || (!acute && angle + Tolerance < pi / 2.0))
				angle = pi - angle;

			return angle;
		}

		public float FindPerpAngleToHorizontal()
		{
			LineEq lineEqa = new LineEq(this);
			LineEq lineEqb = new LineEq(lineEqa.Perpendicular(ptLineSeg[0]));
			return lineEqb.FindAngleToHorizontal();
		}

		/// <summary>
		/// Returns the bearing of the line segment with range [0, 2*pi).
		/// </summary>
		public float FindBearing()
		{
			return FindBearing(false);
		}

		/// <summary>
		///  Returns the bearing of the line segment with range [0, 2*pi).
		/// </summary>
		public float FindBearing(bool aboutEnd2)
		{
			// false measures from end 0 toward end 1, and true from end 1 toward end 0. Components
			// within Tolerance of zero snap the result to 0, pi/2, pi or 3*pi/2, and a segment
			// within Tolerance in both axes gives 0.
			FPoint tip, tail;
			if (aboutEnd2)
			{
				tip = ptLineSeg[1];
				tail = ptLineSeg[0];
			}
			else
			{
				tip = ptLineSeg[0];
				tail = ptLineSeg[1];
			}

			FPoint aboutTail = tail - tip;

			float bearingAngle;

			if (Math.Abs(aboutTail.X) <= Tolerance && Math.Abs(aboutTail.Y) <= Tolerance)
				bearingAngle = 0.0f;
			else if (Math.Abs(aboutTail.X) <= Tolerance && aboutTail.Y > Tolerance)
				bearingAngle = (float)Math.PI / 2f;
			else if (Math.Abs(aboutTail.X) <= Tolerance && aboutTail.Y < -Tolerance)
				bearingAngle = 3.0f * (float)Math.PI / 2f;
			else if (Math.Abs(aboutTail.Y) <= Tolerance && aboutTail.X > Tolerance)
				bearingAngle = 0.0f;
			else if (Math.Abs(aboutTail.Y) <= Tolerance && aboutTail.X < -Tolerance)
				bearingAngle = (float)Math.PI;
			else
			{
				// Here both components exceed Tolerance in size, so X below Tolerance means X is
				// negative. Adding pi moves atan into the left half-plane, and a remaining
				// negative angle is lifted by 2*pi. (0,0)-(1,-1) gives 7*pi/4 and (0,0)-(-1,-1)
				// gives 5*pi/4.
				bearingAngle = (float)Math.Atan(aboutTail.Y / aboutTail.X);
				if (aboutTail.X < Tolerance && aboutTail.Y < Tolerance)
					bearingAngle = bearingAngle + (float)Math.PI;
				else if (aboutTail.X < Tolerance && aboutTail.Y > Tolerance)
					bearingAngle = bearingAngle + (float)Math.PI;
				if (bearingAngle < 0.0f)
					bearingAngle = bearingAngle + 2f * (float)Math.PI;
			}

			return bearingAngle;
		}

		/// <summary>
		/// The point dist along the segment from its start (as from end 0).
		/// </summary>
		public FPoint FindPointDistFromEnd(float dist)
		{
			return FindPointDistFromEnd(dist, 0);
		}

		/// <summary>
		/// Method to find the first point, distance 'dist' from the specified end
		/// </summary>
		/// <param name="dist">The distance from the specified end</param>
		/// <param name="end">The end, either 0 for the start or 1 for the end</param>
		/// <returns>A point</returns>
		public FPoint FindPointDistFromEnd(float dist, int end)
		{
			// end indexes the point array, so only 0 and 1 are valid.
			return FindPointDistFromEnd(dist, end, ptLineSeg[end]);
		}

		/// <summary>
		/// Method to find the first point, distance 'dist' from the specified point.
		/// If you really want distance from end see the other appropriately named
		/// FindPointDistFromEnd
		/// </summary>
		/// <param name="dist">The distance from the specified end</param>
		/// <param name="end">The end, either 0 for the start or 1 for the end</param>
		/// <param name="selectedPoint">Point from which the distance is specified</param>
		/// <returns>A point</returns>
		public FPoint FindPointDistFromEnd(float dist, int end, FPoint selectedPoint)
		{
			// dist is measured from selectedPoint in the direction from the chosen end toward the
			// other end. A negative dist goes the opposite way, past that end. On (0,0)-(10,0),
			// dist 3 from end 1 gives (7,0). A zero-length segment returns selectedPoint, and any
			// end other than 0 is treated as 1.
			float dx = this[1].X - this[0].X;
			float dy = this[1].Y - this[0].Y;
			float Length = (float)Math.Sqrt(dx * dx + dy * dy);
			float scale = Length == 0 ? 0 : (end == 0) ? (dist / Length) : -dist / Length;
			dx = dx * scale;
			dy = dy * scale;
			return new FPoint(selectedPoint.X + dx, selectedPoint.Y + dy);
		}

		/// <summary>
		/// Method to find the first point a certain proportion from one end
		/// </summary>
		/// <param name="prop">The proportion along the segment</param>
		/// <returns>A point</returns>
		public FPoint FindPointProportionFromEnd(float prop)
		{
			return FindPointProportionFromEnd(prop, 0);
		}

		/// <summary>
		/// Method to find the first point a certain proportion from one end
		/// </summary>
		/// <param name="prop">The proportion along the segment</param>
		/// <param name="end">The end, either 0 for the start or 1 for the end</param>
		/// <returns>A point</returns>
		public FPoint FindPointProportionFromEnd(float prop, int end)
		{
			// prop is a fraction of the full segment measured from the chosen end, and values
			// outside [0, 1] extrapolate. On (0,0)-(8,0), 0.25 from end 1 gives (6,0).
			FPoint ptRoller;
			float offX = (this[1].X - this[0].X) * prop;
			float offY = (this[1].Y - this[0].Y) * prop;
			if (end == 0)
				ptRoller = new FPoint(ptLineSeg[0].X + offX, ptLineSeg[0].Y + offY);
			else
				ptRoller = new FPoint(ptLineSeg[1].X - offX, ptLineSeg[1].Y - offY);
			return ptRoller;
		}

		/// <summary>
		/// Uses the larger of this segment's Tolerance and Units.ToleranceDistance. All PointOn
		/// overloads measure distance to the segment, not to the infinite line, and use strict
		/// less-than.
		/// </summary>
		public bool PointOn(FPoint pt)
		{
			var distTol = Math.Max(Tolerance, Units.ToleranceDistance);
			return PointOn(pt, distTol);
		}

		public static bool PointOn(FPoint seg0, FPoint seg1, FPoint pt)
		{
			return PointOn(seg0, seg1, pt, Units.ToleranceDistance);
		}

		/// <summary>
		/// With useTolerance the threshold is Tolerance squared plus Tolerance, which is far looser
		/// than Tolerance alone. With 0.0001 it accepts distances up to about 0.01. Without it, the
		/// test uses Tolerance itself.
		/// </summary>
		public bool PointOn(FPoint pt, bool useTolerance)
		{
			if (useTolerance)
				return DistanceSq(pt) < (Tolerance * Tolerance + Tolerance);
			else
				return PointOn(pt, Tolerance);
		}

		public bool PointOn(FPoint pt, float t)
		{
			return DistanceSq(pt) < t * t;
		}

		public static bool PointOn(FPoint seg0, FPoint seg1, FPoint pt, float t)
		{
			return DistanceSq(seg0, seg1, pt) < t * t;
		}

		/// <summary>
		/// Method to align this segment to another by making it intersect at
		/// the perpendiculars of the other segment
		/// </summary>
		/// <param name="other">The other segment</param>
		public void AlignTo(LineSeg other)
		{
			// Changes this instance in place. Both ends move to their projections on other's
			// infinite line, so the result may extend beyond other.
			ptLineSeg[0] = other.PerpPoint(ptLineSeg[0]);
			ptLineSeg[1] = other.PerpPoint(ptLineSeg[1]);
		}

		/// <summary>
		/// Method to find the results of a projection of a point onto this segment
		/// </summary>
		/// <param name="pt">The point to project</param>
		/// <returns>A point coresponding to the projection</returns>
		public FPoint PerpPoint(FPoint pt)
		{
			var line = new LineEq(this);
			return line.Project(pt);
		}

		/// <summary>
		/// Method to find a segment parallel to this one, a specified distance away
		/// </summary>
		/// <param name="dist">The apart required parallel distance between this and the
		/// returned segment</param>
		/// <returns>The parallel line segment</returns>
		public LineSeg ParallelDis(float dist)
		{
			// Each new end is the foot of the perpendicular from the matching old end. The result
			// keeps this segment's length and direction, and also its Tolerance.
			var line = new LineEq(ptLineSeg[0], ptLineSeg[1]);
			line = line.ParallelDis(dist);

			// Project the points to find the new segment
			var eq1 = line.Perpendicular(ptLineSeg[0]);
			var eq2 = line.Perpendicular(ptLineSeg[1]);

			return new LineSeg(line.Intersect(eq1), line.Intersect(eq2), Tolerance);
		}

		/// <summary>
		/// Method to find a segment parallel to this one, a specified distance away
		/// </summary>
		/// <param name="dist">The apart required parallel distance between this and the
		/// returned segment</param>
		/// <returns>The parallel line segment</returns>
		public LineSeg ParallelVectorDis(float dist)
		{
			var line = new LineEq(ptLineSeg[0], ptLineSeg[1]);
			line = line.ParallelVectorDis(dist);

			// Project the points to find the new segment
			var eq1 = line.Perpendicular(ptLineSeg[0]);
			var eq2 = line.Perpendicular(ptLineSeg[1]);

			var pt1 = line.Intersect(eq1);
			var pt2 = line.Intersect(eq2);

			return new LineSeg(pt1, pt2, Tolerance);
		}

		/// <summary>
		/// Method to find a parallel line segment going through the specified point
		/// </summary>
		/// <param name="point">The point</param>
		/// <returns>A segment parallel to this, going through the point specified</returns>
		public LineSeg ParallelPoint(FPoint point)
		{
			LineEq lineEq = new LineEq(this);
			return lineEq.ParallelPoint(point).Project(this);
		}

		/// <summary>
		/// Method to find the angle between this and another line segment
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <returns>An angle in radians</returns>
		public double Angle(LineSeg lineSeg, out bool isValidLineSeg)
		{
			// The second vector runs from lineSeg's end to its start, so the result is the signed
			// angle between this direction and the reversed other direction, in (-pi, pi]. Two
			// segments pointing the same way give pi, and (0,0)-(1,0) against (1,0)-(1,1) gives
			// -pi/2. If either segment has zero length, both products are zero, isValidLineSeg is
			// false and 0 is returned, which IsParallel accepts as parallel.
			double Xa = ptLineSeg[1].X - ptLineSeg[0].X;
			double Ya = ptLineSeg[1].Y - ptLineSeg[0].Y;
			double Xb = lineSeg.ptLineSeg[0].X - lineSeg.ptLineSeg[1].X;
			double Yb = lineSeg.ptLineSeg[0].Y - lineSeg.ptLineSeg[1].Y;
			double lhs = Xa * Xb + Ya * Yb;
			double rhs = Xa * Yb - Ya * Xb;

			if (lhs == 0.0 && rhs == 0.0)
			{
				isValidLineSeg = false;
				return 0;
			}

			isValidLineSeg = true;
			return Math.Atan2(rhs, lhs);
		}

		/// <summary>
		/// Method to Determine if this segment is perpendicular to
		/// another segment, at the default tolerance
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <returns>True if they are perpendicular</returns>
		public bool IsPerpendicular(LineSeg lineSeg)
		{
			return (IsPerpendicular(lineSeg, Units.ToleranceAngleInRadians));
		}

		/// <summary>
		/// Method to find the perpendicular to the line that passes
		/// through the specified point
		/// </summary>
		/// <param name="point">The point to pass through</param>
		/// <returns>A line equation of the perpendicular</returns>
		public LineEq Perpendicular(FPoint point)
		{
			// The coefficients are the segment direction (dx, dy) plus a constant that makes the
			// point evaluate to zero. The line therefore passes through the point with the segment
			// as its normal.
			var rhsX = (ptLineSeg[0].X - ptLineSeg[1].X);
			var rhsY = (ptLineSeg[1].Y - ptLineSeg[0].Y);
			return new LineEq(-rhsX, rhsY, -(-rhsX * point.X +
					 rhsY * point.Y));
		}

		/// <summary>
		/// Method to Determine if this segment is perpendicular to
		/// another segment
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <param name="tol">The tolerance on the comparison</param>
		/// <returns>True if they are perpendicular</returns>
		public bool IsPerpendicular(LineSeg lineSeg, float tol)
		{
			// Angle lies in (-pi, pi], so taking its absolute value catches perpendicular segments
			// turning either way.
			return Math.Abs(Math.Abs(Angle(lineSeg, out bool _))
				- Math.PI / 2.0f) < tol;
		}

		/// <summary>
		/// Method to Determine if this segment is parallel to
		/// another segment
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <returns>True if the segments are parallel</returns>
		public bool IsParallel(LineSeg lineSeg)
		{
			return (IsParallel(lineSeg, Units.ToleranceAngleInRadians));
		}

		/// <summary>
		/// Method to Determine if this segment is parallel to
		/// another segment
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <param name="tol">The tolerance on the comparison</param>
		/// <returns>True if the segments are parallel</returns>
		public bool IsParallel(LineSeg lineSeg, float tol)
		{
			var angle = Angle(lineSeg, out bool _);
			// Angle compares against the reversed other segment, so parallel segments give pi and
			// antiparallel ones 0. Both ends of the range must therefore be tested.
			return Math.Abs(angle) < tol || (Math.PI - Math.Abs(angle) < tol);
		}

		/// <summary>
		/// Method to determine the intersection point of this segment with another
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <param name="pt">The intersection point if any</param>
		/// <returns>True if there was an intersection</returns>
		public bool Intersect(LineSeg lineSeg, out FPoint pt)
		{
			// Defaults to rejecting crossings at or within Tolerance of any end point, so segments
			// that only touch end to end do not intersect here.
			return Intersect(lineSeg, out pt, true);
		}

		/// <summary>
		/// Method to determine the intersection point of this segment with another
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <param name="pt">The intersection point if any</param>
		/// <returns>True if there was an intersection</returns>
		public bool IntersectOld(LineSeg lineSeg, out FPoint pt, bool doNotAcceptEndPoints)
		{
			LineEq thisEq = new LineEq(this);
			LineEq otherEq = new LineEq(lineSeg);

			if (!thisEq.Intersect(otherEq, out pt))
				return false;

			// Uses the crossing of the infinite lines, then requires it on both segments. The end
			// point test is a box of Tolerance in each axis.
			if (PointOn(pt) && lineSeg.PointOn(pt))
			{
				if (doNotAcceptEndPoints)
				{
					if ((Math.Abs(lineSeg.ptLineSeg[0].X - pt.X) < Tolerance && Math.Abs(lineSeg.ptLineSeg[0].Y - pt.Y) < Tolerance) ||
							(Math.Abs(lineSeg.ptLineSeg[1].X - pt.X) < Tolerance && Math.Abs(lineSeg.ptLineSeg[1].Y - pt.Y) < Tolerance))
					{
						return false;
					}
					if ((Math.Abs(ptLineSeg[0].X - pt.X) < Tolerance && Math.Abs(ptLineSeg[0].Y - pt.Y) < Tolerance) ||
							(Math.Abs(ptLineSeg[1].X - pt.X) < Tolerance && Math.Abs(ptLineSeg[1].Y - pt.Y) < Tolerance))
					{
						return false;
					}
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Method to determine the intersection point of this segment with another
		/// </summary>
		/// <param name="lineSeg">The other line segment</param>
		/// <param name="pt">The intersection point if any</param>
		/// <param name="doNotAcceptEndPoints">The boolean which can be set when we do not want the
		/// extension of a segment to be a valid point</param>
		/// <returns>True if there was an intersection</returns>
		public bool Intersect(LineSeg lineSeg, out FPoint pt, bool doNotAcceptEndPoints)
		{
			// Parametric test on the two segments. lineFactor is where the crossing lies along
			// this segment as a fraction of its length, and lineFactor2 the same along lineSeg.
			// Multiplying by the lengths turns them into distances from each start. For
			// (0,0)-(2,0) and (1,-1)-(1,1), factor is -4, both fractions are 0.5 and the point is
			// (1,0).
			float l1 = Length();
			float l2 = lineSeg.Length();

			if (Math.Abs(l1) < Units.ToleranceDistance || Math.Abs(l2) < Units.ToleranceDistance)
			{
				pt = new FPoint();
				return false;
			}

			float dx1 = ptLineSeg[1].X - ptLineSeg[0].X;
			float dy1 = ptLineSeg[1].Y - ptLineSeg[0].Y;
			float dx2 = lineSeg[1].X - lineSeg[0].X;
			float dy2 = lineSeg[1].Y - lineSeg[0].Y;

			//Two lines are not parallel if cross product (with z = 0) of their directional vectors is not zero
			float factor = (dy1 * dx2) - (dy2 * dx1);
			//check if they are parallel using relative difference
			if (Math.Abs(factor) / l1 / l2 < Units.ToleranceAngle)
			{
				pt = new FPoint();
				return false;
			}

			float dxt1 = lineSeg[0].X - ptLineSeg[0].X;
			float dyt1 = lineSeg[0].Y - ptLineSeg[0].Y;
			float lineFactor = ((dx2 * dyt1) - (dy2 * dxt1)) / factor;
			float lineFactor2 = ((dx1 * dyt1) - (dy1 * dxt1)) / factor;

			//check whether intersection point is on both segments or not (use absolute values in case of degenerate segments)
			float toleranceOnTheLine1 = lineFactor * l1;
			float toleranceOnTheLine2 = lineFactor2 * l2;
			bool result = true;
			// With doNotAcceptEndPoints the crossing must lie more than Tolerance inside both
			// segments. Otherwise it may lie up to Tolerance beyond either end.
			if (doNotAcceptEndPoints)
			{
				if (toleranceOnTheLine1 < Tolerance || toleranceOnTheLine1 > (l1 - Tolerance) ||
					toleranceOnTheLine2 < Tolerance || toleranceOnTheLine2 > (l2 - Tolerance))
				{
					result = false;
				}
			}
			else
			{
				if (toleranceOnTheLine1 < -Tolerance || toleranceOnTheLine1 > (l1 + Tolerance) ||
					toleranceOnTheLine2 < -Tolerance || toleranceOnTheLine2 > (l2 + Tolerance))
				{
					result = false;
				}
			}

			// pt is the crossing of the two infinite lines, and it is set even when the result is
			// false. It is a default point only for short or parallel segments.
			pt = new FPoint(ptLineSeg[0].X + dx1 * lineFactor, ptLineSeg[0].Y + dy1 * lineFactor);
			return result;
		}

		/// <summary>
		/// Method to determine the intersection point of this segment with another
		/// </summary>
		/// <param name="eq">The other line equation</param>
		/// <returns>True if there was an intersection</returns>
		public bool Intersect(LineEq eq)
		{
			FPoint _;
			return Intersect(eq, out _);
		}

		/// <summary>
		/// Method to determine the intersection point of this segment and a line equation.
		/// NOTE: by default there is a UI-supplied tolerance on the length of the line segment passed to this overload.
		/// If there was a case where that wasn't true, the result would be based on the point of intersection using a zero length rather than the actual length.
		/// This Intersect(Eq, out) function is now wrapped by a call into the lower-level function hat has an allowableDistanceFromEnd parameter that receives
		/// that global UI-supplied tolerance for lengths shorter than that tolerance.
		/// </summary>
		/// <param name="eq">The line equation</param>
		/// <param name="ptIntersect">The point of intersection if there is one</param>
		/// <returns>True if there is an intersection</returns>
		public bool Intersect(LineEq eq, out FPoint ptIntersect)
		{
			// The extension is never less than Units.ToleranceDistance, so a line through an end
			// point, or just past it, still counts as crossing.
			var allowableDistanceFromEnd = Math.Max(Tolerance, Units.ToleranceDistance);

			return Intersect(eq, allowableDistanceFromEnd, out ptIntersect);
		}

		/// <summary>
		/// allowedDistanceFromEnd moves both ends along the segment before the test. A positive
		/// value extends each end outward by that much, a negative one pulls each end inward, and
		/// zero tests the ends as stored. For (0,0)-(10,0), 1 tests (-1,0)-(11,0) and -1 tests
		/// (1,0)-(9,0).
		/// </summary>
		public bool Intersect(LineEq eq, float allowedDistanceFromEnd, out FPoint ptIntersect)
		{
			// ...traditional  FloatParade practice returns null instead of a default for a reference type.
			ptIntersect = null;

			FPoint
				P0,
				P1;
			if (allowedDistanceFromEnd == 0)
			{
				P0 = this[0];
				P1 = this[1];
			}
			else
			{
				// Pulling each end in by |d| leaves nothing when the length is at most 2|d|, so
				// that case reports no intersection.
				if (allowedDistanceFromEnd < 0 && this.Length() <= -2 * allowedDistanceFromEnd)
					return false;
				P0 = this.FindPointDistFromEnd(-allowedDistanceFromEnd, 0);
				P1 = this.FindPointDistFromEnd(-allowedDistanceFromEnd, 1);
			}

			var eval0 = eq.Evaluate(P0);
			var eval1 = eq.Evaluate(P1);
			// Only a strict sign change counts, so an end lying exactly on the line gives zero and
			// no hit. A sign change also means P0 and P1 differ, so the length below is nonzero.
			if (eval0 * eval1 < 0)
			{
				// ...P/Line Normal/Line of Intersection Right triangle
				//  NOTE: P MAY BE DEGENERATE, SO I WANT TO AVOID NORMALIZING TO A 0-LENGTH VECTOR.
				float
					uX = P1.Y - P0.Y,//	NOTE: PERPENDICULAR TO NORMAL.
					uY = P0.X - P1.X;
				var length = (float)Math.Sqrt(uX * uX + uY * uY);
				uX /= length;
				uY /= length;//	NOTE: THE NORMAL NOW.
				var O = -(uX * P0.X + uY * P0.Y);

				// ...Intersection point is on the perpendicular through P0.
				var R = uY * eq.B - eq.A * uX;
				if (Math.Abs(R) > Units.ToleranceAngle)
					ptIntersect = new FPoint(
						(uX * eq.C - eq.B * O) / (R),
						(O * eq.A - eq.C * uY) / (R));
				else
				{
					// ...the intersection point is almost certainly quite close to P0.
					var L0 = Math.Abs(eval1 / (eval0 - eval1));
					ptIntersect = P0 * L0 + P1 * (1 - L0);
				}
			}
			// ptIntersect stays null only when no sign change was found. Callers then get a
			// default point and false, never null.
			if (ptIntersect == null)
			{
				ptIntersect = new FPoint();
				return false;
			}
			return true;
		}
		/// <summary>
		/// Method to set the direction of the segment
		/// </summary>
		/// <param name="direction">A Direction enumeration</param>
		public void SetDirection(Direction direction)
		{
			// LeftBelowToRightAbove puts the smaller X at the start. When the X values are within
			// Tolerance the segment counts as vertical and the smaller Y goes first.
			// RightAboveToLeftBelow is the mirror. Changes this instance in place.
			switch (direction)
			{
				case Direction.LeftBelowToRightAbove:
					if (ptLineSeg[0].X - ptLineSeg[1].X > Tolerance)
					{
						SwapEnds();
					}
					else
					{
						if (IsVertical(Tolerance) &&
								ptLineSeg[0].Y - ptLineSeg[1].Y > Tolerance)
							SwapEnds();
					}
					break;

				case Direction.RightAboveToLeftBelow:
					if (ptLineSeg[1].X - ptLineSeg[0].X > Tolerance)
					{
						SwapEnds();
					}
					else
					{
						if (IsVertical(Tolerance) &&
								ptLineSeg[1].Y - ptLineSeg[0].Y > Tolerance)
							SwapEnds();
					}
					break;

				case Direction.Clockwise:
				case Direction.CounterClockwise:
					SetWinding(direction == Direction.CounterClockwise);
					break;
			}
		}

		/// <summary>
		/// Override to add a LineSeg to an FPoint version.
		/// </summary>
		/// <param name="seg">The first Line segment</param>
		/// <param name="point">The FPoint to add</param>
		/// <returns>A new line segment</returns>
		public static LineSeg operator +(LineSeg seg, FPoint point)
		{
			// The result always has the default tolerance 0.0001, not seg's Tolerance.
			return new LineSeg(seg.ptLineSeg[0] + point, seg.ptLineSeg[1] + point);
		}

		/// <summary>
		/// Override to subtract a LineSeg from an FPoint version.
		/// </summary>
		/// <param name="seg">The first Line segment</param>
		/// <param name="point">The FPoint to subtract</param>
		/// <returns>A new line segment</returns>
		public static LineSeg operator -(LineSeg seg, FPoint point)
		{
			return new LineSeg(seg.ptLineSeg[0] - point, seg.ptLineSeg[1] - point);
		}

		/// <summary>
		/// Override to determine the equality of two LineSegs, disregarding
		/// the Tolerance member
		/// </summary>
		/// <param name="obj">The object to compare with</param>
		/// <returns>True or False</returns>
		public override bool Equals(object obj)
		{
			// GetType must match exactly, so an instance of a derived type never equals a plain
			// LineSeg.
			if (obj == null || GetType() != obj.GetType())
				return false;

			var p = (LineSeg)obj;
			return (this == p);
		}

		/// <summary>
		/// Override to give a hash code; stays consistent with operator== and Equals().
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// NOTE: Tolerance intentionally NOT included. It seems quite possible that a robust sort order may need to include Tolerance.
			return (unchecked(63211 * 94613) ^ ptLineSeg[0].GetHashCode()) * 58693 ^ ptLineSeg[1].GetHashCode();
		}

		/// <summary>
		/// Override to determine the equality of two LineSegs, disregarding
		/// the Tolerance member
		/// </summary>
		/// <param name="seg1">The first Line segment</param>
		/// <param name="seg2">The second Line segment</param>
		/// <returns>True or False</returns>
		public static bool operator ==(LineSeg seg1, LineSeg seg2)
		{
			// Two nulls are equal. Otherwise the ends are compared in order with FPoint ==, so a
			// reversed segment is not equal; EquivalentSegment ignores direction.
			bool isEqual = false;

			if (ReferenceEquals(seg1, seg2))
				isEqual = true;
			else if (!(seg1 is null) && !(seg2 is null))
				isEqual = (seg1.ptLineSeg[0] == seg2.ptLineSeg[0] && seg1.ptLineSeg[1] == seg2.ptLineSeg[1]);

			return isEqual;
		}

		public bool EquivalentSegment(LineSeg comparisonSeg)
		{
			return EquivalentSegment(comparisonSeg, FPoint.TolFPoint);
		}

		/// <summary>
		/// Matches either orientation, with each end within tolerance of its counterpart.
		/// </summary>
		public bool EquivalentSegment(LineSeg comparisonSeg, float tolerance)
		{
			bool isEqual = false;

			isEqual = ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[1], tolerance);

			if (!isEqual)
			{
				// Check the swapped segment.
				isEqual = ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[1], tolerance);
			}

			return isEqual;
		}

		/// <summary>
		/// Override to determine the inequality of two LineSegs, disregarding
		/// the Tolerance member
		/// </summary>
		/// <param name="seg1">The first Line segment</param>
		/// <param name="seg2">The second Line segment</param>
		/// <returns>True or False</returns>
		public static bool operator !=(LineSeg seg1, LineSeg seg2)
		{
			return !(seg1 == seg2);
		}
		/// <summary>
		/// Method to swap the ends of the segment, reversing its direction
		/// </summary>
		public void SwapEnds()
		{
			FPoint temp = ptLineSeg[0];
			ptLineSeg[0] = ptLineSeg[1];
			ptLineSeg[1] = temp;
		}

		/// <summary>
		/// Find if a test point is on the same side as a reference poing
		/// (relative to the line segment).
		/// </summary>
		/// <param name="pntRef"></param>
		/// <param name="pntTest"></param>
		/// <returns></returns>
		public int RelativeSign(FPoint pntRef, FPoint pntTest)
		{
			// Both evaluations use perpendiculars built by the same LineEq. The first takes the
			// sign of end 1 against the perpendicular through end 0. The second flips that sign
			// when pntTest lies on the negative side of the perpendicular through pntRef, and
			// gives 0 when pntTest lies on it. A degenerate segment also gives 0.
			LineEq perpToThis = new LineEq(this);

			float valEval = perpToThis.Perpendicular(ptLineSeg[0]).Evaluate(ptLineSeg[1]);

			int sign = 0;

			if (valEval > 0)
				sign = 1;

			if (valEval < 0)
				sign = -1;


			valEval = perpToThis.Perpendicular(pntRef).Evaluate(pntTest);

			if (valEval == 0)
				sign = 0;

			if (valEval < 0)
				sign = sign * -1;

			return sign;
		}

		/// <summary>
		/// Returns the length of the line.
		/// </summary>
		public float Length()
		{
			return ptLineSeg[0].Distance(ptLineSeg[1]);
		}

		public float LengthSq()
		{
			return ptLineSeg[0].DistanceSq(ptLineSeg[1]);
		}

		/// <summary>
		/// The point of intersection of perpendiculars to the lines that passes
		/// through the point of intersection of the lines is
		/// the point inside two intersecting lines.
		/// </summary>
		/// <param name="lnseg2"></param>
		/// <returns></returns>
		public FPoint FindPointInside(LineSeg lnseg2)
		{
			// Each helper point lies min(length) from the end of its segment nearer the lines'
			// crossing. When both segments start at that crossing, the points are equally far from
			// it, so the perpendiculars meet on the bisector of the angle. Parallel lines give a
			// default point.
			FPoint pntInside = new FPoint();

			FPoint ptInt = new FPoint();
			LineEq lneq1 = new LineEq(this);
			LineEq lneq2 = new LineEq(lnseg2);

			if (lneq1.Intersect(lneq2, out ptInt))
			{
				float lngth = (float)Math.Min(Length(), lnseg2.Length());

				bool blnHigher = ptInt.Distance(ptLineSeg[0]) < ptInt.Distance(ptLineSeg[1]);
				FPoint ptPoint1 = FindPointDistFromEnd(lngth, blnHigher ? 0 : 1);

				blnHigher = ptInt.Distance(lnseg2.ptLineSeg[0]) < ptInt.Distance(lnseg2.ptLineSeg[1]);
				FPoint ptPoint2 = lnseg2.FindPointDistFromEnd(lngth, blnHigher ? 0 : 1);

				LineEq lnpeq1 = lneq1.Perpendicular(ptPoint1);
				LineEq lnpeq2 = lneq2.Perpendicular(ptPoint2);

				pntInside = lnpeq1.Intersect(lnpeq2);
			}

			return pntInside;
		}

		public bool IsInsideRect(FRect rect)
		{
			return (rect.PtInRect(ptLineSeg[0]) && rect.PtInRect(ptLineSeg[1]));
		}

		/// <summary>
		/// Only the four edges are tested, with end points rejected, so a segment lying wholly
		/// inside the rectangle returns false. IsInsideRect covers that case.
		/// </summary>
		public bool IntersectsRect(FRect rect)
		{
			return Intersect(new LineSeg(rect.TopLeft, rect.TopRight), out _)
				|| Intersect(new LineSeg(rect.BottomLeft, rect.BottomRight), out _)
				|| Intersect(new LineSeg(rect.TopLeft, rect.BottomLeft), out _)
				|| Intersect(new LineSeg(rect.TopRight, rect.BottomRight), out _);
		}

		/// <summary>
		/// Determines whether this line segment intersects the rect or not, and what the points of intersection are.
		/// </summary>
		/// <param name="rect">The rect to determine intersections against</param>
		/// <param name="intersectionPts">Points of intersection (if any).</param>
		/// <returns>TRUE if there are any intersections; FALSE otherwise.</returns>
		public bool IntersectsRect(FRect rect, out FPoint[] intersectionPts)
		{
			var pts = new List<FPoint>();
			// The single | evaluates all four edges so every crossing is collected, where || would
			// stop at the first hit. End points are rejected, so a crossing at a rectangle corner
			// is not collected.
			var intersects = CheckSegmentIntersects(new LineSeg(rect.TopLeft, rect.TopRight))
								| CheckSegmentIntersects(new LineSeg(rect.BottomLeft, rect.BottomRight))
								| CheckSegmentIntersects(new LineSeg(rect.TopLeft, rect.BottomLeft))
								| CheckSegmentIntersects(new LineSeg(rect.TopRight, rect.BottomRight));

			intersectionPts = pts.ToArray();

			return intersects;

			// Function which will check the intersection of a segment and the containing anon-function /
			// closure's rect argument (and any member variables).
			bool CheckSegmentIntersects(LineSeg seg)
			{
				if (Intersect(seg, out var pt))
				{
					pts.Add(pt);
					return true;
				}

				return false;
			}
		}

		/// <summary>
		///	Method to determine the square of the distance between this and a point.
		///	If the nearest point between the segment and the point is the endpoint,
		///	the distance between the endpoint and the point is returned.
		/// </summary>
		/// <param name="point">The point</param>
		/// <returns>A float specifying the distance between the point and the line</returns>
		public float DistanceSq(FPoint point)
		{
			return DistanceSq(ptLineSeg[0], ptLineSeg[1], point);
		}

		/// <summary>
		/// Zero when the segments cross or touch, end points included. Otherwise it is the smallest
		/// distance from either segment's two ends to the other segment.
		/// </summary>
		public float DistanceSq(LineSeg otherSeg)
		{
			// If the segments intersect, the distance will be zero
			FPoint midPoint;
			if (Intersect(otherSeg, out midPoint, false))
				return 0;

			// ...otherwise use the shortest distance found from each segment's end points to the other segment
			var minDistance = Math.Min(DistanceSq(otherSeg[0]), otherSeg.DistanceSq(this[0]));
			var dist = Math.Min(DistanceSq(otherSeg[1]), otherSeg.DistanceSq(this[1]));

			if (minDistance <= dist)
				return minDistance;
			else
				return dist;
		}

		/// <summary>
		/// f is where the foot of the perpendicular falls along the segment, 0 at seg0 and 1 at
		/// seg1. It is clamped, so points beyond an end measure to that end. For seg (0,0)-(4,0),
		/// point (1,3) gives f = 0.25 and 9, and point (6,1) gives f = 1.5, clamped to 1, and 5.
		/// Segments shorter than Units.ToleranceDistance are treated as the point seg0. The work is
		/// done in double and only the result is narrowed to float.
		/// </summary>
		public static float DistanceSq(FPoint seg0, FPoint seg1, FPoint point)
		{
			var x0 = seg0.X;
			var y0 = seg0.Y;

			double dx = x0 - point.X;
			double dy = y0 - point.Y;

			double ux = seg1.X - x0;
			double uy = seg1.Y - y0;

			// Square of the segment's magnitude
			var len2 = ux * ux + uy * uy;

			// Since FParade spans a vast range of scales, let's pick a small value to check for degenerate (very small or zero-length) segments, to avoid dividing by zero.
			var degenTol2 = Units.ToleranceDistance * Units.ToleranceDistance;

			float dist2;
			if (len2 < degenTol2)
			{
				dist2 = (float)(dx * dx + dy * dy);
			}
			else
			{
				// Scalar projection of the point onto this segment.
				var f = -(dx * ux + dy * uy) / len2;
				// Forcible adjustment for the cases in which the perpendicular from the point is outside the line segment.
				if (f > 1f)
					f = 1f;
				else if (f < 0)
					f = 0;
				var cx = dx + (f * ux);
				var cy = dy + (f * uy);
				dist2 = (float)(cx * cx + cy * cy);
			}

			return dist2;
		}

		public float Distance(FPoint point)
		{
			return (float)Math.Sqrt(DistanceSq(point));
		}

		public float Distance(LineSeg otherSeg)
		{
			return (float)Math.Sqrt(DistanceSq(otherSeg));
		}

		/// <summary>
		/// Method to determine the closest point to this segment
		/// </summary>
		/// <param name="points">An arraylist of points to determine the closest from</param>
		/// <returns>The closest point found</returns>
		public FPoint ClosestPoint(List<FPoint> points)
		{
			//Get the first point in the arraylist
			if (points == null || points.Count == 0)
				return null;

			// Returns null for a null or empty list. On equal distances the earlier point wins.
			FPoint closestPoint = points.First();

			//Find the distance from this edge to that
			float smallestDist = DistanceSq(closestPoint);
			//Check each of the other points to see if they are nearer
			for (int i = 1; i < points.Count; ++i)
			{
				float dist = DistanceSq(points[i]);
				if (dist < smallestDist)
				{
					smallestDist = dist;
					closestPoint = points[i];
				}
			}
			return closestPoint;
		}

		/// <summary>
		/// Method to determine the vertical plane that runs along the segment
		/// </summary>
		/// <returns>The vertical plane</returns>
		public Plane3D VerticalPlane()
		{
			// The third point lies 10 above end 1, so the plane is vertical. A zero-length segment
			// gives three collinear points.
			var point3D = new Point3D(ptLineSeg[0].X, ptLineSeg[0].Y, 0);
			return new Plane3D(point3D,
							   new Point3D(ptLineSeg[1].X, ptLineSeg[1].Y, 0),
							   new Point3D(ptLineSeg[1].X, ptLineSeg[1].Y, 10));
		}

		/// <summary>
		/// This routine checks whether or not this line segment can be unified with an existing line segment.  This segment, if valid, will be extended by the other segment in the calling routine.
		/// Since it's already checked for overlapping segments, these are just the previous FP2K LineSeg::UnionLine(LineSeg* =
		/// returned true/false.
		/// </summary>
		/// <param name="otherLineSegment">The line segment trying to be united</param>
		/// <returns></returns>
		public bool UnionLine(LineSeg otherLineSegment)
		{
			// Only this segment's ends are tested against other's infinite line, within 0.001
			// (compared squared). On success this instance changes in place to the pair from
			// GetMostDistantPoints, ordered by SetDirection.
			if (otherLineSegment == null)
				return false;

			LineEq equation = new LineEq(otherLineSegment);
			var degen = 0.001f * 0.001f;

			if (equation.DistanceSq(ptLineSeg[0]) > degen
				|| equation.DistanceSq(ptLineSeg[1]) > degen)
			{
				return false;
			}

			var points = new FPointArray
			{
				StartPoint,
				EndPoint,
				otherLineSegment[0],
				otherLineSegment[1]
			};

			points.GetMostDistantPoints(out var a, out var b);

			ptLineSeg[0] = a;
			ptLineSeg[1] = b;

			this.SetDirection(Direction.LeftBelowToRightAbove);

			return true;
		}

		/// <summary>
		/// Takes the two farthest of the four ends as the union, then requires the other two to lie
		/// within tol of the line through them. segU is set even when the result is false. With
		/// (0,0)-(2,0) and (1,0.05)-(3,0) at tol 0.1, the result is (0,0)-(3,0). Only distance from
		/// the line is tested, so collinear segments with a gap still unite. When the farthest pair
		/// is within tol, the test is skipped.
		/// </summary>
		public static bool Union(LineSeg segA, LineSeg segB, float tol, out LineSeg segU)
		{
			var pnts = new[] {
					segA.ptLineSeg[0],
					segA.ptLineSeg[1],
					segB.ptLineSeg[0],
					segB.ptLineSeg[1],
				};
			var iUnionStart = 0u;
			var iUnionEnd = 0u;
			// Starting at MinValue makes the first pair always taken, even when all points
			// coincide.
			var largest = float.MinValue;
			//	find two points that are an extreme distance apart
			for (var i = 0u; i < pnts.Length; i++)
			{
				for (var j = i + 1; j < pnts.Length; j++)
				{
					var deltaX = pnts[j].X - pnts[i].X;
					var deltaY = pnts[j].Y - pnts[i].Y;
					var distSq = deltaX * deltaX + deltaY * deltaY;
					if (distSq > largest)
					{
						largest = distSq;
						iUnionStart = i;
						iUnionEnd = j;
					}
				}
			}
			// ...These are potential end points for the unified segment....
			var A = pnts[iUnionStart];
			var B = pnts[iUnionEnd];
			segU = new LineSeg(A, B, tol);

			var delta = B - A;
			var normLength = (float)Math.Sqrt(delta.X * delta.X +
					 delta.Y * delta.Y);
			if (normLength > tol)
			{
				var normX = delta.X / normLength;
				var normY = delta.Y / normLength;

				for (var i = 0; i < pnts.Length; i++)
				{
					if (i != iUnionStart && i != iUnionEnd)
					{
						var delta1 = pnts[i] - A;
						// The cross product with the unit direction gives the signed distance of
						// the point from line AB.
						if (Math.Abs(delta1.Y * normX - delta1.X * normY) > tol)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		public int WhichSide(FPoint pt) => WhichSide(pt, this[0], this[1]);

		/// <summary>
		/// Returns int.MaxValue for a segment under 1e-5 in both axes and 0 on the segment. It
		/// returns 16 beyond end 1, 8 beyond end 0, and 1 or -1 for the two sides. A slope steeper
		/// than 573 is within about 0.1 degree of vertical, and one below 0.00175 within about 0.1
		/// degree of horizontal. Those cases test distance to the line and take the side from
		/// LineEq.Evaluate.
		/// </summary>
		public static int WhichSide(FPoint pt, FPoint this0, FPoint this1)
		{
			var this1x = this1.X;
			var this1y = this1.Y;
			var this0x = this0.X;
			var this0y = this0.Y;
			//	this is the LineSeg THATS BEING TESTED
			int res = 0;
			float tiny = 0.00001f;

			var delX = this1x - this0x;
			var delY = this1y - this0y;
			if (Math.Abs(delX) < tiny && Math.Abs(delY) < tiny)
				return int.MaxValue;

			if ((Math.Abs(delX) < tiny)
				 || Math.Abs(delY / delX) > 573)
			{
				//	vertical-ish.
				var perp = new LineEq(this0, this1);
				if (perp.Distance(pt) < tiny)
				{
					//on or close to this LineSeg, so see if it's past the ends, if so, point out, else
					//point is on LineSeg
					if (pt.Y > (this0y + tiny) && pt.Y > (this1y + tiny))
						return (this0y < this1y) ? 16 : 8;
					if (pt.Y < (this0y - tiny) && pt.Y < (this1y - tiny))
						return (this0y < this1y) ? 8 : 16;
					return 0;
				}
				return (perp.Evaluate(pt) > 0 ? 1 : -1);
			}
			if ((Math.Abs(delY) < tiny)
				 || Math.Abs(delY / delX) < 0.00175)
			{
				//	horizontal-ish.
				var perp = new LineEq(this0, this1);
				if (perp.Distance(pt) < tiny)
				{
					if (pt.X > (this0x + tiny) && pt.X > (this1x + tiny))
						return (this0x < this1x) ? 16 : 8;
					if (pt.X < (this0x - tiny) && pt.X < (this1x - tiny))
						return (this0x < this1x) ? 8 : 16;
					return 0;
				}
				return (perp.Evaluate(pt) > 0 ? 1 : -1);
			}

			if (pt.X > (this0x + tiny) &&
				pt.X > (this1x + tiny))
				res = (this0x < this1x) ? 16 : 8;
			else if (pt.X < (this0x - tiny) && pt.X < (this1x - tiny))
				res = (this0x < this1x) ? 8 : 16;
			else if (pt.Y > (this0y + tiny) && pt.Y > (this1y + tiny))
				res = (this0y < this1y) ? 16 : 8;
			else if (pt.Y < (this0y - tiny) && pt.Y < (this1y - tiny))
				res = (this0y < this1y) ? 8 : 16;
			else
				res = 0;
			// determinant is the cross product of the segment direction with pt minus end 0, and
			// it is positive to the left. Left therefore gives -1 and right gives 1, overriding
			// the beyond-end codes. On (0,0)-(2,1), the point (1,2) gives 3 and so -1. The on-line
			// band scales with |delX|, not with the length.
			var determinant = (pt.Y - this0y) * delX - (pt.X - this0x) * delY;
			var TOL2 = Math.Abs(tiny * delX);
			if (determinant > TOL2 || determinant < -1f * TOL2)
				res = (determinant < 0) ? 1 : -1;
			return res;
		}

		/// <summary>
		/// Strictly left of the direction from start to end, so points on the line give false. On
		/// (0,0)-(1,0), (0,1) is left.
		/// </summary>
		public bool IsLeft(FPoint c)
		{
			FPoint a = StartPoint;
			FPoint b = EndPoint;
			//	cross product of what we're interested in... :-)
			return (b.X - a.X) * (c.Y - a.Y)
				 - (b.Y - a.Y) * (c.X - a.X) > 0;
		}

		/// <summary>
		/// ...shift/extend this/that segment "left" (pos offset) or "right" (neg offset).  IIRC  "left/right" 'connote'
		/// in the RJSeg .DISU sense.  Not really important, just as long as the results are smooth, non-degenerate, and non-overlapping.
		/// </summary>
		public LineSeg Shift(float dist)
		{
			float length = Length();

			// If the segment is too short, just return a copy
			if (length <= Tolerance)
			{
				return new LineSeg(this);
			}

			FPoint start = ptLineSeg[0];
			FPoint end = ptLineSeg[1];

			// The offset is dist along the left normal (-dy, dx)/length, so a positive dist moves
			// toward the side IsLeft reports. (0,0)-(4,0) shifted by 1 becomes (0,1)-(4,1). A
			// segment no longer than Tolerance is copied unchanged, and otherwise the result has
			// the default tolerance.
			float unitNormalX = (dist * (start.Y - end.Y)) / length;
			float unitNormalY = (dist * (end.X - start.X)) / length;
			FPoint ending1 = new FPoint(start.X + unitNormalX, start.Y + unitNormalY);
			FPoint ending2 = new FPoint(end.X + unitNormalX, end.Y + unitNormalY);
			return new LineSeg(ending1, ending2);
		}

		public LineSeg ShiftLeft(float dist)
		{
			return Shift(dist);
		}

		public LineSeg ShiftRight(float dist)
		{
			return Shift(-dist);
		}

		/// <summary>
		/// Sort a arraylist of points lying on the LineSeg by using FPoint comparison
		/// functions
		/// </summary>
		/// <param name="Points">ArrayList</param>
		/// <param name="Tol">Tolerance</param>
		public void SortPoints(ref ArrayList Points, float Tol)
		{
			// Iterate through the points removing duplicates
			// using Bob-sort similar to the old findplug code

			int iSize = Points.Count;
			int iSwaps;
			int iComp;

			// Sorts by Y when the segment's ends are within 0.0025 in X, and by X otherwise,
			// ascending from this segment's start toward its end. The points are assumed to lie on
			// or near the segment. Swapping only on strict inequality keeps equal keys in their
			// original order. The list is changed in place.
			if (IsVertical(0.0025f))
			{
				if (this[0].Y < this[1].Y)
					iComp = 1;
				else
					iComp = 2;
			}
			else
			{
				if (this[0].X < this[1].X)
					iComp = 3;
				else
					iComp = 4;
			}

			do
			{
				iSwaps = 0;

				for (int i = 0; i < iSize - 1; ++i)
				{
					FPoint FP0 = (FPoint)Points[i];
					FPoint FP1 = (FPoint)Points[i + 1];

					switch (iComp)
					{
						case 1:
							if (FP0.Y > FP1.Y)
							{
								iSwaps++;
								SwapPoints(ref Points, i);
							}
							break;

						case 2:
							if (FP0.Y < FP1.Y)
							{
								iSwaps++;
								SwapPoints(ref Points, i);
							}
							break;

						case 3:
							if (FP0.X > FP1.X)
							{
								iSwaps++;
								SwapPoints(ref Points, i);
							}
							break;

						case 4:
							if (FP0.X < FP1.X)
							{
								iSwaps++;
								SwapPoints(ref Points, i);
							}
							break;
					}
				}

			} while (iSwaps > 0);

			// Walking backward keeps RemoveAt from shifting entries not yet visited. The later
			// point of each close pair is removed, so a chain of points each within Tol of the
			// next collapses to its first point.
			for (int i = iSize - 1; i > 0; --i)
			{
				FPoint FP1 = (FPoint)Points[i];
				FPoint FP2 = (FPoint)Points[i - 1];

				if (FP1.Equal(FP2, Tol))
					Points.RemoveAt(i);
			}
		}

		/// <summary>
		/// Swap two points inside an arraylist.  Used by SortPoints
		/// </summary>
		/// <param name="Points">ArrayList</param>
		/// <param name="Index">Index</param>
		protected void SwapPoints(ref ArrayList Points, int Index)
		{
			object obj1 = Points[Index];
			object obj2 = Points[Index + 1];

			Points[Index] = obj2;
			Points[Index + 1] = obj1;
		}


		/// <summary>
		/// Returns whether this LineSeg is partially or completly overlapping another LineSeg,
		/// using proximity instead of tolerance for point equality checks.
		/// </summary>
		/// <param name="otherLineSeg">Line segment to check for overlapping</param>
		/// <param name="proximityTolerance">Tolerance to use for point equality checks.</param>
		/// <returns></returns>
		/// <summary>
		/// Whether the segment overlaps one of the polygon's sides (part 202's roof truss).
		/// </summary>
		public bool Overlap(PolygonN polygon, float proximityTolerance)
		{
			foreach (LineSeg side in polygon.Sides)
			{
				if (Overlap(side, proximityTolerance))
				{
					return true;
				}
			}
			return false;
		}

		public bool Overlap(LineSeg otherLineSeg, float proximityTolerance)
		{
			LineSeg segment;
			return Overlap(otherLineSeg, proximityTolerance, out segment);
		}

		/// <summary>
		/// Returns whether this LineSeg is partially or completely overlapping another LineSeg,
		/// using proximity instead of tolerance for point equality checks.
		/// </summary>
		/// <param name="otherLineSeg">Line segment to check for overlapping</param>
		/// <param name="proximityTolerance">Tolerance to use for point equality checks.</param>
		/// <returns></returns>
		public bool Overlap(LineSeg otherLineSeg, float proximityTolerance, out LineSeg overlapSeg,
			float angularToleranceInRadians = 0.0025f)
		{
			// proximityTolerance decides both which segments count as points and whether ends lie
			// on the other segment. overlapSeg stays (0,0)-(0,0) when the result is false.
			var result = false;
			overlapSeg = new LineSeg(new FPoint(0, 0), new FPoint(0, 0));

			var length0 = Length();
			var length1 = otherLineSeg.Length();

			//if this == point, and otherLineSeg is not a point
			if (length0 <= proximityTolerance && length1 > proximityTolerance)
			{
				if (otherLineSeg.PointOn(this[0], proximityTolerance)
				   && otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					result = true;
				}
			}

			//if this != point and otherLineSeg is point 
			else if (length1 <= proximityTolerance && length0 > proximityTolerance)
			{
				if (PointOn(otherLineSeg[0], proximityTolerance)
					&& PointOn(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					result = true;
				}
			}

			//if this == point and otherLineSeg == point
			else if (length0 <= proximityTolerance && length1 <= proximityTolerance)
			{
				if (PointOn(otherLineSeg[0], proximityTolerance)
					&& PointOn(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					result = true;
				}
				else if (otherLineSeg.PointOn(this[0], proximityTolerance)
							&& otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					result = true;
				}
			}

			//if this != point and otherLineSeg !=point
			else if (IsParallel(otherLineSeg, angularToleranceInRadians))
			{
				// Containment of either segment in the other is tried first, then partial
				// overlaps. A partial overlap needs the shared stretch to have length, so
				// collinear segments that only touch end to end return false.
				if (PointOn(otherLineSeg[0], proximityTolerance)
					&& PointOn(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					result = true;
				}
				else if (otherLineSeg.PointOn(this[0], proximityTolerance)
							&& otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					result = true;
				}
				else if (PointOn(otherLineSeg[0], proximityTolerance)
							&& (otherLineSeg.PointOn(this[1], proximityTolerance))
							&& (!this[1].Equal(otherLineSeg[0], proximityTolerance)))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = this[1];
					result = true;
				}
				else if (PointOn(otherLineSeg[1], proximityTolerance)
							&& (otherLineSeg.PointOn(this[1], proximityTolerance))
							&& (!this[1].Equal(otherLineSeg[1], proximityTolerance)))
				{
					overlapSeg[0] = otherLineSeg[1];
					overlapSeg[1] = this[1];
					result = true;
				}
				else if (otherLineSeg.PointOn(this[0], proximityTolerance)
							&& (PointOn(otherLineSeg[0], proximityTolerance))
							&& (!this[0].Equal(otherLineSeg[0], proximityTolerance)))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = otherLineSeg[0];
					result = true;
				}
				else if (otherLineSeg.PointOn(this[0], proximityTolerance)
							&& (PointOn(otherLineSeg[1], proximityTolerance))
							&& (!this[0].Equal(otherLineSeg[1], proximityTolerance)))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = otherLineSeg[1];
					result = true;
				}
			}
			return result;
		}

		public float GetOverlap(LineSeg other)
		{
			LineSeg overlapSeg;

			if (Overlap(other, Units.ToleranceDistance, out overlapSeg))
				return overlapSeg.Length();

			return 0f;
		}

		/// <summary>
		/// Returns false for parallel lines, for pt at the lines' crossing, or when either line
		/// meets the circle about the crossing through pt in fewer than two points. Each segment's
		/// direction uses end 1 unless end 1 lies at the crossing.
		/// </summary>
		public bool FindArcIntersectionPoints(FPoint pt, LineSeg secondLineSeg,
			ref FPoint originLocation, ref FPoint startPoint, ref FPoint endPoint, ref bool swapLineSegments)
		{
			LineSeg firstLineSeg = new LineSeg(this);

			startPoint = new FPoint(0f, 0f);
			endPoint = new FPoint(0f, 0f);
			originLocation = new FPoint(0f, 0f);

			swapLineSegments = false;

			Point3D ptFString = null;
			FPoint firstLineFClosest = null;
			FPoint secondLineFClosest = null;

			LineEq firstLineEq = new LineEq(firstLineSeg);
			LineEq secondLineEq = new LineEq(secondLineSeg);

			if (!firstLineEq.Intersect(secondLineEq, out originLocation))
				return false;

			Point3D ptF = new Point3D(originLocation, 0f);
			float distFS = (float)Math.Sqrt(pt.DistanceSq(ptF.Point2D()));

			//first vector and normal
			Vector3D vecFS = new Vector3D(ptF, new Point3D(pt, 0f));

			//find the end of the segment farther from the arc point with tol = 0
			//this assures us that we do not set equal to the origin point
			if (firstLineSeg[1].Equal(originLocation, Units.ToleranceDistance))
			{
				ptFString = new Point3D(firstLineSeg[0], 0f);
				firstLineFClosest = firstLineSeg[0];
			}
			else
			{
				ptFString = new Point3D(firstLineSeg[1], 0f);
				firstLineFClosest = firstLineSeg[1];
			}
			Vector3D vecFString = new Vector3D(ptF, ptFString);

			//second vector and normal
			if (secondLineSeg[1].Equal(originLocation, Units.ToleranceDistance))
			{
				ptFString = new Point3D(secondLineSeg[0], 0f);
				secondLineFClosest = secondLineSeg[0];
			}
			else
			{
				ptFString = new Point3D(secondLineSeg[1], 0f);
				secondLineFClosest = secondLineSeg[1];
			}
			Vector3D vecSString = new Vector3D(ptF, ptFString);

			//cross product of normal and end line product for segment order check 
			if (vecFString.CrossProduct(vecSString).C < 0f)
			{
				// A negative z component means the second direction is clockwise from the first,
				// so the segments swap and swapLineSegments reports it.
				LineSeg tempSegment = firstLineSeg;
				firstLineSeg = secondLineSeg;
				secondLineSeg = tempSegment;
				swapLineSegments = true;
			}
			Vector3D normalVector = vecFString.CrossProduct(vecSString);

			Vector3D normalToFirstLine = vecFString.CrossProduct(vecFS);
			Vector3D normalToSecondLine = vecFS.CrossProduct(vecSString);

			LineEq lineEqA = new LineEq(firstLineSeg);
			FPoint[] intPointsFirst;
			lineEqA.IntersectsCircle(originLocation, distFS, out intPointsFirst);

			LineEq lineEqB = new LineEq(secondLineSeg);
			FPoint[] intPointsSecond;
			lineEqB.IntersectsCircle(originLocation, distFS, out intPointsSecond);

			if (intPointsSecond.Length < 2 || intPointsFirst.Length < 2 || distFS < Units.ToleranceDistance)
			{
				return false;
			}

			//now check if the index of the normal vectors match or not
			if (normalToFirstLine.IsSameDirectionAs(normalVector) && normalToSecondLine.IsSameDirectionAs(normalVector))
			{
				// Both normals agreeing with normalVector means pt lies inside the angle swept
				// from the first direction to the second. Each branch takes, on each line, the
				// circle point nearer to or farther from that line's chosen end.
				startPoint = (firstLineFClosest.DistanceSq(intPointsFirst[0]) < firstLineFClosest.DistanceSq(intPointsFirst[1])) ?
								intPointsFirst[0] : intPointsFirst[1];
				endPoint = (secondLineFClosest.DistanceSq(intPointsSecond[0]) < secondLineFClosest.DistanceSq(intPointsSecond[1])) ?
								intPointsSecond[0] : intPointsSecond[1];
			}
			else if (normalToFirstLine.IsSameDirectionAs(normalVector) && !normalToSecondLine.IsSameDirectionAs(normalVector))
			{
				endPoint = (firstLineFClosest.DistanceSq(intPointsFirst[0]) > firstLineFClosest.DistanceSq(intPointsFirst[1])) ?
								intPointsFirst[0] : intPointsFirst[1];
				startPoint = (secondLineFClosest.DistanceSq(intPointsSecond[0]) < secondLineFClosest.DistanceSq(intPointsSecond[1])) ?
								intPointsSecond[0] : intPointsSecond[1];
			}
			else if (!normalToFirstLine.IsSameDirectionAs(normalVector) && !normalToSecondLine.IsSameDirectionAs(normalVector))
			{
				startPoint = (firstLineFClosest.DistanceSq(intPointsFirst[0]) > firstLineFClosest.DistanceSq(intPointsFirst[1])) ?
								intPointsFirst[0] : intPointsFirst[1];
				endPoint = (secondLineFClosest.DistanceSq(intPointsSecond[0]) > secondLineFClosest.DistanceSq(intPointsSecond[1])) ?
								intPointsSecond[0] : intPointsSecond[1];
			}
			else if (!normalToFirstLine.IsSameDirectionAs(normalVector) && normalToSecondLine.IsSameDirectionAs(normalVector))
			{
				endPoint = (firstLineFClosest.DistanceSq(intPointsFirst[0]) < firstLineFClosest.DistanceSq(intPointsFirst[1])) ?
								intPointsFirst[0] : intPointsFirst[1];
				startPoint = (secondLineFClosest.DistanceSq(intPointsSecond[0]) > secondLineFClosest.DistanceSq(intPointsSecond[1])) ?
								intPointsSecond[0] : intPointsSecond[1];
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only expects that segment given overlapps with this segment
		/// It projects the segment to this segment to calculate the overlap
		/// </summary>
		/// <param name="seg">segment to be projected and calculate overlap with current segment</param>
		/// <returns></returns>
		public float ProjectedOverlapDistance(LineSeg seg)
		{
			// The dot products are scaled by the segment length, so they are compared against the
			// squared length and divided by the length at the end. With this (0,0)-(4,0) and seg
			// (3,1)-(6,1), 12 and 24 against 16 give (16 - 12) / 4 = 1. seg's direction does not
			// matter, touching at an end gives 0, and a zero-length segment always gives 0.
			float dx = this[1].X - this[0].X;
			float dy = this[1].Y - this[0].Y;
			float lengthSq = dx * dx + dy * dy;

			float startRelativeToTheSegments =
				 (seg[0].X - this[0].X) * dx + (seg[0].Y - this[0].Y) * dy;
			float endRelativeToTheSegments =
				 (seg[1].X - this[0].X) * dx + (seg[1].Y - this[0].Y) * dy;

			if (startRelativeToTheSegments > endRelativeToTheSegments)
			{
				float temp = startRelativeToTheSegments;
				startRelativeToTheSegments = endRelativeToTheSegments;
				endRelativeToTheSegments = temp;
			}

			if (endRelativeToTheSegments <= 0 || startRelativeToTheSegments > lengthSq)
				return 0f;

			float start = (float)Math.Max(0f, startRelativeToTheSegments);
			return (float)(Math.Min(lengthSq, endRelativeToTheSegments) - start) / (float)Math.Sqrt(lengthSq);
		}

		/// <summary>
		/// Compares the raw coordinate difference, not an angle, so a longer segment may lean
		/// further and still count.
		/// </summary>
		public bool IsVertical(float tol)
		{
			return Math.Abs(this[0].X - this[1].X) <= tol;
		}

		public bool IsHorizontal(float tol)
		{
			return Math.Abs(this[0].Y - this[1].Y) <= tol;
		}

		/// <summary>
		/// Folds Angle into [0, 2*pi), and a zero-length segment gives 0.
		/// </summary>
		public float AngleBetweenSegments(LineSeg segB)
		{
			bool isValid;
			var angleInRadians = this.Angle(segB, out isValid);
			if (angleInRadians < 0)
				angleInRadians += 2 * Math.PI;
			return (float)angleInRadians;
		}

		public void MakeSegmentsTheSameDir(ref LineSeg seg)
		{
			// Reverses seg in place through its indexer when RelativeSign reports -1. A result of
			// 0 leaves it alone.
			if (this.RelativeSign(seg[0], seg[1]) == -1)
			{
				FPoint temp = seg[0];
				seg[0] = seg[1];
				seg[1] = temp;
			}
		}

		/// <summary>
		/// Every element must be a non-null LineSeg. A segment that overlaps this one keeps only
		/// its parts outside the overlap, one piece or two, and one lying wholly inside is dropped.
		/// The input list is not changed, and new pieces have the default tolerance.
		/// </summary>
		public ArrayList RemoveOverlapFromSegmentList(ArrayList listOfSegments, float tolerance)
		{
			ArrayList split = new ArrayList();

			for (int i = 0; i < listOfSegments.Count; i++)
			{
				LineSeg current = listOfSegments[i] as LineSeg;
				LineSeg overlapSeg;

				//if current overlaps the zone then split current up first
				if (current.Overlap(this, tolerance, out overlapSeg))
				{
					// Orients the overlap to start nearer current[0], so the pieces below run in
					// current's direction.
					if (overlapSeg[1].Distance(current[0]) < overlapSeg[0].Distance(current[0]))
					{
						overlapSeg.SwapEnds();
					}


					bool point0 = overlapSeg.PointOn(current[0], tolerance);
					bool point1 = overlapSeg.PointOn(current[1], tolerance);

					if (!point0 && !point1)
					{
						LineSeg first = new LineSeg(current[0], overlapSeg[0]);
						LineSeg second = new LineSeg(overlapSeg[1], current[1]);
						split.Add(first);
						split.Add(second);
					}
					else
					{
						if (point0 && !point1)
						{
							//second
							LineSeg second = new LineSeg(overlapSeg[1], current[1]);
							split.Add(second);
						}
						else
						{
							if (!point0 & point1)
							{
								LineSeg first = new LineSeg(current[0], overlapSeg[0]);
								split.Add(first);
							}
						}

					}
				}
				else
				{
					split.Add(current);
				}
			}

			return split;

		}

		public override string ToString() =>
			$"({StartPoint})-({EndPoint})";

		/// <summary>
		/// This function obtains intersection between a infinite ray line and a circle and returns true if there is a valid intersection so that a point/points can be gotten out.
		/// Please note that if the ray line is tangent or barely intersects (i.e. just on the point where the line intersects the circle boundary), this function will still return points which can later be checked for
		/// the usefullness in the current context in roof generator.
		/// </summary>
		/// <param name="center">The center of the circle</param>
		/// <param name="radius">The radius of the circle</param>
		/// <param name="intersects">FPointArray object send by reference</param>
		/// <returns>true if the intersections are valid, false if otherwise</returns>
		public bool IntersectCircle(FPoint center, float radius, out FPointArray intersects)
		{
			// The direction is a unit vector, so x2y2 is about 1 and the size of cross is the
			// distance from the center to the infinite line. Only points passing PointOn are kept,
			// so crossings beyond the ends are dropped. A second point within
			// Units.ToleranceDistance of the first is also dropped. On (0,0)-(10,0) with center
			// (5,3) and radius 5: cross is 3, determinant 16 and dp 5, giving (1,0) and (9,0). A
			// segment no longer than Units.ToleranceDistance returns false.
			float DEGEN = 0.000001f;
			float TOLERANCE = Units.ToleranceDistance;

			intersects = new FPointArray();

			float lineLength = Length();
			if (lineLength > TOLERANCE)
			{
				//get the coordinates
				float x = this[0].X;
				float y = this[0].Y;

				//get the unit vector
				float dirX = (this[1].X - this[0].X) / lineLength;
				float dirY = (this[1].Y - this[0].Y) / lineLength;

				//calculate the sum of squares of x, y and (x+y)
				float x2 = dirX * dirX;
				float y2 = dirY * dirY;
				float x2y2 = x2 + y2;

				//find if the line has a degenerate vector
				if (x2y2 > DEGEN)
				{
					//find vector between circle center and line start point
					float px = center.X - x;
					float py = center.Y - y;

					float cross = dirX * py - dirY * px;
					float determinant = radius * radius * x2y2 - cross * cross;

					if (determinant > -1 * DEGEN)
					{
						float dp = dirX * px + dirY * py;

						//tangent with respect to floating point math
						if (determinant < DEGEN)
						{
							float factor = dp / cross;
							if (factor > -1 * DEGEN && factor < 1 + DEGEN)
							{
								FPoint intersectpoint = new FPoint(x + dirX * factor, y + dirY * factor);
								intersects.Add(intersectpoint);
							}
						}

						//not tangent, will have two intersections
						else
						{
							//first intersection
							float solution = (float)Math.Sqrt(determinant);
							float factor = (dp - solution) / x2y2;
							FPoint intersectPoint1 = new FPoint(x + dirX * factor, y + dirY * factor);

							if (this.PointOn(intersectPoint1))
								intersects.Add(intersectPoint1);

							//second intersection
							factor = (dp + solution) / x2y2;
							FPoint intersectPoint2 = new FPoint(x + dirX * factor, y + dirY * factor);

							if (this.PointOn(intersectPoint2))
							{
								if (intersects.Count == 0 || intersectPoint2.Distance(intersectPoint1) > TOLERANCE)
									intersects.Add(intersectPoint2);
							}
						}
					}
				}

			}
			//if there are no intersections
			return intersects.Count > 0;
		}
		/// <summary>
		///  Returns a 3D line segment by projecting this 2D segment onto a plane using the plane equation.
		/// </summary>
		/// <param name="plnEqn">A Plane3D instance representing the plane on which to project this line segment.</param>
		/// <returns>A 3D line segment corresponding to the projection of the 2D line segment.</returns>
		public LineSeg3D GetProjected3DLineSeg(Plane3D plnEqn)
		{
			// A vertical plane has no single height above a point, so the segment is returned at z
			// = 0.
			if (plnEqn.IsVertical(Units.ToleranceSlope))
				return new LineSeg3D(new Point3D(StartPoint.X, StartPoint.Y, 0),
									 new Point3D(EndPoint.X, EndPoint.Y, 0));

			return new LineSeg3D(plnEqn.ProjectPointVertically(StartPoint),
								 plnEqn.ProjectPointVertically(EndPoint));
		}

		/// <summary>
		/// Returns a 3D line segment which is built on the 2D projection on X-Y plane of the source,
		/// but has a uniform elevation (the z coordinate of both points in the new seg).
		/// </summary>
		/// <param name="elevation">The elevation to use for the output 3D segment.</param>
		/// <returns></returns>
		public LineSeg3D Get3DLineSeg(float elevation)
		{
			return new LineSeg3D(new Point3D(this.StartPoint, elevation),
			                     new Point3D(this.EndPoint, elevation));
		}

		public void SetToBeSameSign(LineSeg lineSeg)
		{
			if(this.StartPoint.Sign(this.EndPoint) != lineSeg.StartPoint.Sign(lineSeg.EndPoint))
				SwapEnds();
		}

		public LineSeg GetReversedSegment()
		{
			return new LineSeg(this[1], this[0]);
		}

		/// <summary>
		/// This function extends the start of the segment outwards by the given distance.
		/// </summary>
		/// <param name="dist"></param>
		/// <returns></returns>
		public LineSeg ExtendStartByLength(float dist)
		{
			//extend outward
			return new LineSeg(FPoint.VectorExtend(this[1], this[0], dist), this[1]);
		}

		/// <summary>
		/// This function extends the end of the segment outwards by the given distance.
		/// </summary>
		/// <param name="dist"></param>
		/// <returns></returns>
		public LineSeg ExtendEndByLength(float dist)
		{
			//extend outward
			return new LineSeg(this[0], FPoint.VectorExtend(this[0], this[1], dist));
		}

		/// <summary>
		/// Method to find the perpendicular line segment that bisects this one.
		/// </summary>
		/// <returns>A LineEq of the perpendicular bisector of this segment</returns>
		public LineEq PerpendicularBisector()
		{
			// The normal is the segment direction, and the constant puts the midpoint on the line.
			// For (0,0)-(2,2) this gives 2x + 2y - 4 = 0.
			var start = ptLineSeg[0];
			var end = ptLineSeg[1];
			var midpointX = (end.X + start.X) / 2.0f;
			var midpointY = (end.Y + start.Y) / 2.0f;
			var a = end.X - start.X;
			var b = end.Y - start.Y;
			return new LineEq(a, b, -(a * midpointX + b * midpointY));
		}

		#endregion

		#region LineSeg Enumerations

		/// <summary>
		/// Specifies which direction a segment goes in or should go in
		/// </summary>
		public enum Direction
		{
			LeftBelowToRightAbove,
			RightAboveToLeftBelow,
			// Part 204's names: from the left bottom (smaller X, or smaller Y when vertical), and from
			// right to left (the mirror).
			RightToLeft = RightAboveToLeftBelow,
			// Part 088's names: the sense in which the segment turns about the origin (see SetWinding).
			Clockwise,
			CounterClockwise,
		}
		#endregion
	}
}
