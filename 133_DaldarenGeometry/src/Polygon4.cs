/*
 * Models a four-vertex polygon as a fixed array of four points plus a float tolerance, and
 * provides geometry on it: measuring, point and polygon containment, overlap tests, trimming
 * against lines and neighbouring polygons, thinning, extending, rotating and mirroring. Most
 * operations overwrite the shared vertex array in place, so vertex order matters; the SideType
 * enum names the sides Left 0-1, End 1-2, Right 3-2 and Start 0-3. The same nine floats (four x,y
 * pairs, then the tolerance) form the state for undo/redo mementos, ISerializable and the MMDL
 * primitive stream. GetObjectData reads them through the memento so that their order is defined in
 * one place.
 */
using Daldaren.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;

namespace Daldaren.Geometry
{
	// The class is marked serializable but also implements ISerializable, so serialization goes
	// through GetObjectData and the private deserialization constructor, while both fields
	// themselves are marked NonSerialized; the debugger shows the ToString text through
	// DebugDisplayString.
	[Serializable]
	#region Fx Phase II
	[System.Diagnostics.DebuggerDisplay("{DebugDisplayString,nq}")]
	public class Polygon4 : IPersist, System.Runtime.Serialization.ISerializable, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento, LormeNix.Persistence.Utilities.IMMDLFormatterPersist
	{
		/// <summary>
		/// Used by == (as the smaller of the two operands' values) and by CheckEndPoints as the
		/// minimum side length; the four-argument Intersects overload has its own tolerance
		/// parameter, which hides this field inside that method.
		/// </summary>
		[NonSerialized]
		private float tolerance;

        #region "ISpecializedUndoRedoMemento" interface implementation support
        /// <summary>
        /// ISpecializedUndoRedoMemento interface implementation supporting Undo/Redo/Apply framework.
        /// </summary>
        /// <returns></returns>
        LormeNix.Persistence.Utilities.UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
        {
            // Packs the state as one float array of nine entries: x then y for vertices 0 to 3,
            // followed by the tolerance. SetData and GetObjectData both rely on this exact order,
            // so any added state has to change all three together.
            LormeNix.Persistence.Utilities.UndoRedoMemento tmpUndoRedoMemento;
            float[] allData = new float[] { ptPolygon[0].X, ptPolygon[0].Y,
                                            ptPolygon[1].X, ptPolygon[1].Y,
                                            ptPolygon[2].X, ptPolygon[2].Y,
                                            ptPolygon[3].X, ptPolygon[3].Y,
                                            tolerance };
            // The array is wrapped in a one-element object array, which is the shape that SetData
            // and GetObjectData unwrap with the cast of element [0].
            tmpUndoRedoMemento = new LormeNix.Persistence.Utilities.UndoRedoMemento(new object[] { allData });
            tmpUndoRedoMemento.IsAllValueTypes = true;
            return tmpUndoRedoMemento;
        }
        /// <summary>
        /// ISpecializedUndoRedoMemento interface implementation support for the framework.
        /// </summary>
        /// <param name="memento"></param>
        void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
            // Expects the layout GetData produces; a float array shorter than nine entries throws
            // IndexOutOfRangeException, and a payload of another type fails the casts.
            float[] allData = (float[])((object[])memento.StateData)[0];
            // A new four-element array replaces the vertex array as a whole, restoring all four
            // vertices before the tolerance is taken from index 8.
            ptPolygon = new FPoint[]{
                new FPoint(allData[0],allData[1]),
                new FPoint(allData[2],allData[3]),
                new FPoint(allData[4],allData[5]),
                new FPoint(allData[6],allData[7])
            };
            tolerance = allData[8];
        }
        #endregion "ISpecializedUndoRedoMemento" interface implementation support

