/*
 * Models a straight truss member as a reference line bounded by cut lines at its start and end.
 * The reference segment is found by intersecting that line with the first cut line at each end.
 * Every edit (trim, extend, bevel, transform, re-reference) replaces cut lines and then relies on
 * that intersection, either at once or lazily through RefSegment, to place the segment again.
 * AddTrimLine orients each stored cut so the opposite end lies on its positive side, and at a
 * bevelled end the first cut bounds the left edge and the last bounds the right edge. The undo
 * memento and serialization both leave the segment to be rebuilt on its next read.
 */
namespace Daldaren.Member
{
	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using LormeNix.Persistence.Utilities;
	using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.Serialization;
	using Daldaren.Shared;
	using Daldaren.Shared.DisplayProperties;

	[Serializable]
	public class MemberInfo : IPersist, ISerializable, ISpecializedUndoRedoMemento
	{
		/// <summary>
		/// Not serialized; null means stale, and RefSegment rebuilds it from the reference line and
		/// the first cut lines on the next read.
		/// </summary>
		[NonSerialized]
		protected LineSeg refSegment;

		private LineEq refLine;

		private LineEqArray startCutLines = new LineEqArray();

		private LineEqArray endCutLines = new LineEqArray();

		/// <summary>
		/// Per end (0 start, 1 end), the index into that end's cut list of the chosen cut; the
		/// bevel methods set it, and TrimToLine resets it to 0.
		/// </summary>
		private byte[] selectedCutIndex = new byte[] { (byte)0, (byte)0 };

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[DebuggerNonUserCode]
		public LineSeg RefSegment
		{
			get
			{
				// Stays null if either end has no cut line or a first cut misses the reference
				// line, so callers can get null back.
				if (refSegment == null) 
					UpdateRefSegment();

				return refSegment;
			}
		}

		public LineEq RefLine => refLine;

		public LineEqArray StartCutLines => startCutLines;

		public LineEqArray EndCutLines => endCutLines;

		public virtual MemberFixedSide FixedSide => MemberFixedSide.Center;

		/// <summary>
		/// Valid when the segment has non-zero length and the left and right edges still run the
		/// same way after being clipped by the cut lines at a fixed small width; if the cuts cross
		/// inside that width, one edge reverses and the dot product turns negative.
		/// </summary>
		public virtual bool IsValidMember
		{
			get
			{
				bool isValid = false;
				if (RefSegment.Length().IsNotZero(Units.ToleranceDistance))
				{
					CreateEdgeLineSegments(Units.TolInchHalfInchToInternal, out var leftSeg, out var rightSeg);
					if (GlobalGeometry.DotProduct(leftSeg.LineDirection, rightSeg.LineDirection) > 0.0f)
						isValid = true;
				}
				return isValid;
			}
		}

		public MemberInfo()
		{
		}

		/// <summary>
		/// Copies the lines and indexes, then derives the segment from them rather than copying the
		/// cached one.
		/// </summary>
		public MemberInfo(MemberInfo mi)
		{
			refLine = LineEq.NewInstance(mi.RefLine);
			startCutLines = new LineEqArray(mi.StartCutLines);
			endCutLines = new LineEqArray(mi.EndCutLines);
			selectedCutIndex[0] = mi.selectedCutIndex[0];
			selectedCutIndex[1] = mi.selectedCutIndex[1];
			UpdateRefSegment();
		}

		public MemberInfo(LineSeg refSeg)
			: this(refSeg, null, null)
		{
		}

		public MemberInfo(LineSeg refSeg, LineEqArray startLines, LineEqArray endLines)
		{
			refSegment = new LineSeg(refSeg);
			refLine = LineEq.NewInstance(refSegment);
			// With either list missing, both ends get perpendicular cuts at the segment end
			// points.
			if (startLines == null || endLines == null)
				UpdateEndCuts();
			else
			{
				startCutLines = new LineEqArray(startLines);
				endCutLines = new LineEqArray(endLines);
			}
		}

		public MemberInfo(LineEq referenceLine, LineEq startLine, LineEq endLine)
		{
			Create(referenceLine, startLine, endLine);
		}

		protected void Create(LineEq referenceLine, LineEq startLine, LineEq endLine)
		{
			refLine = LineEq.NewInstance(referenceLine);
			// The raw lines are added first only so UpdateRefSegment can find the segment; they
			// are then cleared and re-added through AddTrimLine, which needs that segment to
			// orient them.
			StartCutLines.Add(new LineEq(startLine));
			EndCutLines.Add(new LineEq(endLine));
			UpdateRefSegment();
			startCutLines.Clear();
			endCutLines.Clear();
			AddTrimLine(0, startLine);
			AddTrimLine(1, endLine);
		}

