using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;

using Daldaren.Interfaces;
using Daldaren.Shared;

using Daldaren.Geometry;

using Daldaren.Serialization;


namespace Daldaren.Member
{
	/// <summary>
	/// Member information oriented to its reference line by a justification vector.
	/// </summary>
	[Serializable]
	public class OrientedMemberInfo : MemberInfo, IPersist
	{

		#region members

		/// <summary>
		/// The zero vector means the member is centred on its reference line; otherwise the vector
		/// is a unit normal pointing to the fixed side, and FixedSide is derived from it rather
		/// than stored.
		/// </summary>
		FPoint vectorJustification;

		#endregion

		#region constructors

		/// <summary>
		/// Creates a default member.
		/// </summary>
		public OrientedMemberInfo() : base()
		{
		} // OMI()

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="omi">Object to copy.</param>
		public OrientedMemberInfo(OrientedMemberInfo omi) : base(omi)
		{
			vectorJustification = omi.vectorJustification;
		} // OMI()

		/// <summary>
		/// Create an member with start and end lines oriented to a reference line.
		/// </summary>
		/// <param name="refSeg">Reference segment.</param>
		/// <param name="justification">Member justification relative to reference line.</param>
		public OrientedMemberInfo(LineSeg refSeg, MemberFixedSide justification) : base(refSeg)
		{
			// The vector is computed from RefSegment, as set by the base constructor, not from the
			// argument directly.
			vectorJustification = CalculateJustificationVector(RefSegment, justification);
		} // OMI()