        #region "IMMDLFormatterPersist" interface implementation for serialization support
        /// <summary>
        /// This class is serialized, so return the current MMDL class version.
        /// </summary>
        byte LormeNix.Persistence.Utilities.IMMDLFormatterPersist.CurrentClassVersion
        {
            // PrimitivesIn never reads the fileVersion it receives, so it always expects the
            // version 0 layout written here.
            get { return 0; }
        }
        /// <summary>
        /// IMMDLFormatterPersist interface implementation for serialization support.
        /// </summary>
        /// <param name="primitiveTypeReader">the primitive type reader object</param>
        /// <param name="fileVersion">the file data version</param>
        void LormeNix.Persistence.Utilities.IMMDLFormatterPersist.PrimitivesIn(LormeNix.Persistence.Utilities.MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            // Reads nine singles in the order PrimitivesOut writes them: x then y for each vertex
            // in index order, then the tolerance. The reader and the writer must stay in step.
            ptPolygon = new FPoint[4];
            for (int pointIndex = 0; pointIndex < 4; pointIndex++)
            {
                ptPolygon[pointIndex] = new FPoint(primitiveTypeReader.ReadSingle(),
                                                   primitiveTypeReader.ReadSingle());
            }
            tolerance = primitiveTypeReader.ReadSingle();
        }
        /// <summary>
        /// IMMDLFormatterPersist interface implementation for serialization support.
        /// </summary>
        /// <param name="primitiveTypeWriter">the primitive type writer object</param>
        void LormeNix.Persistence.Utilities.IMMDLFormatterPersist.PrimitivesOut(LormeNix.Persistence.Utilities.MMDLPrimitiveWriter primitiveTypeWriter)
        {
            // Writes eight coordinate floats and then the tolerance, the order PrimitivesIn reads
            // back.
            for (int pointIndex = 0; pointIndex < 4; pointIndex++)
            {
                primitiveTypeWriter.Write(ptPolygon[pointIndex].X);
                primitiveTypeWriter.Write(ptPolygon[pointIndex].Y);
            }
            primitiveTypeWriter.Write(tolerance);
        }
        /// <summary>
        /// This class has no fields.
        /// </summary>
        /// <param name="savedObjectData"></param>
        /// <param name="fileVersion"></param> 
        /// <param name="savedFieldNames"></param>
        void LormeNix.Persistence.Utilities.IMMDLFormatterPersist.FieldsIn(System.Collections.IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {
        }
        /// <summary>
        /// This class has no fields, always returns null.
        /// </summary>
        /// <returns></returns>
        System.Collections.IList LormeNix.Persistence.Utilities.IMMDLFormatterPersist.FieldsOut()
        {
            // All state goes through the primitive methods, so there are no named fields to hand
            // back, and FieldsIn likewise has nothing to restore.
            return null;
        }
        #endregion "IMMDLFormatterPersist" interface implementation for serialization support

		/// <summary>
		/// Vertex storage, always four entries. The field initializer also runs for the
		/// deserialization constructor, which does not chain to another constructor, so the array
		/// exists before that constructor's body fills it.
		/// </summary>
		[NonSerialized]
		private FPoint[] ptPolygon = new FPoint[4];
		// Deserialization constructor.
		private Polygon4(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Keys a to h hold x,y for vertices 0 to 3, and t holds the tolerance, matching what
			// GetObjectData writes.
			ptPolygon[0] = new FPoint(info.GetSingle("a"), info.GetSingle("b"));
			ptPolygon[1] = new FPoint(info.GetSingle("c"), info.GetSingle("d"));
			ptPolygon[2] = new FPoint(info.GetSingle("e"), info.GetSingle("f"));
			ptPolygon[3] = new FPoint(info.GetSingle("g"), info.GetSingle("h"));
			tolerance = info.GetSingle("t");
		}
		// Serialization function.
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
            // Reuses the memento packing so that serialization and undo share one float order;
            // indices 0 to 7 are coordinates and index 8 is the tolerance.
            float[] allData = (float[])((object[])((LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento)this).GetData().StateData)[0];

            info.AddValue("a", allData[0]);
			info.AddValue("b", allData[1]);
			info.AddValue("c", allData[2]);
			info.AddValue("d", allData[3]);
			info.AddValue("e", allData[4]);
			info.AddValue("f", allData[5]);
			info.AddValue("g", allData[6]);
			info.AddValue("h", allData[7]);
			info.AddValue("t", allData[8]);
		}
		public float Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }
        /// <summary>
        /// Start and End are aliases with the same values as START and END, so either spelling
        /// compares equal.
        /// </summary>
        public enum EndType { START, END, Start = START, End = END }
        /// <summary>
        /// LONG_SIDE picks the longer of sides 0-1 and 2-3; the other two options measure along the
        /// line of side 0-1 between projected end points.
        /// </summary>
        public enum LengthOption { LONG_SIDE, SHORT_TO_SHORT, LONG_TO_LONG }
        /// <summary>
        /// The values double as array indices in FindClosestSideToPoint (Left 0 to Start 3), so
        /// reordering them changes that method's indexing and tie-breaking.
        /// </summary>
        public enum SideType
        {
            Left,               // (0,1)
            End,                // (1,2)
            Right,              // (3,2)
            Start,              // (0,3)
        }
        /// <summary>
        /// Returns a fresh four-element copy on each access, so changing the returned array does
        /// not move the vertices; the indexer sets vertices.
        /// </summary>
        public FPoint[] Points
        {
            get { return new FPoint[4] { ptPolygon[0], ptPolygon[1], ptPolygon[2], ptPolygon[3] }; }
        }
        /// <summary>
        /// Reads and writes the live array directly; an index outside 0 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public FPoint this[int index]
        {
            get { return ptPolygon[index]; }
            set { ptPolygon[index] = value; }
        }
        /// <summary>
        /// Every constructor ends in Polygon4(float), which only sets the tolerance; overloads
        /// without a tolerance argument use Units.ToleranceDistance.
        /// </summary>
        public Polygon4()
            : this(Daldaren.Shared.Units.ToleranceDistance)
        { }
        public Polygon4(float aTol)
        {
            this.Tolerance = aTol;
        }
        public Polygon4(FPoint[] aptPolygon)
            : this(aptPolygon, Daldaren.Shared.Units.ToleranceDistance)
        { }
        /// <summary>
        /// Only the first four entries of aptPolygon are used; a shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Polygon4(FPoint[] aptPolygon, float aTol)
            : this(aptPolygon[0], aptPolygon[1], aptPolygon[2], aptPolygon[3], aTol)
        { }
        public Polygon4(FPoint pt0, FPoint pt1, FPoint pt2, FPoint pt3)
            : this(pt0, pt1, pt2, pt3, Daldaren.Shared.Units.ToleranceDistance)
        { }
        /// <summary>
        /// this(aTol) sets the tolerance first, then the four points are stored in this instance's
        /// own array.
        /// </summary>
        public Polygon4(FPoint pt0, FPoint pt1, FPoint pt2, FPoint pt3, float aTol)
            : this(aTol)
        {
            ptPolygon[0] = pt0;
            ptPolygon[1] = pt1;
            ptPolygon[2] = pt2;
            ptPolygon[3] = pt3;
        }
        public Polygon4(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3)
            : this(x0, y0, x1, y1, x2, y2, x3, y3, Daldaren.Shared.Units.ToleranceDistance)
        { }
        public Polygon4(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3, float aTol)
            : this(new FPoint(x0, y0), new FPoint(x1, y1), new FPoint(x2, y2), new FPoint(x3, y3), aTol)
        { }
        /// <summary>
        /// Copy constructor: p's array goes through the array constructor, which copies its four
        /// entries into the new instance's own array, and p's tolerance is kept.
        /// </summary>
        public Polygon4(Polygon4 p)
            : this(p.ptPolygon, p.Tolerance)
        { }
        /// <summary>
        /// Measures thickness as the distance LineEq reports from the line through vertices 0 and 1
        /// to vertex 3; Thin measures from the same line, but to vertex 2.
        /// </summary>
        public float Width()
        {
            LineEq line = new LineEq(ptPolygon[0], ptPolygon[1]);
            return line.Distance(ptPolygon[3]);
        }
        public float Length(LengthOption lengthOption)
        {
            float fLength = 0.0f;
            switch (lengthOption)
            {
                // Example: a side 0-1 of length 10 and a side 2-3 of length 12 give 12.
                case LengthOption.LONG_SIDE:
					{
						float fLength1 = this.ptPolygon[0].Distance(this.ptPolygon[1]);
						float fLength2 = this.ptPolygon[2].Distance(this.ptPolygon[3]);
						fLength = fLength1 > fLength2 ? fLength1 : fLength2;
						break;
					}
                case LengthOption.SHORT_TO_SHORT:
                case LengthOption.LONG_TO_LONG:
                    // Vertices 2 and 3 are dropped onto the line of side 0-1 along perpendiculars:
                    // longSidePt1 comes from vertex 2 and longSidePt2 from vertex 3.
                    LineEq longSide = new LineEq(ptPolygon[0], ptPolygon[1]);
                    // Found the long sides now find closest cut points on the two long sides
                    FPoint longSidePt1 = longSide.Perpendicular(ptPolygon[2]).Intersect(longSide);
                    FPoint longSidePt2 = longSide.Perpendicular(ptPolygon[3]).Intersect(longSide);
					// Each projected point is compared with side 0-1 by squared distance to the
					// far vertex. If it is nearer to that vertex than the side is long, it lies
					// within the span and becomes the short end; otherwise the original vertex
					// does. Example: vertices (0,0), (10,0), (12,2), (2,2) project to (2,0) and
					// (12,0). Since 64 < 100, (2,0) is short and (0,0) long; since 144 > 100,
					// (10,0) is short and (12,0) long.
					float fOriginalLongSide = ptPolygon[0].DistanceSq(ptPolygon[1]);
					FPoint ptShort1;
					FPoint ptShort2;
					FPoint ptLong1;
					if (fOriginalLongSide > longSidePt2.DistanceSq(ptPolygon[1]))
                    {
                        ptLong1 = ptPolygon[0];
                        ptShort1 = longSidePt2;
                    }
                    else
                    {
                        ptLong1 = longSidePt2;
                        ptShort1 = ptPolygon[0];
                    }
					FPoint ptLong2;
					if (fOriginalLongSide > longSidePt1.DistanceSq(ptPolygon[0]))
                    {
                        ptLong2 = ptPolygon[1];
                        ptShort2 = longSidePt1;
                    }
                    else
                    {
                        ptLong2 = longSidePt1;
                        ptShort2 = ptPolygon[1];
                    }
                    // Continuing the example, SHORT_TO_SHORT gives 8, between (2,0) and (10,0),
                    // and LONG_TO_LONG gives 12, between (0,0) and (12,0).
                    if (lengthOption == LengthOption.SHORT_TO_SHORT)
                        fLength = ptShort1.Distance(ptShort2);
                    else
                        fLength = ptLong1.Distance(ptLong2);
                    break;
            }
            // A value outside the three options leaves the result at 0.
            return fLength;
        }
        /// <summary>
        /// Translates every vertex by point and keeps the tolerance. The result is a new polygon
        /// and the operand is unchanged; the minus operator works the same way.
        /// </summary>
        public static Polygon4 operator +(Polygon4 poly, FPoint point)
        {
            return new Polygon4(poly[0] + point, poly[1] + point,
                            poly[2] + point, poly[3] + point, poly.Tolerance);
        }
        public static Polygon4 operator -(Polygon4 poly, FPoint point)
        {
            return new Polygon4(poly[0] - point, poly[1] - point,
                            poly[2] - point, poly[3] - point, poly.Tolerance);
        }
        /// <summary>
        /// Multiplies each vertex by factor, so the shape scales about the coordinate origin, not
        /// about its own centre.
        /// </summary>
        public static Polygon4 operator *(Polygon4 poly, float factor)
        {
            return new Polygon4(poly[0] * factor, poly[1] * factor,
                            poly[2] * factor, poly[3] * factor, poly.Tolerance);
        }
        public static bool operator ==(Polygon4 p1, Polygon4 p2)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(p1, p2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)p1 == null) || ((object)p2 == null))
            {
                return false;
            }
			// Uses the stricter of the two tolerances and compares each coordinate, vertex index
			// by vertex index, with a strict less-than. Example: tolerances 0.01 and 0.001 give
			// 0.001, so a coordinate off by 0.0005 matches and one off by 0.001 does not. The same
			// four points in a rotated or reversed order compare unequal.
			float tol = p1.Tolerance;
			if (p2.Tolerance < tol)
				tol = p2.Tolerance;
            return Math.Abs(p1[0].X - p2[0].X) < tol && Math.Abs(p1[0].Y - p2[0].Y) < tol &&
				Math.Abs(p1[1].X - p2[1].X) < tol && Math.Abs(p1[1].Y - p2[1].Y) < tol &&
				Math.Abs(p1[2].X - p2[2].X) < tol && Math.Abs(p1[2].Y - p2[2].Y) < tol &&
				Math.Abs(p1[3].X - p2[3].X) < tol && Math.Abs(p1[3].Y - p2[3].Y) < tol;
        }
        public static bool operator !=(Polygon4 p1, Polygon4 p2)
        {
            return !(p1 == p2);
        }
        /// <summary>
        /// Requires the exact same runtime type, then defers to the tolerance-based == operator.
        /// </summary>
        public override bool Equals(object obj)
        {

            // If parameter cannot be cast to Polygon4 return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            // Return true if the fields match:
            Polygon4 p = (Polygon4)obj;
            return (this == p);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public bool CheckEndPoints(Polygon4 oldTimber, EndType end)
        {
            bool bCut = true;
            bool bUpdated = false; bool bNoPoly = false;
            LineEq lineLeft = new LineEq(ptPolygon[0], ptPolygon[1]);
            FPoint ptIntersect;
            LineEq oldTimberLeftLine = new LineEq(oldTimber.ptPolygon[0], oldTimber.ptPolygon[1]);
            if (lineLeft.IsParallel(oldTimberLeftLine, 0.005f))
                return false;
            FPoint ptPolyLeft, ptPolyRight, ptNoPolyLeft, ptNoPolyRight;
            // END treats vertices 0 and 1 as the cut pair and 2 and 3 as the opposite pair; START
            // swaps the pairs, so the same segment logic serves both ends.
            if (end == EndType.END)
            {
                ptPolyLeft = ptPolygon[0];
                ptPolyRight = ptPolygon[1];
                ptNoPolyLeft = ptPolygon[2];
                ptNoPolyRight = ptPolygon[3];
            }
            else
            {
                ptPolyLeft = ptPolygon[2];
                ptPolyRight = ptPolygon[3];
                ptNoPolyLeft = ptPolygon[0];
                ptNoPolyRight = ptPolygon[1];
            }
            // The four segments follow the vertex loop (for END: 0-1, 1-2, 2-3, 3-0) and share
            // corners. Each update below writes a moved corner into both segments that meet there,
            // so the segments stay joined.
            LineSeg polyTop = new LineSeg(ptPolyLeft, ptPolyRight);
            LineSeg polyLeftSide = new LineSeg(ptPolyRight, ptNoPolyLeft);
            LineSeg polyBottom = new LineSeg(ptNoPolyLeft, ptNoPolyRight);   // Side that is closest to previous stud
            LineSeg polyRight = new LineSeg(ptNoPolyRight, ptPolyLeft);
            // The original side lengths are kept so that the collapse check below rejects only
            // sides that shrink under Tolerance, not sides that were already that short.
            float oldPolyTopLen = polyTop.Length();
            float oldPolyLeftSideLen = polyLeftSide.Length();
            float oldPolyBottomLen = polyBottom.Length();
            float oldPolyRightLen = polyRight.Length();

            LineSeg oldPolyLeftSide = new LineSeg(oldTimber.ptPolygon[0], oldTimber.ptPolygon[1]);
            LineSeg oldPolyRightSide = new LineSeg(oldTimber.ptPolygon[2], oldTimber.ptPolygon[3]);

            // On a hit, the corner moves to the hit point. The old side's infinite line is then
            // cut against the opposite segment's line, and that point is used only if it lies on
            // the opposite segment.
            if (polyTop.Intersect(oldPolyLeftSide, out ptIntersect, bCut))
            {
                // A hit at a fixed vertex, within 0.001, sets bNoPoly; this skips every later
                // check and forces a false result.
                if (!ptIntersect.Equal(ptPolyLeft, 0.001f) && !ptIntersect.Equal(ptNoPolyRight, 0.001f))
                {
                    polyTop[1] = ptIntersect;
                    polyLeftSide[0] = ptIntersect;
                    bUpdated = true;
                    LineEq lineBottom = new LineEq(polyBottom[0], polyBottom[1]);
                    LineEq oldPolyLeftSideLine = new LineEq(oldPolyLeftSide[0], oldPolyLeftSide[1]);
                    if (lineBottom.Intersect(oldPolyLeftSideLine, out ptIntersect) && polyBottom.PointOn(ptIntersect))
                    {
                        polyLeftSide[1] = ptIntersect;
                        polyBottom[0] = ptIntersect;
                    }
                }
                else
                    bNoPoly = true;
            }
            // Each later check runs on segments already moved by earlier checks, so the order
            // top/left, bottom/left, top/right, bottom/right decides which cut wins when several
            // apply.
            if (!bNoPoly && (polyBottom.Intersect(oldPolyLeftSide, out ptIntersect, bCut)))
            {
                if (!ptIntersect.Equal(ptPolyLeft, 0.001f) && !ptIntersect.Equal(ptNoPolyRight, 0.001f))
                {
                    polyLeftSide[1] = ptIntersect;
                    polyBottom[0] = ptIntersect;
                    bUpdated = true;
                    LineEq lineTop = new LineEq(polyTop[0], polyTop[1]);
                    LineEq oldPolyLeftSideLine = new LineEq(oldPolyLeftSide[0], oldPolyLeftSide[1]);
                    if (lineTop.Intersect(oldPolyLeftSideLine, out ptIntersect) && polyTop.PointOn(ptIntersect))
                    {
                        polyTop[1] = ptIntersect;
                        polyLeftSide[0] = ptIntersect;
                    }
                }
                else
                    bNoPoly = true;
            }
            if (!bNoPoly && (polyTop.Intersect(oldPolyRightSide, out ptIntersect, bCut)))
            {
                if (!ptIntersect.Equal(ptPolyLeft, 0.001f) && !ptIntersect.Equal(ptNoPolyRight, 0.001f))
                {
                    polyTop[1] = ptIntersect;
                    polyLeftSide[0] = ptIntersect;
                    bUpdated = true;
                    LineEq lineBottom = new LineEq(polyBottom[0], polyBottom[1]);
                    LineEq oldPolyRightSideLine = new LineEq(oldPolyRightSide[0], oldPolyRightSide[1]);
                    if (lineBottom.Intersect(oldPolyRightSideLine, out ptIntersect) && polyBottom.PointOn(ptIntersect))
                    {
                        polyLeftSide[1] = ptIntersect;
                        polyBottom[0] = ptIntersect;
                    }
                }
                else
                    bNoPoly = true;
            }
            if (!bNoPoly && (polyBottom.Intersect(oldPolyRightSide, out ptIntersect, bCut)))
            {
                if (!ptIntersect.Equal(ptPolyLeft, 0.001f) && !ptIntersect.Equal(ptNoPolyRight, 0.001f))
                {
                    polyLeftSide[1] = ptIntersect;
                    polyBottom[0] = ptIntersect;
                    bUpdated = true;
                    LineEq lineTop = new LineEq(polyTop[0], polyTop[1]);
                    LineEq oldPolyRightSideLine = new LineEq(oldPolyRightSide[0], oldPolyRightSide[1]);
                    if (lineTop.Intersect(oldPolyRightSideLine, out ptIntersect) && polyTop.PointOn(ptIntersect))
                    {
                        polyTop[1] = ptIntersect;
                        polyLeftSide[0] = ptIntersect;
                    }
                }
                else
                    bNoPoly = true;
            }
            // Example: with Tolerance 0.5, a side cut from 3 down to 0.2 rejects the whole update,
            // while a side that was already 0.2 long does not.
            if (bUpdated && !bNoPoly)
            {
                if (polyTop.Length() < Tolerance && oldPolyTopLen >= Tolerance
				 || polyLeftSide.Length() < Tolerance && oldPolyLeftSideLen >= Tolerance
				 || polyBottom.Length() < Tolerance && oldPolyBottomLen >= Tolerance
				 || polyRight.Length() < Tolerance && oldPolyRightLen >= Tolerance)
                    bUpdated = false;
                else
                {
                    // Write-back takes each segment's start point. Because corners were kept equal
                    // in both adjoining segments, this returns the fixed vertices unchanged and
                    // picks up the two moved corners.
                    if (end == EndType.END)
                    {
                        ptPolygon[0] = polyTop[0];
                        ptPolygon[1] = polyLeftSide[0];
                        ptPolygon[2] = polyBottom[0];
                        ptPolygon[3] = polyRight[0];
                    }
                    else
                    {
                        ptPolygon[2] = polyTop[0];
                        ptPolygon[3] = polyLeftSide[0];
                        ptPolygon[0] = polyBottom[0];
                        ptPolygon[1] = polyRight[0];
                    }
                }
            }
            else
                bUpdated = false;
            return bUpdated;
        }
        /// <summary>
        /// When vertex 0 or vertex 3 lies inside oldTimber, pulls it back onto oldTimber's side 0-1
        /// or 2-3 and moves its partner to match; returns true if any vertex moved. Returns false
        /// with no change when the lines through vertices 0 and 1 of both polygons are parallel
        /// within 0.005.
        /// </summary>
        public bool CheckStartPoints(Polygon4 oldTimber)
        {
            bool bUpdated = false;
            LineEq lineLeft = new LineEq(ptPolygon[0], ptPolygon[1]);
            FPoint ptIntersect;
            LineEq oldTimberLeftLine = new LineEq(oldTimber[0], oldTimber[1]);
            if (lineLeft.IsParallel(oldTimberLeftLine, 0.005f))
                return false;
            #region "Compare Top to Polygon and then Bottom to Polygon of Old Stud"
            if (oldTimber.IsPointInside(ptPolygon[0]))
            {
                LineSeg polyLine = new LineSeg(ptPolygon[0], ptPolygon[1]);
                LineSeg oldPolyLine = new LineSeg(oldTimber[0], oldTimber[1]);
                if (polyLine.Intersect(oldPolyLine, out ptIntersect, false))
                {
                    ptPolygon[0] = ptIntersect;
                    LineEq polyLine1 = new LineEq(ptPolygon[2], ptPolygon[3]);
                    LineEq oldPolyLine1 = new LineEq(oldTimber.ptPolygon[0], oldTimber.ptPolygon[1]);
                    if (polyLine1.Intersect(oldPolyLine1, out ptIntersect))
                    {
                        ptPolygon[3] = ptIntersect;
                    }
                    bUpdated = true;
                }
                // The segment is rebuilt so that the second test starts from the possibly moved
                // vertex 0; a hit on old side 2-3 overrides the first result.
                polyLine = new LineSeg(ptPolygon[0], ptPolygon[1]);
                oldPolyLine = new LineSeg(oldTimber.ptPolygon[2], oldTimber.ptPolygon[3]);
                if (polyLine.Intersect(oldPolyLine, out ptIntersect, false))
                {
                    ptPolygon[0] = ptIntersect;
                    LineEq polyLine1 = new LineEq(ptPolygon[2], ptPolygon[3]);
                    LineEq oldPolyLine1 = new LineEq(oldTimber.ptPolygon[2], oldTimber.ptPolygon[3]);
                    if (polyLine1.Intersect(oldPolyLine1, out ptIntersect))
                    {
                        ptPolygon[3] = ptIntersect;
                    }
                    bUpdated = true;
                }
            }
            #endregion "Compare Top to Polygon and then Bottom to Polygon of Old Stud"

            #region "Compare Bottom to Polygon and then Top to Polygon of Old Stud"
            // The vertex 3 block runs after the vertex 0 block and sees its changes; it repeats
            // the same pattern along segment 3-2 and moves vertex 0 to match.
            if (oldTimber.IsPointInside(ptPolygon[3]))
            {
                LineSeg polyLine = new LineSeg(ptPolygon[3], ptPolygon[2]);
                LineSeg oldPolyLine = new LineSeg(oldTimber.ptPolygon[0], oldTimber.ptPolygon[1]);
                if (polyLine.Intersect(oldPolyLine, out ptIntersect, false))
                {
                    ptPolygon[3] = ptIntersect;
                    LineEq polyLine1 = new LineEq(ptPolygon[0], ptPolygon[1]);
                    LineEq oldPolyLine1 = new LineEq(oldTimber[0], oldTimber[1]);
                    if (polyLine1.Intersect(oldPolyLine1, out ptIntersect))
                    {
                        ptPolygon[0] = ptIntersect;
                    }
                    bUpdated = true;
                }
                polyLine = new LineSeg(ptPolygon[3], ptPolygon[2]);
                oldPolyLine = new LineSeg(oldTimber[2], oldTimber[3]);
                if (polyLine.Intersect(oldPolyLine, out ptIntersect, false))
                {
                    ptPolygon[3] = ptIntersect;
                    LineEq polyLine1 = new LineEq(ptPolygon[0], ptPolygon[1]);
                    LineEq oldPolyLine1 = new LineEq(oldTimber.ptPolygon[2], oldTimber.ptPolygon[3]);
                    if (polyLine1.Intersect(oldPolyLine1, out ptIntersect))
                    {
                        ptPolygon[0] = ptIntersect;
                    }
                    bUpdated = true;
                }
            }
            #endregion "Compare Bottom to Polygon and then Top to Polygon of Old Stud"
            return bUpdated;
        }
        public bool IsPointInside(FPoint pt)
        {
            return IsPointInside(pt, ptPolygon);
        }
        /// <summary>
        /// Treats vertices 0-1 and 3-2 as one pair of opposite sides, and 0-3 and 1-2 as the other.
        /// A pair passes when its two WhichSide results multiply to exactly 0 or -1, and both pairs
        /// must pass. Unlike IsPointOnOrInside with bInside set, a product of 0 is accepted. Only
        /// indices 0 to 3 are read, so any array of at least four points works.
        /// </summary>
        public static bool IsPointInside(FPoint pt, FPoint[] ptPolygon)
        {
            int iat = LineSeg.WhichSide(pt, ptPolygon[0], ptPolygon[1]);
            int iab = LineSeg.WhichSide(pt, ptPolygon[3], ptPolygon[2]);
            int i;
			i = iat * iab;
            if (i == 0 || i == -1)
            {
                int ial = LineSeg.WhichSide(pt, ptPolygon[0], ptPolygon[3]);
                int iar = LineSeg.WhichSide(pt, ptPolygon[1], ptPolygon[2]);
                i = ial * iar;
                if ((i == 0) || (i == -1))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True only when every vertex passes FRect.PtInRect; the first vertex outside the
        /// rectangle returns false.
        /// </summary>
        public bool IsInsideRect(FRect rect)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!rect.PtInRect(ptPolygon[i]))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// True when any one of the four edges, in loop order, intersects the rectangle or lies
        /// inside it.
        /// </summary>
        public bool IntersectsRect(FRect rect)
        {
            LineSeg lineSeg0 = new LineSeg(ptPolygon[0], ptPolygon[1]);
            LineSeg lineSeg1 = new LineSeg(ptPolygon[1], ptPolygon[2]);
            LineSeg lineSeg2 = new LineSeg(ptPolygon[2], ptPolygon[3]);
            LineSeg lineSeg3 = new LineSeg(ptPolygon[3], ptPolygon[0]);
            return lineSeg0.IntersectsRect(rect) || lineSeg0.IsInsideRect(rect)
                || lineSeg1.IntersectsRect(rect) || lineSeg1.IsInsideRect(rect)
                || lineSeg2.IntersectsRect(rect) || lineSeg2.IsInsideRect(rect)
                || lineSeg3.IntersectsRect(rect) || lineSeg3.IsInsideRect(rect);
        }
        /// <summary>
        /// Runs three stages, each only if the previous one found nothing: any edge of this
        /// crossing any edge of poly2, then any vertex of this inside poly2, then any vertex of
        /// poly2 inside this. The containment stages catch one polygon lying wholly within the
        /// other, where no edges cross.
        /// </summary>
        public bool PolygonsIntersect(Polygon4 poly2)
        {
            Polygon4 poly1 = this;
            bool bOverlaps = false;
            FPoint ptIntersect;
            LineSeg[] LineSegs1 = new LineSeg[4], LineSegs2 = new LineSeg[4];
            // Edges are built in loop order 0-1, 1-2, 2-3, 3-0, with 0.001 as the LineSeg
            // tolerance.
            LineSegs1[0] = new LineSeg(poly1[0], poly1[1], 0.001f);
            LineSegs1[1] = new LineSeg(poly1[1], poly1[2], 0.001f);
            LineSegs1[2] = new LineSeg(poly1[2], poly1[3], 0.001f);
            LineSegs1[3] = new LineSeg(poly1[3], poly1[0], 0.001f);
            LineSegs2[0] = new LineSeg(poly2[0], poly2[1], 0.001f);
            LineSegs2[1] = new LineSeg(poly2[1], poly2[2], 0.001f);
            LineSegs2[2] = new LineSeg(poly2[2], poly2[3], 0.001f);
            LineSegs2[3] = new LineSeg(poly2[3], poly2[0], 0.001f);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // The assignment keeps the latest test result in bOverlaps; setting i to 4
                    // before break ends the outer loop as well.
                    if (bOverlaps = LineSegs1[i].Intersect(LineSegs2[j], out ptIntersect, false))
                    {
                        i = 4;
                        break;
                    }
                }
            }
            if (!bOverlaps)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (bOverlaps = poly2.IsPointInside(poly1[i]))
                        break;
                }
            }
            if (!bOverlaps)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (bOverlaps = poly1.IsPointInside(poly2[i]))
                        break;
                }
            }
            return bOverlaps;
        }
        /// <summary>
        /// Uses 0.0001 as the default area tolerance.
        /// </summary>
        public bool Intersects(Polygon4 other, FRect boundsThis, FRect boundsOther)
        {
            return Intersects(other, boundsThis, boundsOther, 0.0001f);
        }
        /// <summary>
        /// Cheap rejection first: if the bounding rectangles do not overlap, no clipping is done.
        /// </summary>
        public bool Intersects(Polygon4 other, FRect boundsThis, FRect boundsOther, float tolerance)
        {
            bool intersects = false;
            FRect intersectRect = new FRect();

            if (intersectRect.IntersectRect(boundsThis, boundsOther))
            {
                float width = intersectRect.Width();
                float height = intersectRect.Height();
                // Because of the FP imprecision during the clipping,
                //   the area should be slightly bigger than the normal tolerance.
                float area = tolerance;
                LineEq leftLine = new LineEq(ptPolygon[0], ptPolygon[1]);
                LineEq otherLeftLine = new LineEq(other.ptPolygon[0], other.ptPolygon[1]);
                float shortArgDist = 0.001f * Math.Max(width, height); // this is from the area calculation below

                if (!leftLine.IsParallel(otherLeftLine) && tolerance < shortArgDist)
                {
                    area = shortArgDist;
                }

                // Only then are both polygons clipped as convex shapes. An overlap needs at least
                // three points and an area above tolerance; the enlarged threshold is not used for
                // this second test.
                if (width * height > area)
                {
                    PolygonN polyOne = new PolygonN(4, this.ptPolygon);
                    PolygonN polyTwo = new PolygonN(4, other.ptPolygon);
                    PolygonN polyOverlap = polyOne.ClipConvexToConvex(polyTwo);
                    intersects = polyOverlap.NumPoints >= 3 && polyOverlap.Area() > tolerance;
                }
            }

            return intersects;
        }
        public void Thin(float thinTo, int fixedSide)
        {
            LineEq lineTop = new LineEq(ptPolygon[0], ptPolygon[1]);
            float width = lineTop.Distance(ptPolygon[2]);  // Current width
            if (thinTo != width)
            {
                switch (fixedSide)
                {
                    default: return;
                    #region "Fixed Side == 0"
                    case 0:
                        LineEq lineBottom = new LineEq(ptPolygon[1], ptPolygon[0]);
                        LineEq line23 = new LineEq(ptPolygon[2], ptPolygon[3]);
                        // The centre line keeps lineBottom's A and B and averages the C terms of
                        // the two long-side lines. line1 lies half the width out from it and line2
                        // lies thinTo further on; vertices 2 and 3 go on line1 and vertices 0 and
                        // 1 on line2, so one long side keeps its position.
                        LineEq centrelineTop = new LineEq(lineBottom.A, lineBottom.B, (lineBottom.C + line23.C) / 2.0f);
                        LineEq line1 = centrelineTop.ParallelDis(-width / 2.0f);
                        LineEq line2 = line1.ParallelDis(thinTo);
                        LineEq line01 = new LineEq(ptPolygon[0], ptPolygon[3]);
                        LineEq line12 = new LineEq(ptPolygon[1], ptPolygon[2]);
                        ptPolygon[0] = line2.Intersect(line01);
                        ptPolygon[1] = line2.Intersect(line12);
                        ptPolygon[2] = line1.Intersect(line12);
                        ptPolygon[3] = line1.Intersect(line01);
                        break;
                    #endregion "Fixed Side == 0"
                    #region "Fixed Side == 1"
                    case 1:
                        LineEq lineCentre = new LineEq(ptPolygon[1], ptPolygon[0]);
                        LineEq lineOppCentre = new LineEq(ptPolygon[2], ptPolygon[3]);
                        // Same as case 0 with the offsets mirrored (+width/2, then -thinTo), and
                        // vertices 0 and 1 placed on the first line, so the other long side is the
                        // one kept.
                        LineEq lineCentre01 = new LineEq(lineCentre.A, lineCentre.B, (lineCentre.C + lineOppCentre.C) / 2.0f);
                        LineEq lineTry2 = lineCentre01.ParallelDis(width / 2.0f);
                        LineEq lineTry3 = lineTry2.ParallelDis(-thinTo);
                        LineEq lineTry1 = new LineEq(ptPolygon[0], ptPolygon[3]);
                        LineEq lineTry4 = new LineEq(ptPolygon[1], ptPolygon[2]);
                        ptPolygon[0] = lineTry2.Intersect(lineTry1);
                        ptPolygon[1] = lineTry2.Intersect(lineTry4);
                        ptPolygon[2] = lineTry3.Intersect(lineTry4);
                        ptPolygon[3] = lineTry3.Intersect(lineTry1);
                        break;
                    #endregion "Fixed Side == 1"
                    #region "Fixed Side == 2"
                    case 2:
                        LineEq lineCentreSide = new LineEq(ptPolygon[1], ptPolygon[0]);
                        LineEq lineOppCentreSide = new LineEq(ptPolygon[2], ptPolygon[3]);
                        // Both long sides move symmetrically, each thinTo/2 from the centre line.
                        // Example: width 10 and thinTo 6 move each side 2 toward the centre, while
                        // cases 0 and 1 move one side by 4.
                        LineEq lineCentreSide12 = new LineEq(lineOppCentreSide.A, lineOppCentreSide.B, (lineOppCentreSide.C + lineCentreSide.C) / 2.0f);
                        LineEq lineHalfSide1 = lineCentreSide12.ParallelDis(-thinTo / 2.0f);
                        LineEq lineFullSide2 = lineCentreSide12.ParallelDis(thinTo / 2.0f);
                        LineEq lineFullSide01 = new LineEq(ptPolygon[0], ptPolygon[3]);
                        LineEq lineFullSide23 = new LineEq(ptPolygon[1], ptPolygon[2]);
                        ptPolygon[0] = lineFullSide2.Intersect(lineFullSide01);
                        ptPolygon[1] = lineFullSide2.Intersect(lineFullSide23);
                        ptPolygon[2] = lineHalfSide1.Intersect(lineFullSide23);
                        ptPolygon[3] = lineHalfSide1.Intersect(lineFullSide01);
                        break;
                        #endregion "Fixed Side == 2"
                }
            }
        }
        /// <summary>
        /// True when LineEq.Evaluate for the line through vertices 0 and 1 is positive at vertex 2;
        /// a zero value, as for a degenerate polygon, gives false.
        /// </summary>
        public bool IsClockwise()
        {
            LineEq line = new LineEq(ptPolygon[0], ptPolygon[1]);
            return line.Evaluate(ptPolygon[2]) > 0;
        }
        /// <summary>
        /// Rotates about vertex 0, so that vertex stays where it is.
        /// </summary>
        public void Rotate(float angle)
        {
            FPoint origin = ptPolygon[0];

            Rotate(angle, origin);
        }

        /// <summary>
        /// The angle is in radians. Each vertex is shifted into coordinates relative to origin,
        /// turned by x' = x cos + y sin and y' = -x sin + y cos, and shifted back. Example: an
        /// angle of π/2 takes a relative point (1,0) to (0,-1), so positive angles turn clockwise
        /// when y points up.
        /// </summary>
        public void Rotate(float angle, FPoint origin)
        {
            double c = Math.Cos(angle);
            double s = Math.Sin(angle);
            int i;

            for (i = 0; i < 4; i++)
            {
                ptPolygon[i] -= origin;

                float x = (float)(ptPolygon[i].X * c + ptPolygon[i].Y * s);
                float y = (float)((-ptPolygon[i].X) * s + ptPolygon[i].Y * c);

                ptPolygon[i] = new FPoint(x, y) + origin;
            }
        }
        /// <summary>
        /// Moves one end along the direction of side 0-1. Example: with side 0-1 along +x and
        /// distance 5, START moves vertices 0 and 3 by (-5,0) and END moves vertices 1 and 2 by
        /// (+5,0); a negative distance shortens. Vertices 3 and 2 move along side 0-1's direction,
        /// not along their own side.
        /// </summary>
        public void ExtendEnd(float distance, EndType end)
        {
            double alpha = Math.Atan2(ptPolygon[1].Y - ptPolygon[0].Y, ptPolygon[1].X - ptPolygon[0].X);
            float x = (float)(distance * Math.Cos(alpha));
            float y = (float)(distance * Math.Sin(alpha));
            switch (end)
            {
                case EndType.START:
                    ptPolygon[0] = ptPolygon[0].Translation(-x, -y);
                    ptPolygon[3] = ptPolygon[3].Translation(-x, -y);
                    break;
                case EndType.END:
                    ptPolygon[1] = ptPolygon[1].Translation(x, y);
                    ptPolygon[2] = ptPolygon[2].Translation(x, y);
                    break;
            }

        }
        /// <summary>
        /// Offsets along the direction from vertex 0 to vertex 3: Left moves vertices 0 and 1 back
        /// along it and Right moves 2 and 3 forward. Start and End pass the same distance to
        /// ExtendEnd, which uses side 0-1's direction instead.
        /// </summary>
        public void ExtendSide(float distance, SideType side)
        {
            double alpha = Math.Atan2(ptPolygon[3].Y - ptPolygon[0].Y, ptPolygon[3].X - ptPolygon[0].X);
            float x = (float)(distance * Math.Cos(alpha));
            float y = (float)(distance * Math.Sin(alpha));
            switch (side)
            {
                default: return;
                case SideType.Left:
                    ptPolygon[0] = ptPolygon[0].Translation(-x, -y);
                    ptPolygon[1] = ptPolygon[1].Translation(-x, -y);
                    break;
                case SideType.Right:
                    ptPolygon[2] = ptPolygon[2].Translation(x, y);
                    ptPolygon[3] = ptPolygon[3].Translation(x, y);
                    break;
                case SideType.Start:
                    ExtendEnd(distance, EndType.START);
                    break;
                case SideType.End:
                    ExtendEnd(distance, EndType.END);
                    break;
            }
        }
        /// <summary>
        /// Cuts the chosen end at intersectLine, but each long side moves only if its crossing lies
        /// on the current segment. The two sides therefore update independently, and one may stay
        /// unchanged. START moves vertices 0 and 3, END moves 1 and 2, and the result is true if
        /// either moved.
        /// </summary>
        public bool ChopAt(LineEq intersectLine, EndType end)
        {
            bool updated = false;

            LineEq leftSide = new LineEq(ptPolygon[0], ptPolygon[1]);
            LineEq rightSide = new LineEq(ptPolygon[2], ptPolygon[3]);
            FPoint leftPt = intersectLine.Intersect(leftSide);
            FPoint rightPt = intersectLine.Intersect(rightSide);
            if (end == EndType.START)
            {

                if (new LineSeg(ptPolygon[0], ptPolygon[1]).PointOn(leftPt))
                {
                    ptPolygon[0] = leftPt;
                    updated = true;
                }
                if (new LineSeg(ptPolygon[2], ptPolygon[3]).PointOn(rightPt))
                {
                    ptPolygon[3] = rightPt;
                    updated = true;
                }
            }
            else
            {

                if (new LineSeg(ptPolygon[0], ptPolygon[1]).PointOn(leftPt))
                {
                    ptPolygon[1] = leftPt;
                    updated = true;
                }
                if (new LineSeg(ptPolygon[2], ptPolygon[3]).PointOn(rightPt))
                {
                    ptPolygon[2] = rightPt;
                    updated = true;
                }
            }
            return updated;
        }
        public bool TrimEndToLine(LineEq intersectLine, EndType end)
        {
            bool updated = false;
            LineEq leftSide = new LineEq(ptPolygon[0], ptPolygon[1]);
            LineEq rightSide = new LineEq(ptPolygon[2], ptPolygon[3]);
            FPoint leftPt;
            if (intersectLine.Intersect(leftSide, out leftPt))
            {
                FPoint rightPt = intersectLine.Intersect(rightSide);
                if (end == EndType.START)
                {
                    ptPolygon[0] = leftPt;
                    ptPolygon[3] = rightPt;
                }
                else
                {
                    ptPolygon[1] = leftPt;
                    ptPolygon[2] = rightPt;
                }
                updated = true;
            }

            return updated;
        }
        /// <summary>
        /// Picks whichever vertex at the chosen end is farther from the midpoint of the opposite
        /// end; a tie picks the second (3 for START, 2 for END). Example: for START with vertices 1
        /// and 2 at (10,0) and (10,2), the midpoint is (10,1); vertex 0 at (0,0) scores 101 and
        /// vertex 3 at (1,2) scores 82, so the result is 0. Any other value returns 0.
        /// </summary>
        public int EndPoint(EndType end)
        {
            FPoint midPoint;
            int pointIndex = 0;
            switch (end)
            {
                case EndType.START:
                    midPoint = (ptPolygon[1] + ptPolygon[2]) / 2.0f;
                    pointIndex = midPoint.DistanceSq(ptPolygon[0]) > midPoint.DistanceSq(ptPolygon[3]) ? 0 : 3;
                    break;
                case EndType.END:
                    midPoint = (ptPolygon[0] + ptPolygon[3]) / 2.0f;
                    pointIndex = midPoint.DistanceSq(ptPolygon[1]) > midPoint.DistanceSq(ptPolygon[2]) ? 1 : 2;
                    break;
            }
            return pointIndex;
        }
        /// <summary>
        /// Mean of the four vertices; for a parallelogram this is where the diagonals cross.
        /// </summary>
        public FPoint Centre()
        {
            return (ptPolygon[0] + ptPolygon[1] + ptPolygon[2] + ptPolygon[3]) / 4.0f;
        }
        /// <summary>
        /// Left and Bottom return the smallest x and y over all four vertices, Right and Top the
        /// largest, so Top is the greatest y.
        /// </summary>
        public float Left()
        {
            return Math.Min(Math.Min(ptPolygon[0].X, ptPolygon[1].X), Math.Min(ptPolygon[2].X, ptPolygon[3].X));
        }
        public float Right()
        {
            return Math.Max(Math.Max(ptPolygon[0].X, ptPolygon[1].X), Math.Max(ptPolygon[2].X, ptPolygon[3].X));
        }
        public float Top()
        {
            return Math.Max(Math.Max(ptPolygon[0].Y, ptPolygon[1].Y), Math.Max(ptPolygon[2].Y, ptPolygon[3].Y));
        }
        public float Bottom()
        {
            return Math.Min(Math.Min(ptPolygon[0].Y, ptPolygon[1].Y), Math.Min(ptPolygon[2].Y, ptPolygon[3].Y));
        }
        /// <summary>
        /// Delegates to FPoint.Sign between vertices 0 and 1; Angle uses the same test to choose
        /// the direction of that side.
        /// </summary>
        public int Sign()
        {
            return ptPolygon[0].Sign(ptPolygon[1]);
        }
        /// <summary>
        /// Returns the direction of side 0-1 in radians, taken from 0 to 1 when Sign is positive
        /// and from 1 to 0 otherwise.
        /// </summary>
        public float Angle()
        {
            float angle = 0.0f;
            FPoint pt1 = ptPolygon[0];
            FPoint pt2 = ptPolygon[1];
            if (pt1.Sign(pt2) > 0)
            {
                angle = (float)Math.Atan2(pt2.Y - pt1.Y, pt2.X - pt1.X);
            }
            else
            {
                angle = (float)Math.Atan2(pt1.Y - pt2.Y, pt1.X - pt2.X);
            }

            // Results within 0.02 radians of 0, π/2, π or 2π snap to that value; for example, 3.13
            // snaps to π. Angles near -π/2 or -π are returned as computed.
            float EPSILON = 0.02f;
            float TWO_PI = 2.0f * (float)Math.PI;
            if (angle >= -EPSILON && angle <= EPSILON)
                angle = 0;
            else if (angle >= ((float)Math.PI - EPSILON) && angle <= ((float)Math.PI + EPSILON))
                angle = (float)Math.PI;
            else if (angle >= ((float)Math.PI / 2.0 - EPSILON) && angle <= ((float)Math.PI / 2.0 + EPSILON))
                angle = (float)Math.PI / 2.0f;
            else if (angle >= (TWO_PI - EPSILON) && angle <= (TWO_PI + EPSILON))
                angle = TWO_PI;

            return angle;
        }
        /// <summary>
        /// Starts from vertex 0 and widens with the other three. Since left never exceeds right, a
        /// single else-if suffices for each axis. The smallest y is kept in top and the largest in
        /// bot, and the FRect constructor receives them as left, bot, right, top.
        /// </summary>
        public FRect BoundsRect()
        {
            float left = ptPolygon[0].X;
            float right = left;
            float top = ptPolygon[0].Y;
            float bot = top;
            for (int i = 1; i < 4; i++)
            {
                FPoint pt = ptPolygon[i];
                if (pt.X < left)
                    left = pt.X;
                else if (pt.X > right)
                    right = pt.X;
                if (pt.Y < top)
                    top = pt.Y;
                else if (pt.Y > bot)
                    bot = pt.Y;
            }
            return new FRect(left, bot, right, top);
        }
        public bool Intersects(Polygon4 other)
        {
            return Intersects(other, 0.0001f);
        }
        /// <summary>
        /// Builds both bounding rectangles and defers to the four-argument Intersects; the
        /// one-argument overload uses 0.0001.
        /// </summary>
        public bool Intersects(Polygon4 other, float fTolerance)
        {
            FRect boundsThis = BoundsRect();
            FRect boundsOther = other.BoundsRect();
            return this.Intersects(other, boundsThis, boundsOther, fTolerance);
        }
        /// <summary>
        /// Mirrors x about revlength/2; for example, revlength 100 turns x 30 into 70. Vertex order
        /// is kept, so the polygon's winding flips; ReverseYPoints does the same for y.
        /// </summary>
        public void ReverseXPoints(float revlength)
        {
            ptPolygon[0] = new FPoint(revlength - ptPolygon[0].X, ptPolygon[0].Y);
            ptPolygon[1] = new FPoint(revlength - ptPolygon[1].X, ptPolygon[1].Y);
            ptPolygon[2] = new FPoint(revlength - ptPolygon[2].X, ptPolygon[2].Y);
            ptPolygon[3] = new FPoint(revlength - ptPolygon[3].X, ptPolygon[3].Y);
        }
        public void ReverseYPoints(float revlength)
        {
            ptPolygon[0] = new FPoint(ptPolygon[0].X, revlength - ptPolygon[0].Y);
            ptPolygon[1] = new FPoint(ptPolygon[1].X, revlength - ptPolygon[1].Y);
            ptPolygon[2] = new FPoint(ptPolygon[2].X, revlength - ptPolygon[2].Y);
            ptPolygon[3] = new FPoint(ptPolygon[3].X, revlength - ptPolygon[3].Y);
        }
        /// <summary>
        /// Zero for points that pass IsPointInside, which includes products of 0; otherwise the
        /// smallest squared distance from the point to the four edge segments. Distance takes the
        /// square root of this value.
        /// </summary>
        public float DistanceSq(FPoint point)
        {
            if (IsPointInside(point))
                return 0.0f;
            float t = LineSeg.DistanceSq(ptPolygon[0], ptPolygon[1], point);
            float b = LineSeg.DistanceSq(ptPolygon[1], ptPolygon[2], point);
            float l = LineSeg.DistanceSq(ptPolygon[2], ptPolygon[3], point);
            float r = LineSeg.DistanceSq(ptPolygon[3], ptPolygon[0], point);
            return Math.Min(Math.Min(t, b), Math.Min(l, r));
        }
        public float Distance(FPoint point)
        {
            return (float)Math.Sqrt((double)DistanceSq(point));
        }
        /// <summary>
        /// The defaults are bNotTouch true and bTestOnly false, so the segment is shortened in
        /// place.
        /// </summary>
        public bool TrimLineSeg(LineSeg segLine)
        {
            return TrimLineSeg(segLine, true);
        }
        public bool TrimLineSeg(LineSeg segLine, bool bNotTouch)
        {
            return TrimLineSeg(segLine, bNotTouch, false);
        }
        public bool TrimLineSeg(LineSeg segLine, bool bNotTouch, bool bTestOnly)
        {
            //The intersect function used is with same coincident point excluded.
            if (IsPointOnOrInside(segLine[0], false))
                return false;
            // Keeps segLine[0] and pulls segLine[1] back to the boundary; the method already
            // returned false if segLine[0] is on or inside the polygon. Edges are tried in the
            // order 0-1, 2-3, 0-3, 1-2, each hit becomes the new end, and later tests run against
            // the already shortened segment. With bTestOnly the segment is left unchanged and only
            // whether any edge was hit is returned.
            bool bIsCut = false;
            FPoint ptIntersect;
            LineSeg polyLine = new LineSeg(ptPolygon[0], ptPolygon[1]);
            // The pair 0-1 and 2-3 is skipped when segLine is parallel to edge 0-1; the pair 0-3
            // and 1-2 is skipped when segLine is parallel to edge 0-3.
            if (!polyLine.IsParallel(segLine))
            {
                if (polyLine.Intersect(segLine, out ptIntersect, bNotTouch))
                {
                    bIsCut = true;
                    if (!bTestOnly)
                        segLine[1] = ptIntersect;
                }
                polyLine = new LineSeg(ptPolygon[2], ptPolygon[3]);
                if (polyLine.Intersect(segLine, out ptIntersect, bNotTouch))
                {
                    bIsCut = true;
                    if (!bTestOnly)
                        segLine[1] = ptIntersect;
                }
            }
            polyLine = new LineSeg(ptPolygon[0], ptPolygon[3]);
            if (!polyLine.IsParallel(segLine))
            {
                if (polyLine.Intersect(segLine, out ptIntersect, bNotTouch))
                {
                    bIsCut = true;
                    if (!bTestOnly)
                        segLine[1] = ptIntersect;
                }
                polyLine = new LineSeg(ptPolygon[1], ptPolygon[2]);
                if (polyLine.Intersect(segLine, out ptIntersect, bNotTouch))
                {
                    bIsCut = true;
                    if (!bTestOnly)
                        segLine[1] = ptIntersect;
                }
            }
            return bIsCut;
        }
        /// <summary>
        /// Uses the same side-pair test as IsPointInside. With bInside true a product of 0 is
        /// rejected, so only a product of -1 on both pairs passes; with bInside false a product of
        /// 0 passes as well.
        /// </summary>
        public bool IsPointOnOrInside(FPoint pt, bool bInside)
        {
            int iat = new LineSeg(ptPolygon[0], ptPolygon[1]).WhichSide(pt);
            int iab = new LineSeg(ptPolygon[3], ptPolygon[2]).WhichSide(pt);
            int i;
			i = iat * iab;
            if (((!bInside) && (i == 0)) || (i == -1))
            {
                int ial = new LineSeg(ptPolygon[0], ptPolygon[3]).WhichSide(pt);
                int iar = new LineSeg(ptPolygon[1], ptPolygon[2]).WhichSide(pt);
                i = ial * iar;
                if (((!bInside) && (i == 0)) || (i == -1))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Works for any vertex count. For each edge it takes the cross product of the edge's unit
        /// direction with the vector to pt, which gives pt's signed distance from the edge line,
        /// and requires every clear sign to match the first clear one. Distances within tol count
        /// as neither side, so points up to tol outside still pass, and edges no longer than tol
        /// are skipped.
        /// </summary>
        public bool IsPointNearOrInside(FPoint pt, float tolArg)
        {
            int nNumVertices = ptPolygon.Length;
            if (nNumVertices < 1)
            {
                return false;
            }

            // tol is made non-negative so that the length and side comparisons work with a
            // negative argument. The previous point starts at the last vertex, so the first edge
            // is the closing edge from the last vertex to vertex 0.
            double tol = Math.Abs(tolArg);

            // initial previous x/y as last pt in the array
            double fPointPrevX = (double)ptPolygon[nNumVertices - 1].X;
            double fPointPrevY = (double)ptPolygon[nNumVertices - 1].Y;

            // with first two non-coincident points, initialize booleans:
            // - whether the polygon is on Left (+) or Right (-) to specified point
            // - once initialized, bPolyIsOnLeftSideOfPt is set to whether polygon is on left or not
            bool bNeedToInitPolySide = true;  // polygon side not initialized
            bool bPolyIsOnLeftSideOfPt = false; // assume polygon is on the right

            // Loop thru points of the polygon
            for (int i = 0; i < nNumVertices; i++)
            {
                // keep track of the location of the previous point
                double fPointLastX = fPointPrevX;
                double fPointLastY = fPointPrevY;

                // set the coordinates of the test point
                fPointPrevX = (double)(ptPolygon[i].X);
                fPointPrevY = (double)(ptPolygon[i].Y);

                // output is undefined when points are coincident
                // determine the length of the line seg
                double fDeltaX = fPointPrevX - fPointLastX;
                double fDeltaY = fPointPrevY - fPointLastY;
                double fLen = Math.Sqrt(fDeltaX * fDeltaX + fDeltaY * fDeltaY);

                if (fLen <= tol)
                {
                    continue;
                }

                // get the vector of the point of input in relation prev point
                double fVectorPtX = pt.X - fPointLastX;
                double fVectorPtY = pt.Y - fPointLastY;

                // Get normalized vectors of the polygon vertex
                double fNormalVertexX = fDeltaX / fLen;
                double fNormalVertexY = fDeltaY / fLen;

                // get the cross product (k) to see whether the point is on right (-) or left (+) side of the vertex line
                double fCrossProdNZ = fVectorPtY * fNormalVertexX - fVectorPtX * fNormalVertexY;
                // Example with the square (0,0), (10,0), (10,10), (0,10) and pt (12,5): edge
                // (0,10)-(0,0) gives +12 and edge (0,0)-(10,0) gives +5, fixing the left side;
                // edge (10,0)-(10,10) then gives -2, so the method returns false. For pt (5,5)
                // every edge gives +5 and the result is true.
                if (fCrossProdNZ < -tol)
                {
                    // specified point is on the right of the polygon side
                    if (bNeedToInitPolySide)
                    {
                        // define the side of the polygon line
                        bPolyIsOnLeftSideOfPt = false; // it is on the right
                        bNeedToInitPolySide = false;   // done
                    }
                    else if (bPolyIsOnLeftSideOfPt)
                    {
                        // specified point contradicts to the previous establishment of which side the polygon is;
                        // that is, specified point is outside the polygon
                        return false;
                    }
                    // keep going
                }
                else if (fCrossProdNZ > tol)
                {
                    // specified point is on the left of the polygon side
                    if (bNeedToInitPolySide)
                    {
                        // define the side of the polygon line
                        bPolyIsOnLeftSideOfPt = true;  // it is on the left
                        bNeedToInitPolySide = false;   // done
                    }
                    else if (!bPolyIsOnLeftSideOfPt)
                    {
                        // specified point contradicts to the previous establishment of which side the polygon is;
                        // that is, specified point is outside the polygon
                        return false;
                    }
                    // keep going
                }
                else
                {
                    // keep going for the current polygon side, as its side is indeterminate
                }
            }

            // Also reached when every edge was within tol or skipped, as for a polygon collapsed
            // to a point.
            return true;

        }
        public bool Touches(Polygon4 other)
        {
            return true;
        }
        /// <summary>
        /// Returns the indices of the two vertices with the smallest x; with equal x the earlier
        /// index wins, because the comparison is strict. Example: x values 5, 1, 1, 7 give iPoint1
        /// = 1 and iPoint2 = 2.
        /// </summary>
        public void GetLeftPoints(out int iPoint1, out int iPoint2)
        {
            iPoint1 = iPoint2 = 0;
            float fLeft = float.MaxValue;
            for (int i1 = 0; i1 < 4; i1++)
            {
                if (ptPolygon[i1].X < fLeft)
                {
                    iPoint1 = i1;
                    fLeft = ptPolygon[i1].X;
                }
            }
            fLeft = float.MaxValue;
            for (int i1 = 0; i1 < 4; i1++)
            {
                if (i1 == iPoint1)
                    continue;
                if (ptPolygon[i1].X < fLeft)
                {
                    iPoint2 = i1;
                    fLeft = ptPolygon[i1].X;
                }
            }
        }
        /// <summary>
        /// Returns the edge from index to the next vertex, wrapping from 3 to 0; an index outside 0
        /// to 3 throws through the indexer.
        /// </summary>
        public LineSeg Side(int index)
        {
            int numPoints = 4;
            int p2i;
            if (index == numPoints - 1)
            {
                p2i = 0;
            }
            else
            {
                p2i = index + 1;
            }
            return new LineSeg(this[index], this[p2i]);
        }
        /// <summary>
        /// Mirrors GetLeftPoints for the two largest x values, with the same tie rule.
        /// </summary>
        public void GetRightPoints(out int iPoint1, out int iPoint2)
        {
            iPoint1 = iPoint2 = 0;
            float fRight = float.MinValue;
            for (int i1 = 0; i1 < 4; i1++)
            {
                if (ptPolygon[i1].X > fRight)
                {
                    iPoint1 = i1;
                    fRight = ptPolygon[i1].X;
                }
            }
            fRight = float.MinValue;
            for (int i1 = 0; i1 < 4; i1++)
            {
                if (i1 == iPoint1)
                    continue;
                if (ptPolygon[i1].X > fRight)
                {
                    iPoint2 = i1;
                    fRight = ptPolygon[i1].X;
                }
            }
        }
        /// <summary>
        /// Of the two leftmost vertices, returns the one with the larger y, or the second when the
        /// y values are equal; TopRight, BottomLeft and BottomRight follow the same pattern with
        /// the right pair or the smaller y.
        /// </summary>
        public FPoint TopLeft()
        {
            GetLeftPoints(out int i1, out int i2);
            if (ptPolygon[i1].Y > ptPolygon[i2].Y)
                return ptPolygon[i1];
            else
                return ptPolygon[i2];
        }
        public FPoint TopRight()
        {
            GetRightPoints(out int i1, out int i2);
            if (ptPolygon[i1].Y > ptPolygon[i2].Y)
                return ptPolygon[i1];
            else
                return ptPolygon[i2];
        }
        public FPoint BottomLeft()
        {
            GetLeftPoints(out int i1, out int i2);
            if (ptPolygon[i1].Y < ptPolygon[i2].Y)
                return ptPolygon[i1];
            else
                return ptPolygon[i2];
        }
        public FPoint BottomRight()
        {
            GetRightPoints(out int i1, out int i2);
            if (ptPolygon[i1].Y < ptPolygon[i2].Y)
                return ptPolygon[i1];
            else
                return ptPolygon[i2];
        }
        /// <summary>
        /// Reverses the vertex order in place (0,1,2,3 becomes 3,2,1,0), which flips the winding
        /// and changes which vertices the Start, End, Left and Right rules select.
        /// </summary>
        public void Reverse()
        {
            Array.Reverse(this.ptPolygon);
        }
        /// <summary>
        /// Rotates the vertex order, without reflecting it, so that vertex 0 becomes the end of a
        /// shortest edge. First the shortest squared edge length is found. Edges within 0.001 of
        /// it, in squared units, are candidates, and the one whose start vertex is nearest pt wins;
        /// its end vertex becomes index 0.
        /// </summary>
        public void Normalize(FPoint pt)
        {
            int numPoints = 4;

            float fMin = float.MaxValue;
            float fMinDist = float.MaxValue;
            for (int i = 0; i < numPoints; i++)
            {
                int iNext = (i < numPoints - 1) ? i + 1 : 0;
                float fDist = ptPolygon[i].DistanceSq(ptPolygon[iNext]);
                if (fDist < fMin)
                    fMin = fDist;
            }

            // Example: (0,0), (10,0), (10,2), (0,2) has shortest edges 1-2 and 3-0, each 4. For pt
            // (9,1), vertex 1 is nearer (2 against 82), so iR becomes 2 and the new order is old
            // 2, 3, 0, 1; for pt (1,1), edge 3-0 wins and the order stays the same.
            int iR = -1;
            for (int i = 0; i < numPoints; i++)
            {
                int iNext = (i < numPoints - 1) ? i + 1 : 0;
                float fDist = ptPolygon[i].DistanceSq(ptPolygon[iNext]);
                if (Math.Abs(fDist - fMin) < 0.001f)
                {
                    float fPtToS2 = ptPolygon[i].DistanceSq(pt);
                    if (fPtToS2 < fMinDist)
                    {
                        fMinDist = fPtToS2;
                        iR = iNext;
                    }
                }
            }
            // Copies into a temporary array first, so the rotation never reads a vertex it has
            // already overwritten.
            FPoint[] pts = new FPoint[numPoints];
            for (int i = 0; i < numPoints; i++)
            {
                int ii = (i + iR) % numPoints;
                pts[i] = ptPolygon[ii];
            }
            for (int i = 0; i < numPoints; i++)
            {
                ptPolygon[i] = pts[i];
            }
        }
        public bool IsPointAPolyPoint(FPoint point)
        {
            return IsPointAPolyPoint(point, 0.001f);
        }
        /// <summary>
        /// True when any vertex equals point within fTol according to FPoint.Equal; the
        /// one-argument overload uses 0.001.
        /// </summary>
        public bool IsPointAPolyPoint(FPoint point, float fTol)
        {
            bool bFound = false;
            for (int i = 0; i < 4; i++)
            {
                if (ptPolygon[i].Equal(point, fTol))
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }
        public int IndexOfClosestPoint(FPoint point)
        {
            FPointArray polyPoints = new FPointArray(this);
            int iPoint = polyPoints.IndexOfClosestPoint(point);
            return iPoint;
        }
        /// <summary>
        /// Moves the two vertices of the named side to where intersectLine crosses the lines of the
        /// two adjoining sides. Start and End use the Left (0-1) and Right (2-3) lines; Left and
        /// Right use the Start (0-3) and End (1-2) lines. Only the crossing with line1 is checked;
        /// the crossing with line2 is used as returned. Start sets vertices 0 and 3, End 1 and 2,
        /// Left 0 and 1, Right 3 and 2.
        /// </summary>
        public bool TrimSideToLine(LineEq intersectLine, SideType side)
        {
            bool updated = false;
            LineEq line1, line2;
            if ((side == SideType.End) || (side == SideType.Start))
            {
                line1 = new LineEq(this.GetSideSegment(SideType.Left));
                line2 = new LineEq(this.GetSideSegment(SideType.Right));
            }
            else
            {
                line1 = new LineEq(this.GetSideSegment(SideType.Start));
                line2 = new LineEq(this.GetSideSegment(SideType.End));
            }
            FPoint pt1;
            if (intersectLine.Intersect(line1, out pt1))
            {
                FPoint pt2 = intersectLine.Intersect(line2);
                switch (side)
                {
                    case SideType.Start:
                        ptPolygon[0] = pt1;
                        ptPolygon[3] = pt2;
                        break;
                    case SideType.End:
                        ptPolygon[1] = pt1;
                        ptPolygon[2] = pt2;
                        break;
                    case SideType.Left:
                        ptPolygon[0] = pt1;
                        ptPolygon[1] = pt2;
                        break;
                    case SideType.Right:
                        ptPolygon[3] = pt1;
                        ptPolygon[2] = pt2;
                        break;
                }
                updated = true;
            }

            return updated;
        }
        /// <summary>
        /// Uses the enum values as indices, so sides are tried in the order Left, End, Right,
        /// Start, and on equal distances the earliest side wins.
        /// </summary>
        public Polygon4.SideType FindClosestSideToPoint(FPoint point)
        {
            LineSeg[] lines = new LineSeg[4];
            lines[(int)SideType.Left] = this.GetSideSegment(SideType.Left);
            lines[(int)SideType.End] = this.GetSideSegment(SideType.End);
            lines[(int)SideType.Right] = this.GetSideSegment(SideType.Right);
            lines[(int)SideType.Start] = this.GetSideSegment(SideType.Start);
            SideType side = SideType.Left;
            float distSqr = lines[(int)side].DistanceSq(point);
            for (int i = 1; i < 4; i++)
            {
                float d2 = lines[i].DistanceSq(point);
                if (d2 < distSqr)
                {
                    side = (SideType)i;
                    distSqr = d2;
                }
            }
            return side;
        }

        /// <summary>
        /// Right is served by the default branch as the segment from vertex 2 to 3; a value outside
        /// the enum also gets that segment.
        /// </summary>
        public LineSeg GetSideSegment(SideType side)
        {
            switch (side)
            {
                case SideType.Start:
                    return new LineSeg(this[0], this[3]);
                case SideType.End:
                    return new LineSeg(this[1], this[2]);
                case SideType.Left:
                    return new LineSeg(this[0], this[1]);
                default:
                    return new LineSeg(this[2], this[3]);
            }
        }

        /// <summary>
        /// Reflects through PolygonN and copies back the first four points. The result comes from
        /// the parameterless constructor, so it gets Units.ToleranceDistance rather than this
        /// instance's tolerance.
        /// </summary>
        public Polygon4 Reflect(LineEq line)
        {
            PolygonN polyN = new PolygonN(this);
            PolygonN reflectN = polyN.Reflect(line);
            Polygon4 reflect = new Polygon4();

            for (int pointIndex = 0; pointIndex < 4; pointIndex++)
            {
                reflect[pointIndex] = reflectN[pointIndex];
            }

            return reflect;
        }
        private string DebugDisplayString
        {
            get { return ToString(); }
        }
        /// <summary>
        /// Builds each vertex's FPoint text in parentheses, separated by commas, in index order;
        /// each access to Points builds a fresh copy of the array.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            bool first = true;
            for (int n = 0; n < 4; ++n)
            {
                if (first)
                {
                    sb.AppendFormat("({0})", Points[n].ToString());
                    first = false;
                }
                else
                {
                    sb.AppendFormat(", ({0})", Points[n].ToString());
                }
            }

            return (sb.ToString());
        }

        /// <summary>
        /// True when every vertex of this polygon passes otherPolygon.IsPointNearOrInside with
        /// tolArg; the first failure returns false.
        /// </summary>
        public bool AreAllPointsNearOrInside(Polygon4 otherPolygon, float tolArg)
        {
            foreach (var point in this.Points)
            {
                if (!otherPolygon.IsPointNearOrInside(point, tolArg))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Converts both polygons to PolygonN and returns their CompareShape result unchanged.
        /// </summary>
        public int CompareShape(Polygon4 other)
        {
            PolygonN thisPolygon = new PolygonN(this);
            PolygonN otherPolygon = new PolygonN(other);
            int iComparison = thisPolygon.CompareShape(otherPolygon);
            return iComparison;
        }
        #endregion
    }
}