		public byte SelectedCutIndex(int end)
		{
			return selectedCutIndex[end];
		}

		public void SelectedCutIndex(int end, byte value)
		{
			selectedCutIndex[end] = value;
		}

		/// <summary>
		/// Both intersections are needed; when either is missing, the old segment and line are left
		/// as they were. Rebuilding refLine from the new segment makes its direction run from the
		/// start cut to the end cut.
		/// </summary>
		private void UpdateRefSegment()
		{
			FPoint guess0 = null;

			if (StartCutLines.Count > 0)
			{
				LineEq cl = StartCutLines[0];
				refLine.Intersect(cl, out guess0);
			}

			FPoint guess1 = null;
			if (EndCutLines.Count > 0)
			{
				LineEq cl = EndCutLines[0];
				refLine.Intersect(cl, out guess1);
			}

			if (guess0 != null && guess1 != null)
			{
				refSegment = new LineSeg(guess0, guess1);
				refLine = LineEq.NewInstance(refSegment);
			}
		}

		/// <summary>
		/// Leaves both lists empty when there is no segment yet.
		/// </summary>
		private void UpdateEndCuts()
		{
			startCutLines.Clear();
			endCutLines.Clear();
			if (refSegment != null)
			{
				LineEq pl = refLine.Perpendicular(refSegment[0]);
				AddTrimLine(0, pl);
				pl = refLine.Perpendicular(refSegment[1]);
				AddTrimLine(1, pl);
			}
		}

		public bool TrimToLine(LineEq trimLine, int end)
		{
			return TrimToLine(trimLine, end, out var _);
		}

		/// <summary>
		/// The cut list at the chosen end is replaced by the single oriented trim line, so a bevel
		/// at that end becomes a plain cut.
		/// </summary>
		public bool TrimToLine(LineEq trimLine, int end, out bool changed)
		{
			bool ok = false;
			trimLine = new LineEq(trimLine);
			changed = false;
			if (RefLine.Intersect(trimLine, out var fp) != false)
			{
				LineEqArray lineList = null;
				if (end == 0)
					lineList = startCutLines;
				else
					lineList = endCutLines;

				// An end that already has one cut equivalent to trimLine within a tenth of the
				// distance tolerance returns true with changed left false.
				bool match = lineList != null && lineList.Count == 1 && lineList[0].EquivalentLine2(trimLine, Units.ToleranceDistance / 10.0f);
				if (match == false)
				{
					LineSeg newRef = new LineSeg(RefSegment);
					float tolDist = Units.ToleranceDistance;
					LineSeg testSeg = new LineSeg(newRef[1 - end], fp);

					// The span from the opposite end to the new intersection must exceed the
					// tolerance and overlap the current segment before the end point moves.
					if (testSeg.Length() > tolDist && newRef.Overlap(testSeg, tolDist, out var _, 0.0025f) != false)
					{
						newRef[end] = fp;
						refSegment = newRef;
						if (end == 0)
						{
							startCutLines = new LineEqArray();
							AddTrimLine(0, trimLine);
						}
						else
						{
							endCutLines = new LineEqArray();
							AddTrimLine(1, trimLine);
						}
						selectedCutIndex[end] = 0;
						// The result is IsValidMember, so changed can be true while the method
						// returns false.
						ok = IsValidMember;
						changed = true;
					}
				}
				else
					ok = true;
			}
			return ok;
		}

		public bool TrimToLines(LineSeg lineSeg1, LineSeg lineSeg2, int end, float width)
		{
			return TrimToLines(new LineEq(lineSeg1), new LineEq(lineSeg2), end, width);
		}