		/// <summary>
		/// Create from both lines start and end lines.
		/// </summary>
		/// <param name="referenceLine">Reference line.</param>
		/// <param name="justification">Member justification relative to reference line.</param>
		/// <param name="startLine"></param>
		/// <param name="endLine"></param>
		public OrientedMemberInfo(LineEq referenceLine, MemberFixedSide justification, LineEq startLine, LineEq endLine) :
			base(referenceLine, startLine, endLine)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, justification);
		} // OMI()

		/// <summary>
		/// Create a member defining both ends.
		/// </summary>
		/// <param name="referenceLine">Member's reference line.</param>
		/// <param name="justification">Member's justification relative to the reference line.</param>
		/// <param name="startLines">Member's starting end defining lines.</param>
		/// <param name="endLines">Member's ending end defining lines.</param>
		public OrientedMemberInfo(LineSeg referenceLine, MemberFixedSide justification, 
			LineEqArray startLines, LineEqArray endLines) : base(referenceLine, startLines, endLines)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, justification);
		} // OMI()

		/// <summary>
		/// Creates a new member based on a polygon (side view or plan vew)
		/// </summary>
		/// <param name="referenceLine">Line to which the oriented infor is fixed</param>
		/// <param name="poly">Polygon of the outline (side view or plan)</param>
		public OrientedMemberInfo(LineEq referenceLine, Polygon4 poly)
		{
			//the start end line is poly[0] to poly[3]
			LineEq startEnd = new LineEq(poly[0], poly[3]);

			//the end end line is poly[1] to poly[2]
			LineEq endEnd = new LineEq(poly[1], poly[2]);

			//one of the sides is along the coaxial line, the other is the parallel
			//line. I do this instead of just math to avoid round up errors.
			LineEq coaxialLine = new LineEq(poly[0], poly[1]);
			LineEq parallelLine = new LineEq(poly[3], poly[2]);

			Create(referenceLine, startEnd, endEnd);

			// Which polygon side lies on the reference line decides the side; the vector points
			// from that side across the width toward the opposite side.
			if (referenceLine.ParallelDist(coaxialLine) < Units.ToleranceDistance)
			{
				vectorJustification = (poly[3]-poly[0]).NormalizedVector();
			}
			else if (referenceLine.ParallelDist(parallelLine) < Units.ToleranceDistance)
			{
				vectorJustification = (poly[0]-poly[3]).NormalizedVector();
			}
			else
			{
				// Neither side lies on the reference line within tolerance, so the member is
				// treated as centred.
				vectorJustification = new FPoint(0,0);
			}
		} // OMI()

		/// <summary>
		/// Convert a member info to an orientedInfo by specifying the fixed side.
		/// Gives a sensible answer only for a linear memberInfo
		/// </summary>
		/// <param name="mi">member info to copy</param>
		/// <param name="fixedSide">fixed side</param>
		public OrientedMemberInfo(MemberInfo mi, MemberFixedSide fixedSide) : base(mi)
		{
			//calculate vector
			FPoint parallel = (RefSegment[1] - RefSegment[0]).NormalizedVector();

			// The perpendicular is chosen by rotating the unit direction a quarter turn; for
			// direction (1,0), BelowLeft gives (0,-1) and AboveRight gives (0,1).
			switch (fixedSide)
			{
				case MemberFixedSide.BelowLeft:
					vectorJustification = new FPoint(parallel.Y, -parallel.X);
					break;
				case MemberFixedSide.AboveRight:
					vectorJustification = new FPoint(-parallel.Y, parallel.X);
					break;
				case MemberFixedSide.Center:
				default:			
					vectorJustification = new FPoint(0,0);
					break;
			}
		} // OMI()


		#endregion

		#region properties

		/// <summary>
		/// Get/Set the vector justification.
		/// </summary>
		FPoint VectorJustification
		{
			get
			{
				return vectorJustification;
			}
			set
			{
				vectorJustification = value;
			}
		} // VectorJustification

		#endregion

		#region methods

		/// <summary>
		/// Get state information after apply some load--for undo.
		/// </summary>
		/// <returns></returns>
		public override LormeNix.Persistence.Utilities.UndoRedoMemento GetData() 
		{
			LormeNix.Persistence.Utilities.UndoRedoMemento data = base.GetData();
			((Object[])data.StateData)[0] = vectorJustification;
			return data;
		} // GetData()

		/// <summary>
		/// Set data.
		/// </summary>
		/// <param name="memento">Data to set.</param>
		public override void SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento) 
		{
			base.SetData(memento);
			// This must read the same slot that GetData writes, and it must run after base.SetData
			// so the base state is restored first.
			vectorJustification = (FPoint)((Object[])memento.StateData)[0];
		} // SetData()

		/// <summary>
		/// Set the reference line.
		/// </summary>
		/// <param name="lineSegment">Reference line to set.</param>
		public override void SetReferenceSegment(LineSeg lineSegment) 
		{
			base.SetReferenceSegment(lineSegment);
			// FixedSide is read before the vector is replaced, so the old side is kept and only
			// the vector is recomputed against the new segment.
			vectorJustification = CalculateJustificationVector(lineSegment, FixedSide);
		} // SetReferenceSegment()

		/// <summary>
		/// Get justification.
		/// </summary>
		public override MemberFixedSide FixedSide
		{
			get
			{
				return CalculateJustification(vectorJustification);
			} // get
		} // FixedSide

		/// <summary>
		/// Calculates the justification given a justification vector.
		/// </summary>
		/// <param name="vector"></param>
		/// <returns></returns>
		MemberFixedSide CalculateJustification(FPoint vector)
		{
			MemberFixedSide justification = MemberFixedSide.Center;

			if (!vector.IsZeroVector())
			{
				// A positive sign for the point one vector-length off the segment start means that
				// point is on the right of the reference line, which maps to BelowLeft.
				if (RefLine.Fsign(RefSegment[0] + vector) > 0) // right?
				{
					justification = MemberFixedSide.BelowLeft;
				}
				else
				{
					justification = MemberFixedSide.AboveRight;
				}
			}

			return justification;
		} // CalculateJustification()

		/// <summary>
		/// Calculates a vector orthogonal to the reference line that defines
		/// the direction of justification.
		/// </summary>
		/// <param name="referenceSeg">Reference segment.</param>
		/// <param name="justification">Justification relative to reference line.</param>
		/// <returns>Normalized vector towards justification.
		/// Null vector, if justification is at the reference line.</returns>
		FPoint CalculateJustificationVector(LineSeg referenceSeg, MemberFixedSide justification) 
		{
			FPoint theVector = null;
			
			if (justification != MemberFixedSide.Center) 
			{
				LineSeg parallelRef = null;
				if (justification == MemberFixedSide.AboveRight) 
				{
					// Only the direction of the offset segment is used; its distance of one unit
					// is normalised away.
					parallelRef = referenceSeg.ParallelDis(-1.0F);
				}
				else if (justification == MemberFixedSide.BelowLeft) 
				{
					parallelRef = referenceSeg.ParallelDis(1.0F);
				}
				// For any justification other than Center, AboveRight or BelowLeft, parallelRef
				// stays null and this line throws.
				theVector = (parallelRef[0] - referenceSeg[0]).NormalizedVector();
			}
			else 
			{
				theVector = new FPoint(0.0F, 0.0F);
			} // endif

			return theVector;
		} // CalculateJustificationVector()

		/// <summary>
		/// Alter according to a transformation.
		/// </summary>
		/// <param name="transform">Geometric ITransform.</param>
		/// <returns>True if operation valid; false otherwise.</returns>
		public override bool GeometricTransform(ITransform transform) 
		{
			bool result = false;

			if (base.GeometricTransform(transform)) 
			{
				// The vector is transformed as a direction, not as a point, so translations leave
				// it unchanged.
				vectorJustification = transform.TransformVector(vectorJustification);
				result = true;
			} // endif

			return result;
		} // GeometricTransform()

		/// <summary>
		/// Create edge lines for given width.
		/// </summary>
		/// <param name="width">Width of member.</param>
		/// <param name="leftLine">Outouput: Line left to reference.</param>
		/// <param name="rightLine">Outouput: Line right to reference.</param>
		public override void CreateEdgeLines(float width, out LineEq leftLine, out LineEq rightLine) 
		{
			bool leftRightSwitch = false;
			                    
			switch (FixedSide) 
			{
				case MemberFixedSide.BelowLeft:
				case MemberFixedSide.AboveRight:
               
					leftLine = LineEq.NewInstance(RefLine);
					// The enum's integer value is used as a signed multiplier on the width, so the
					// sign of each FixedSide member decides which side the offset goes to.
					rightLine = RefLine.ParallelDis((int)FixedSide * width);
               
					// A negative value means the offset edge fell on the left of the reference
					// line, so the two edges are swapped to keep left and right consistent.
					float temp = RefLine.Evaluate(rightLine.Project(RefSegment[0]));
					if (temp < 0)
					{   
						leftRightSwitch = true;
					}
					break;

				default:
					// A centred member gets its edges half the width to each side of the reference
					// line.
					leftLine  = RefLine.ParallelVectorDis(-width * 0.5F);
					rightLine = RefLine.ParallelVectorDis(width * 0.5F);
					break;
			} // endswitch

			if (leftRightSwitch) 
			{
				LineEq temp = leftLine;
				leftLine = rightLine;
				rightLine = temp;
			}
		} // CreateEdgeLines()


		#endregion

		#region serialization

		/// <summary>
		/// Private constructor for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private OrientedMemberInfo(SerializationInfo info, StreamingContext context)
		{			
			// Deserialisation bypasses the other constructors, so the justification vector exists
			// only if the helper restores it.
			SerializeHelper.DataIn(this, info, context);
		} // p. OMI()


		/// <summary>
		/// for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext  context)
		{	
			SerializeHelper.DataOut(this, info, context);
		} // GetObjectData()

		#endregion
	} // OrientedMemberInfo
} // Daldaren.Member
