using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Objects;
using LormeNix.Defaults;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Pieces
{
	[Serializable]
	public class Bevel : IBevelEx, IBevel, ICloneable, ISerializable
	{
		private BevelType _bevelType;

		private Point2D[] _bevelLineSeg;
		private float _bevelAngle;
		private float _endAngle1;
		private float _endAngle2;
		private float _endOffset1;
		private float _endOffset2;

		private Line _lineA;
		private Line _lineB;

		private float _boardThickness;
		private bool _onLeftEnd;

	
		[NonSerialized]
		private Guid _latestMemberProvidedID = Guid.Empty;
		public BevelType BevelType
		{
			get { return _bevelType; }
			set { _bevelType = value; }
		}

		public Point2D[] BevelLineSeg
		{
			get { return _bevelLineSeg; }
			set { _bevelLineSeg = value; }
		}

		public float BevelAngle
		{
			get { return _bevelAngle; }
			set { _bevelAngle = value; }
		}

		public float EndAngle1
		{
			get { return _endAngle1; }
			set { _endAngle1 = value; }
		}

		public float EndAngle2
		{
			get { return _endAngle2; }
			set { _endAngle2 = value; }
		}

		public float EndOffset1
		{
			get { return _endOffset1; }
			set { _endOffset1 = value; }
		}

		public float EndOffset2
		{
			get { return _endOffset2; }
			set { _endOffset2 = value; }
		}

		public Line A
		{
			get { return _lineA; }
			set { _lineA = value; }
		}

		public Line B
		{
			get { return _lineB; }
			set { _lineB = value; }
		}

		// Part 189's names for the two mitre lines of an end: a and b.
		public Line PlumbMitre
		{
			get { return _lineA; }
		}

		public Line SquareMitre
		{
			get { return _lineB; }
		}

		#region IBevel Members

		public Line a
		{
			get { return _lineA; }
			set { _lineA = value; }
		}

		public Line b
		{
			get { return _lineB; }
			set { _lineB = value; }
		}

		public bool isValidLine(Line aLine)
		{
			// A line counts as usable only when it exists and its A coefficient exceeds 0.001 in
			// magnitude, since callers divide by A.
			return aLine != null && Math.Abs(aLine.A) > 0.001;
		}

		

		/// <summary>
		/// Gives the same result as GetBevelType: both lines usable means DoubleLine, one means Single,
		/// none means None.
		/// </summary>
		BevelType CalcBevelType()
		{
			BevelType aType = BevelType.None;
			if (isValidLine(_lineA) && isValidLine(_lineB))
				aType = BevelType.DoubleLine;
			else if (isValidLine(_lineA) || isValidLine(_lineB))
				aType = BevelType.Single;
			return aType;
		}

		#endregion


		public Bevel()
		{
			// default is empty bevel

			Initialize();
		}

		public virtual void Initialize()
		{
			_bevelType = BevelType.None;
			// Always two slots, because Copy writes indexes 0 and 1 without checking the length.
			BevelLineSeg = new Point2D[2];
			BevelAngle = 0.0f;

			EndAngle1 = 0.0f;
			EndAngle2 = 0.0f;
			EndOffset1 = 0.0f;
			EndOffset2 = 0.0f;
			_boardThickness = 0.0f;
			_onLeftEnd = false;
			A = new Line();
			B = new Line();
			
		}

		#region SerializationSupport members


		public Bevel(SerializationInfo info, StreamingContext context)
		{
			// Fields are filled by reflection, so the constructor body and Initialize do not run;
			// _latestMemberProvidedID keeps its default of Guid.Empty.
			SerializationHelper.SetFields(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion


		#region internal helpers

		public BevelType GetBevelType()
		{
			if (isValidLine(_lineA) && isValidLine(_lineB))
				return BevelType.DoubleLine;
			else if (isValidLine(_lineA) || isValidLine(_lineB))
				return BevelType.Single;
			else
				return BevelType.None;
		}

		/// <summary>
		/// Set the type of bevel based on whether A or B are valid.
		/// </summary>
		public void SetBevelType()
		{
			if (isValidLine(_lineA) && isValidLine(_lineB))
				_bevelType = BevelType.DoubleLine;
			else if (isValidLine(_lineA) || isValidLine(_lineB))
				_bevelType = BevelType.Single;
			else
				_bevelType = BevelType.None;
		}

		public void Copy(Bevel from)
		{
			// Copying onto itself is skipped; a null source leaves this bevel unchanged.
			if (from == null || this == from)
				return;

			// Copies into the existing A and B, so both must be non-null here. EndAngle and
			// EndOffset values are copied as well.
			A.Copy(from.A);
			B.Copy(from.B);

			EndAngle1 = from.EndAngle1;
			EndAngle2 = from.EndAngle2;
			EndOffset1 = from.EndOffset1;
			EndOffset2 = from.EndOffset2;

			_bevelType = from.BevelType;
			BevelAngle = from.BevelAngle;

			_boardThickness = from._boardThickness;
			_onLeftEnd = from._onLeftEnd;

			BevelLineSeg[0] = from.BevelLineSeg[0];
			BevelLineSeg[1] = from.BevelLineSeg[1];
		}

		public object Clone()
		{
			// MemberwiseClone shares arrays and reference fields, so the point array and both
			// lines are cloned again to keep the copy independent.
			Bevel copy = (Bevel)MemberwiseClone();
			copy._bevelLineSeg = (Point2D[])_bevelLineSeg.Clone();
			copy._lineA = _lineA == null ? null : (Line)_lineA.Clone();
			copy._lineB = _lineB == null ? null : (Line)_lineB.Clone();

			return copy;
		}
		#endregion

		float GetBevelAngle1Legacy()
		{
			// Folds the Atan2 result from (-pi, pi] into [0, pi]; for example -pi/4 becomes 3pi/4.
			var ang = (float)Math.Atan2(-A.A, A.B);
			return (ang >= 0) ? ang : ang + (float)Math.PI;
		}

		float GetBevelAngle2Legacy()
		{
			// Only a PEAK bevel has a second angle; every other type returns 0.
			if (BevelType == BevelType.DoubleLine)
			{
				var ang = (float)Math.Atan2(-B.A, B.B);
				return (ang >= 0) ? ang : ang + (float)Math.PI;
			}
			return 0;
		}

		#region IBevelEx Members
		float IBevel.EndAngle1 { get { return GetBevelAngle1Legacy(); } }
		float IBevel.EndAngle2 { get { return GetBevelAngle2Legacy(); } }
		float IBevel.EndOffset1
		{
			get
			{
				if (!isValidLine(_lineA) && !isValidLine(_lineB))
					return 0;
				// A PEAK bevel uses line A. A STANDARD bevel falls back to B when A is unusable.
				var line = _lineA;
				if (_bevelType == BevelType.Single && !isValidLine(_lineA))
					line = _lineB;

				var slope = -line.B / line.A;
				// A zero thickness means PolyIndex has not read lumber yet, so 1.5 is used; with
				// that value a PEAK gives 0.75.
				var thickness = _boardThickness == 0 ? 1.5f : _boardThickness;
				// Mirrors the slope on the left end, so the sign test means the same thing on both
				// ends.
				if (_onLeftEnd)
					slope = -slope;
				if (_bevelType == BevelType.DoubleLine)
					return (thickness / 2);
				// A negative slope puts the offset at 0; otherwise it is the full thickness.
				return slope < 0 ? 0 : thickness;
			}
		}

		float IBevel.EndOffset2
		{
			get
			{
				if (!isValidLine(_lineB))
					return 0;
				var slope = -_lineB.B / _lineB.A;
				var thickness = _boardThickness == 0 ? 1.5f : _boardThickness;
				if (_onLeftEnd)
					slope = -slope;
				if (BevelType == BevelType.DoubleLine)
					return (thickness / 2);
				return slope < 0 ? 0 : thickness;
			}
		}

		public IMLine MLine(IMember member)
		{
			return null;
		}


		public int PolyIndex(IMember member)
		{
			if (BevelType == BevelType.None || member == null ||
				member.Polygon == null || member.Polygon.Count < 4)
				return -1;

			// - this is a bit hacky, but all the units calling this expect this to be side effecty
			_latestMemberProvidedID = member.ID;
			var lumber = member.Material as LormeNix.MaterialManagement.BusinessInterfaces.ILumber;
			if (lumber != null)
				_boardThickness = (float)lumber.DesignWidth;

			//Calculate where on the Member, we need to put the cut. Polygon is nicely ordered
			//In 2D, using bevel line to find out where to put cut.
			// A STANDARD bevel falls back to B when A is unusable.
			var cutLine = isValidLine(_lineA) ? _lineA : _lineB;
			var yval = -cutLine.C / cutLine.A;
			// First pass: finds the polygon x closest to the crossing, used only by the web test
			// below.
			var minDelta = float.MaxValue;
			var closestx = float.MaxValue;
			for (var i = 0; i < member.Polygon.Count; i++)
				if (Math.Abs(member.Polygon[i].x - yval) < minDelta)
				{
					minDelta = Math.Abs(member.Polygon[i].x - yval);
					closestx = member.Polygon[i].x;
				}

			// In many scenarios bevel end angle is "outside" the truss, and line above won't find it.
			// We'll clamp bevel front face line to the histogram of the points in the Polygon, 
			// see if that gives us better work result.
			var minX = member.Polygon.Min(pt =>pt.X);
			var maxX = member.Polygon.Max(pt => pt.X);
			var xval = yval; // default
			// For a web whose nearest point lies left of the crossing, with more of the polygon to
			// its left, the target moves halfway toward maxX. For example, yval 10 with maxX 30
			// gives 20.
			if (member.MemberType == MemberType.WEB &&
				closestx < yval && // bevel cut finds closest point on its left
				closestx - minX > maxX - closestx) // there's more space on the right in the polygon
					// the part on visible (2D) part of the member is "optimistic"
					xval = (yval + maxX) / 2;


			// now we have to find the closest point
			var pitchLine = float.MaxValue;
			var indexPitchLine = -1;
			for (var i = 0; i < member.Polygon.Count; i++)
				if (Math.Abs(member.Polygon[i].x - xval) < pitchLine)
				{
					pitchLine = Math.Abs(member.Polygon[i].x - xval);
					indexPitchLine = i;
				}

			// Points with indexes below PointsOnEnd0 belong to the left end. The return value is
			// the first point index of the chosen end.
			_onLeftEnd = true;
			if (indexPitchLine >= 0 && indexPitchLine >= member.PointsOnEnd0)
				_onLeftEnd = false;

			return _onLeftEnd ? 0 : member.PointsOnEnd0;
		}

		// need to determine whether the cut is on the right or the left side
		public BevelMemberRegion DetermineBevelMemberRegion(IMember member)
		{
			// just in case the caller does not call poly index first, we would want to call it for them
			if(member == null || member.ID != _latestMemberProvidedID)
			{
				PolyIndex(member);
			}

			BevelMemberRegion eRegion;
			if (IsOnFront())
				eRegion = _onLeftEnd ? BevelMemberRegion.cLeftFront : BevelMemberRegion.cRightFront;
			else
				eRegion = _onLeftEnd ? BevelMemberRegion.cLeftBack : BevelMemberRegion.cRightBack;

			return eRegion;
		}

		private bool IsOnFront()
		{
			// more empiric observation and special functions that are too dependent
			// on the start angle, so maybe in this one place we need to do this again
			var angle = EndAngle1 != 0 ? EndAngle1 : GetBevelAngle1Legacy();

			// The front-face test flips with the end: the left end needs more than 90 degrees, the
			// right end 90 degrees or less.
			return (_onLeftEnd) ?
				angle > Math.PI / 2 :
				angle <= Math.PI / 2;
		}


	#endregion
	}

	[Serializable]
	public class BevelCollection : ExtendedList<Bevel>
	{
		public BevelCollection(int iSize) : base()
		{
			Initialize(iSize);
		}
		public void Initialize(int iSize)
		{
			this.Clear();
			for (int i = 0; i < iSize; i++)
			{
				Bevel pcBevel = new Bevel();
				this.Add(pcBevel);
			}
		}

		public new Bevel this[int index]
		{
			get
			{
				// Out-of-range indexes are clamped to the first or last bevel instead of throwing.
				// Null comes back only when the list is empty.
				index = this.boundIndex(index);
				if ((0 <= index) && (index < this.Count))
					return base[index];
				else
					return null;
			}
			set
			{
				index = this.boundIndex(index);
				// Setting on an empty list does nothing.
				if ((0 <= index) && (index < this.Count))
					base[index] = value;
			}
		}

		private int boundIndex(int index)
		{
			if (index <= 0)
				return 0;
			else if (index >= this.Count)
				return this.Count - 1;
			else
				return index;
		}
	}
}