		/// <summary>
		/// Bevels one end with two cuts: the reference end moves to the intersection with
		/// trimLine1, and the lines are stored in the order they meet the left edge, nearer to the
		/// opposite end's projection first. selectedCutIndex always ends up on trimLine1: e.g. if
		/// trimLine1 meets the left edge nearer, the list is [trimLine1, trimLine2] and the index
		/// is 0, otherwise [trimLine2, trimLine1] and 1.
		/// </summary>
		public bool TrimToLines(LineEq trimLine1, LineEq trimLine2, int end, float width)
		{
			bool ok = false;
			if (RefLine.Intersect(trimLine1, out var trimPt0) != false && RefLine.Intersect(trimLine2, out var trimPt1) != false)
			{
				LineSeg newRef = new LineSeg(RefSegment);
				float tolDist = Units.ToleranceDistance;
				LineSeg testSeg = new LineSeg(newRef[1 - end], trimPt0);
					
				if (testSeg.Length() > tolDist && newRef.Overlap(testSeg, tolDist, out var _, 0.0025f) != false)
				{
					newRef[end] = trimPt0;
					refSegment = newRef;
					if (end == 0)
						startCutLines = new LineEqArray();
					else
						endCutLines = new LineEqArray();

					CreateEdgeLines(width, out var leftLine, out var _);

					FPoint interPt0;
					bool intOk0 = leftLine.Intersect(trimLine1, out interPt0);
					FPoint interPt1;
					bool intOk1 = leftLine.Intersect(trimLine2, out interPt1);
					bool orderSet = false;
					if (intOk0 && intOk1)
					{
						FPoint prjRef = leftLine.Project(newRef[1 - end]);
						if (prjRef.DistanceSq(interPt0) < prjRef.DistanceSq(interPt1))
							orderSet = true;
					}
					else
					{
						// When the left edge misses a line, trimLine1 goes first only if it is the
						// one that was hit.
						if (intOk0)
							orderSet = true;
					}
					if (orderSet)
					{
						AddTrimLine(end, new LineEq(trimLine1));
						AddTrimLine(end, new LineEq(trimLine2));
						selectedCutIndex[end] = 0;
					}
					else
					{
						AddTrimLine(end, new LineEq(trimLine2));
						AddTrimLine(end, new LineEq(trimLine1));
						selectedCutIndex[end] = 1;
					}
					ok = true;
				}
			}
			return ok;
		}

		/// <summary>
		/// A negative distance shortens the member, but the new length must stay above the
		/// tolerance; e.g. length 100 with distance -100 gives 0 and fails. The moved end is
		/// measured from the opposite end and gets a new perpendicular cut.
		/// </summary>
		public bool ExtendByLength(int end, float distance)
		{
			bool ok = false;
			LineSeg newSeg = new LineSeg(RefSegment);
			float tol = Units.ToleranceDistance;
			float length = newSeg.Length() + distance;
			if (length > tol)
			{
				FPoint endPt = newSeg.FindPointDistFromEnd(length, 1 - end);
				newSeg[end] = endPt;
				refSegment = newSeg;
				if (end == 0)
				{
					startCutLines = new LineEqArray();
					AddTrimLine(0, refLine.Perpendicular(refSegment[0]));
				}
				else
				{
					endCutLines = new LineEqArray();
					AddTrimLine(1, refLine.Perpendicular(refSegment[1]));
				}
				ok = true;
			}
			return ok;
		}

		// Part 006's floor truss squares its start, or the end it names, keeping the shorter cut.
		public void SquareCutEnd(float memberWidth, int end = 0, bool squareShort = true)
		{
			// The edges come from the overridable CreateEdgeLines, so a justified member measures
			// from its own edges.
			CreateEdgeLines(memberWidth, out LineEq leftLine, out LineEq rightLine);
			FPoint testPoint;
			LineEq line0;
			LineEq line1;
			if (end == 0)
			{
				testPoint = RefSegment.EndPoint;
				line0 = StartCutLines[0];
				line1 = StartCutLines[StartCutLines.Count - 1];
			}
			else
			{
				testPoint = RefSegment.StartPoint;
				line0 = EndCutLines[0];
				line1 = EndCutLines[EndCutLines.Count - 1];
			}

			// The left edge is cut by the first line and the right edge by the last; both
			// crossings are projected onto the reference line and measured from the opposite end,
			// so squareShort picks the crossing that leaves the shorter member and false picks the
			// longer.
			if (line0 != null && line1 != null && leftLine.Intersect(line0, out var leftCut) && rightLine.Intersect(line1, out var rightCut))
			{
				leftCut = RefLine.Project(leftCut);
				rightCut = RefLine.Project(rightCut);
				float distLeft = testPoint.DistanceSq(leftCut);
				float distRight = testPoint.DistanceSq(rightCut);
				FPoint newEndPoint;
				if (squareShort)
					newEndPoint = distLeft < distRight ? leftCut : rightCut;
				else
					newEndPoint = distLeft < distRight ? rightCut : leftCut;

				TrimToLine(RefLine.Perpendicular(newEndPoint), end);
			}
		}

		/// <summary>
		/// Needs at least one cut at the chosen end: two or more means bevel, otherwise the single
		/// line decides between square and angle.
		/// </summary>
		public TrussEndCut GetEndCutType(int end)
		{
			TrussEndCut type;
			if (end == 0)
			{
				if (StartCutLines.Count >= 2)
					type = TrussEndCut.Bevel;
				else
					type = RefLine.IsPerpendicular(StartCutLines[0]) ? TrussEndCut.Square : TrussEndCut.Angle;
			}
			else
			{
				if (EndCutLines.Count >= 2)
					type = TrussEndCut.Bevel;
				else
					type = RefLine.IsPerpendicular(EndCutLines[0]) ? TrussEndCut.Square : TrussEndCut.Angle;
			}
			return type;
		}

