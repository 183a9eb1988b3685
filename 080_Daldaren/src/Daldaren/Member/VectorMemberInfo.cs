/*
 * Adds a justification to a member: a unit vector from the reference line toward the side where
 * the member body lies, or a zero vector when centred. FixedSide is derived from that vector each
 * time by testing which side of the reference line it points to. CreateEdgeLines uses the side to
 * keep the reference line as one edge. The vector follows geometric transforms and re-referencing,
 * and it travels in slot 0 of the base undo memento.
 */
namespace Daldaren.Member
{
	using LormeNix.Persistence.Utilities;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.Serialization;
	using System;
	using System.Runtime.Serialization;

	[Serializable]
	public class VectorMemberInfo : MemberInfo, IPersist, ISerializable
	{
		/// <summary>
		/// Unit vector perpendicular to the reference segment, or zero for Center.
		/// </summary>
		private FPoint vectorJustification;

		private FPoint VectorJustification
		{
			get => vectorJustification;
			set => vectorJustification = value;
		}

		public VectorMemberInfo()
		{
		}

		public VectorMemberInfo(VectorMemberInfo vmi)
			: base(vmi)
		{
			vectorJustification = vmi.vectorJustification;
		}

		public VectorMemberInfo(LineSeg refSeg, MemberFixedSide fixedSide)
			: base(refSeg)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, fixedSide);
		}

		public VectorMemberInfo(LineSeg refSeg, MemberFixedSide fixedSide, LineEqArray startLines, LineEqArray endLines)
			: base(refSeg, startLines, endLines)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, fixedSide);
		}

		public VectorMemberInfo(LineEq referenceLine, MemberFixedSide fixedSide, LineEq startLine, LineEq endLine)
			: base(referenceLine, startLine, endLine)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, fixedSide);
		}

		public VectorMemberInfo(MemberInfo mi, MemberFixedSide fixedSide)
			: base(mi)
		{
			vectorJustification = CalculateJustificationVector(RefSegment, fixedSide);
		}

		public override UndoRedoMemento GetData()
		{
			UndoRedoMemento state = base.GetData();
			((object[])state.StateData)[0] = vectorJustification;
			return state;
		}

		public override void SetData(UndoRedoMemento memento)
		{
			base.SetData(memento);
			vectorJustification = (FPoint)((object[])memento.StateData)[0];
		}

		public override MemberFixedSide FixedSide => CalculateJustification(vectorJustification);

		private MemberFixedSide CalculateJustification(FPoint vector)
		{
			MemberFixedSide justification = MemberFixedSide.Center;
			// A positive evaluation at the start point moved by the vector gives BelowLeft, and
			// anything else gives AboveRight.
			if (!vector.IsZeroVector())
			{
				if (RefLine.Evaluate(RefSegment[0] + vector) > 0.0f)
					justification = MemberFixedSide.BelowLeft;
				else
					justification = MemberFixedSide.AboveRight;
			}
			return justification;
		}

		/// <summary>
		/// The vector runs from the segment start to the start of a copy offset by -1 for
		/// AboveRight or 1 for BelowLeft, then is normalized.
		/// </summary>
		private FPoint CalculateJustificationVector(LineSeg referenceSeg, MemberFixedSide justification)
		{
			FPoint v = null;
			if (justification != MemberFixedSide.Center)
			{
				LineSeg pSeg = null;
				if (justification == MemberFixedSide.AboveRight)
					pSeg = referenceSeg.ParallelVectorDis(-1.0f);
				else if (justification == MemberFixedSide.BelowLeft)
					pSeg = referenceSeg.ParallelVectorDis(1.0f);
				v = pSeg[0] - referenceSeg[0];
				v = v.NormalizedVector();
			}
			else
				v = new FPoint(0.0f, 0.0f);

			return v;
		}

		public override bool GeometricTransform(ITransform transform)
		{
			bool ok = false;
			if (base.GeometricTransform(transform))
			{
				// Transforming the vector along with the geometry keeps it on the same physical
				// side, including under a mirror.
				VectorJustification = transform.TransformVector(VectorJustification);
				ok = true;
			}
			return ok;
		}

		public override void CreateEdgeLines(float width, out LineEq leftLine, out LineEq rightLine)
		{
			// For a fixed side, the reference line is one edge and the other is offset by width
			// times the side's integer value; Center splits the width evenly, like the base.
			switch (FixedSide)
			{
				case MemberFixedSide.BelowLeft:
					leftLine = LineEq.NewInstance(RefLine);
					rightLine = RefLine.ParallelVectorDis((int)FixedSide * width);
					break;
				case MemberFixedSide.AboveRight:
					leftLine = RefLine.ParallelVectorDis((int)FixedSide * width);
					rightLine = LineEq.NewInstance(RefLine);
					break;
				case MemberFixedSide.Center:
				default:
					leftLine = RefLine.ParallelVectorDis(-width * 0.5f);
					rightLine = RefLine.ParallelVectorDis(width * 0.5f);
					break;
			}
		}

		public override void SetReferenceSegment(LineSeg lineSegment)
		{
			base.SetReferenceSegment(lineSegment);
			// FixedSide is read after the base has set the new line, so the old vector is judged
			// against it; the vector is then rebuilt perpendicular to the new segment on that
			// side.
			vectorJustification = CalculateJustificationVector(lineSegment, FixedSide);
		}

		private VectorMemberInfo(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
	}
}