		public virtual bool GeometricTransform(ITransform transform)
		{
			LineSeg newRefSeg = transform.TransformLineSeg(RefSegment);
			if (!newRefSeg.Equals(RefSegment))
			{
				LineEqArray newStartCutLines = new LineEqArray();
				foreach (LineEq cl in StartCutLines)
					newStartCutLines.Add(transform.TransformLine(cl));

				LineEqArray newEndCutLines = new LineEqArray();
				foreach (LineEq cl in EndCutLines)
					newEndCutLines.Add(transform.TransformLine(cl));

				startCutLines = newStartCutLines;
				endCutLines = newEndCutLines;
				// The new line comes from the transformed segment, then UpdateRefSegment derives
				// the segment again from the transformed cuts.
				refLine = LineEq.NewInstance(newRefSeg);
				UpdateRefSegment();
				// Mirroring swaps left and right, so each bevel pair is swapped to keep the first
				// cut on the left edge; the transform must also implement IMatrix.
				if (((IMatrix)transform).IsMirrored())
				{
					if (GetEndCutType(0) == TrussEndCut.Bevel)
					{
						LineEq swap = startCutLines[0];
						startCutLines[0] = startCutLines[1];
						startCutLines[1] = swap;
					}
					if (GetEndCutType(1) == TrussEndCut.Bevel)
					{
						LineEq swap = endCutLines[0];
						endCutLines[0] = endCutLines[1];
						endCutLines[1] = swap;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Stores the line, negated when needed, so the opposite end point evaluates positive; e.g.
		/// a start cut giving -3 at the end point is stored negated, giving 3. A point on the line
		/// evaluates to 0 and is negated too.
		/// </summary>
		private void AddTrimLine(int end, LineEq trimLine)
		{
			if (end == 0)
			{
				if (trimLine.Evaluate(RefSegment[1]) > 0.0f)
					StartCutLines.Add(LineEq.NewInstance(trimLine));
				else
					StartCutLines.Add(LineEq.NewInstance(-trimLine.A, -trimLine.B, -trimLine.C));
			}
			else
			{
				if (trimLine.Evaluate(RefSegment[0]) > 0.0f)
					EndCutLines.Add(LineEq.NewInstance(trimLine));
				else
					EndCutLines.Add(LineEq.NewInstance(-trimLine.A, -trimLine.B, -trimLine.C));
			}
		}

		/// <summary>
		/// Splits the selected cut at this end into two lines. They meet where that cut crosses the
		/// line half a width off lfLine and run to the two points from
		/// MemberCalculator.ProjectedEndPts. Nothing changes when the selected cut is perpendicular
		/// to lfLine, and the segment is never moved.
		/// </summary>
		public void AddSymmetricBevel(int end, LineEq lfLine, float width)
		{
			LineEqArray mainLines = end == 0 ? StartCutLines : EndCutLines;
			LineEqArray theirLines = end == 0 ? EndCutLines : StartCutLines;
			MemberCalculator.ProjectedEndPts(lfLine, lfLine.ParallelVectorDis(width), mainLines, theirLines[0], TrussEndCut.Bevel, out FPoint newPoint0, out FPoint newPoint1);
			byte selIdx = selectedCutIndex[end];
			LineEq selectedcut = mainLines[selIdx];
			if (!selectedcut.IsPerpendicular(lfLine))
			{
				CreateEdgeLines(width, out LineEq leftLine, out LineEq _);
				LineEq bisLine = lfLine.ParallelVectorDis(width * 0.5f);
				FPoint bisectPoint = selectedcut.Intersect(bisLine);
				selectedcut = new LineEq(newPoint1, bisectPoint);
				LineEq cut2 = new LineEq(newPoint0, bisectPoint);
				// If the two cuts come out parallel, the end points are exchanged between them.
				if (cut2.IsParallel(selectedcut))
				{
					cut2 = new LineEq(bisectPoint, newPoint1);
					selectedcut = new LineEq(newPoint0, bisectPoint);
				}
				bool intOk1 = leftLine.Intersect(selectedcut, out var interPt0);
				bool intOk2 = leftLine.Intersect(cut2, out var interPt1);
				// Ordering follows the same left-edge rule as TrimToLines, and the index tracks
				// the line built as selectedcut.
				bool newOrder = false;
				if (intOk1 && intOk2)
				{
					FPoint prjRef = leftLine.Project(new LineSeg(RefSegment)[1 - end]);
					if (prjRef.DistanceSq(interPt0) < prjRef.DistanceSq(interPt1))
						newOrder = true;
				}
				else
				{
					if (intOk1)
						newOrder = true;
				}
				if (end == 0)
					StartCutLines.Clear();
				else
					EndCutLines.Clear();
				if (newOrder)
				{
					AddTrimLine(end, new LineEq(selectedcut));
					AddTrimLine(end, new LineEq(cut2));
					selectedCutIndex[end] = 0;
				}
				else
				{
					AddTrimLine(end, new LineEq(cut2));
					AddTrimLine(end, new LineEq(selectedcut));
					selectedCutIndex[end] = 1;
				}
			}
		}

		public virtual void CreateEdgeLines(float width, out LineEq leftLine, out LineEq rightLine)
		{
			leftLine = RefLine.ParallelVectorDis(-width * 0.5f);
			rightLine = RefLine.ParallelVectorDis(width * 0.5f);
		}

		public void CreateEdgeLineSegments(float width, out LineSeg leftSeg, out LineSeg rightSeg)
		{
			CreateEdgeLines(width, out LineEq leftLine, out LineEq rightLine);
			// The left edge uses the first cut at each end and the right edge uses the last,
			// matching the order kept by the bevel methods; each end needs at least one cut.
			leftSeg = new LineSeg(leftLine.Intersect(StartCutLines[0]), leftLine.Intersect(EndCutLines[0]));
			rightSeg = new LineSeg(rightLine.Intersect(StartCutLines[StartCutLines.Count - 1]), rightLine.Intersect(EndCutLines[EndCutLines.Count - 1]));
		}

		/// <summary>
		/// Only the line is taken from lineSegment; the segment is dropped and rebuilt from the
		/// existing cut lines on the next read, so its length comes from the cuts, not from
		/// lineSegment.
		/// </summary>
		public virtual void SetReferenceSegment(LineSeg lineSegment)
		{
			refLine = LineEq.NewInstance(lineSegment);
			refSegment = null;
		}

		/// <summary>
		/// At each end, the cuts are kept when one passes through the new end point within
		/// tolerance; otherwise they are replaced by a single perpendicular there. Through the
		/// virtual call, subclasses also update their own state.
		/// </summary>
		public virtual void SetReferenceSegment(LineSeg lineSegment, bool reCut)
		{
			SetReferenceSegment(lineSegment);
			if (reCut)
			{
				bool isOrtho = true;
				foreach (LineEq cl in StartCutLines)
				{
					if (cl.IsPointOn(lineSegment.StartPoint, Units.ToleranceDistance))
					{
						isOrtho = false;
						break;
					}
				}
				if (isOrtho)
				{
					startCutLines.Clear();
					startCutLines.Add(new LineEq(RefLine.Perpendicular(lineSegment.StartPoint)));
				}

				isOrtho = true;
				foreach (LineEq cl in EndCutLines)
				{
					if (cl.IsPointOn(lineSegment.EndPoint, Units.ToleranceDistance))
					{
						isOrtho = false;
						break;
					}
				}
				if (isOrtho)
				{
					endCutLines.Clear();
					endCutLines.Add(new LineEq(RefLine.Perpendicular(lineSegment.EndPoint)));
				}
				UpdateRefSegment();
			}
		}

		/// <summary>
		/// The cached segment is not serialized, so it is rebuilt lazily after loading.
		/// </summary>
		private MemberInfo(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public virtual UndoRedoMemento GetData()
		{
			// Slot 0 is left null for subclasses to fill; SetData reads slots 1 to 5 in the same
			// order.
			object[] stateData = new object[] { null, startCutLines, endCutLines, selectedCutIndex[0], selectedCutIndex[1], refLine };
			UndoRedoMemento state = new UndoRedoMemento(stateData) {
				AllValueTypesFromIndex = 3
			};
			return state;
		}

		public virtual void SetData(UndoRedoMemento memento)
		{
			startCutLines = (LineEqArray)((object[])memento.StateData)[1];
			endCutLines = (LineEqArray)((object[])memento.StateData)[2];
			selectedCutIndex[0] = (byte)((object[])memento.StateData)[3];
			selectedCutIndex[1] = (byte)((object[])memento.StateData)[4];
			refLine = (LineEq)((object[])memento.StateData)[5];
			// Clearing the cache makes the next RefSegment read match the restored lines.
			refSegment = null;
		}
	}
}
