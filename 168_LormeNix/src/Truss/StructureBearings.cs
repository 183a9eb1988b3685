/*
 * Holds a truss's list of bearings and compares it with another structure's bearings, recording
 * each kind of mismatch as a flag in a DifferenceStatusBearingEnum. AreSame checks the counts,
 * sorts both lists in place so bearings pair up by index, shifts the other structure's coordinates
 * by a profile offset, and then tests connection type, release state, location and, on request,
 * support details for each pair. IsStructurallySame then tolerates certain size and release
 * differences. The list is created on demand by the Bearings getter and stored as null before
 * serialization when empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Truss;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.ModeledTruss;
using LormeNix.Bearings;

namespace LormeNix.Truss
{
    [Serializable()]
    public class StructureBearings : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Can be null after deserialization or GetObjectData, so members go through the Bearings
        /// getter, which recreates it.
        /// </summary>
        private List<StructureBearing> bearings = new List<StructureBearing>();

        #region construction

        public StructureBearings()
        {
        }

        /// <summary>
        /// Fills the fields from the serialized data through SerializationHelper; an empty list
        /// arrives as null, as GetObjectData wrote it.
        /// </summary>
        public StructureBearings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion construction

        #region properties

        /// <summary>
        /// Returns the live list, so callers that add, remove or reorder through it change this
        /// object; the setter accepts any list, including null, which the next get replaces with an
        /// empty one.
        /// </summary>
        public List<StructureBearing> Bearings
        {
            get
            {
                if (bearings == null)
                {
                    bearings = new List<StructureBearing>();
                }

                return bearings;
            }

            set
            {
                bearings = value;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Calls the four-argument AreSame and then treats certain differences as structurally the
        /// same: release, width, length or size alone, and release together with width, length or
        /// both. For example Released | Width gives true, while Width | Length, or any set
        /// including Position, Count, ChordConnectionType or a support flag, stays false. Like
        /// AreSame, it sorts both bearing lists in place.
        /// </summary>
        public bool IsStructurallySame(StructureInformation structInfo, Point2D profileOffset, bool useNonLocationInfo)
        {
            DifferenceStatusBearingEnum differences;
            
            bool isSame = AreSame(structInfo , profileOffset , useNonLocationInfo, out differences);


            if ( isSame == false )
            {
                switch (differences)
                {
                    case DifferenceStatusBearingEnum.Released:
                    case DifferenceStatusBearingEnum.Width:
                    case DifferenceStatusBearingEnum.Released | DifferenceStatusBearingEnum.Width:
                    case DifferenceStatusBearingEnum.Length:
                    case DifferenceStatusBearingEnum.Released | DifferenceStatusBearingEnum.Length:
                    case DifferenceStatusBearingEnum.Size:
                    case (DifferenceStatusBearingEnum.Released | DifferenceStatusBearingEnum.Width | DifferenceStatusBearingEnum.Length):
                        isSame = true;
                        break;
                }
            }

            return isSame;
        }

        public bool AreSame(StructureInformation structInfo, Point2D profileOffset, bool useNonLocationInfo)
        {
            DifferenceStatusBearingEnum differences;

            return this.AreSame(structInfo, profileOffset, useNonLocationInfo, out differences);
        }

        /// <summary>
        /// Compares one bearing with its partner after subtracting offset from the partner's start
        /// and end, using the large-distance tolerance on each coordinate, and ORs flags into
        /// differences. If both ends match, nothing is added. For example, with matching starts and
        /// ends that agree in X but differ in Y, Length is added; ends that differ only in X add
        /// Width; ends that differ in both add Position.
        /// </summary>
        private void CheckBearingLocation(StructureBearing existing, StructureBearing checkBearing, Point2D offset, ref DifferenceStatusBearingEnum differences)
        {   
            Point2D thisStart = existing.Start;
            Point2D thisEnd = existing.End;
            Point2D checkStart = new Point2D(checkBearing.Start.X - offset.X, checkBearing.Start.Y - offset.Y);
            Point2D checkEnd = new Point2D(checkBearing.End.X - offset.X, checkBearing.End.Y - offset.Y);
            float largeDistance = Tolerance.LargeDistance;

            bool startXNearEqual = Tolerance.IsNearEqual(thisStart.X, checkStart.X, largeDistance);
            bool startYNearEqual = Tolerance.IsNearEqual(thisStart.Y, checkStart.Y, largeDistance);
            bool startNearEqual = startXNearEqual && startYNearEqual;

            bool endXNearEqual = Tolerance.IsNearEqual(thisEnd.X, checkEnd.X, largeDistance);
            bool endYNearEqual = Tolerance.IsNearEqual(thisEnd.Y, checkEnd.Y, largeDistance);
            bool endNearEqual = endXNearEqual && endYNearEqual;

            if (!startNearEqual || !endNearEqual)
            {
                // When only the end differs, an X match with a Y mismatch is Length, and an X
                // mismatch with a Y match is Width. If both X and Y differ at that end, it is
                // Position.
                if (startNearEqual && !endNearEqual)
                {
                    if (endXNearEqual && !endYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Length;
                    }

                    if (!endXNearEqual && !endYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Position;
                    }

                    if (!endXNearEqual && endYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Width;
                        return;
                    }
                }
                else if (!startNearEqual && endNearEqual)
                {
                    // Mirror of the end case: with only the start off, an X match marks Length, a
                    // miss in both coordinates marks Position and an X miss with a Y match marks
                    // Width.
                    if (startXNearEqual && !startYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Length;
                    }

                    if (!startXNearEqual && !startYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Position;
                    }

                    if (!startXNearEqual && startYNearEqual)
                    {
                        differences |= DifferenceStatusBearingEnum.Width;
                        return;
                    }
                }
                else
                {
                    // Both ends are off, so Position is always set; an axis-aligned rectangle is
                    // then built from each bearing's start and end as opposite corners.
                    differences |= DifferenceStatusBearingEnum.Position;

                    Polygon2D existingPoly = new Polygon2D();
                    existingPoly.Add(thisStart);
                    existingPoly.Add(new Point2D(thisStart.X, thisEnd.Y));
                    existingPoly.Add(thisEnd);
                    existingPoly.Add(new Point2D(thisEnd.X, thisStart.Y));
                    Polygon2D checkPoly = new Polygon2D();
                    checkPoly.Add(checkStart);
                    checkPoly.Add(new Point2D(checkStart.X, checkEnd.Y));
                    checkPoly.Add(checkEnd);
                    checkPoly.Add(new Point2D(checkEnd.X, checkStart.Y));

                    Polygon2D outs = new Polygon2D();
                    // Width and Length are compared only when iIntersectPolygons reports a
                    // positive count for the two rectangles; otherwise the pair keeps just the
                    // Position flag. The widths are the smallest X extent over each rectangle's
                    // sides and the lengths the smallest Y extent.
                    if (Polygon2DUtils.iIntersectPolygons(existingPoly, checkPoly, outs) > 0)
                    {
                        float minWidthExisting = existingPoly.Segments.Select(segment => Math.Abs(segment.Start.X - segment.End.X)).OrderBy(width => width).First();
                        float minWidthCheck = checkPoly.Segments.Select(segment => Math.Abs(segment.Start.X - segment.End.X)).OrderBy(length => length).First();
                        if (!Tolerance.IsNearEqual(minWidthExisting, minWidthCheck, largeDistance))
                        {
                            differences |= DifferenceStatusBearingEnum.Width;
                        }

                        float minLengthExisting = existingPoly.Segments.Select(segment => Math.Abs(segment.Start.Y - segment.End.Y)).OrderBy(length => length).First();
                        float minLengthCheck = checkPoly.Segments.Select(segment => Math.Abs(segment.Start.Y - segment.End.Y)).OrderBy(length => length).First();
                        if (!Tolerance.IsNearEqual(minLengthExisting, minLengthCheck, largeDistance))
                        {
                            differences |= DifferenceStatusBearingEnum.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts from Same and returns true only if no flag was added. A count mismatch sets
        /// differences to exactly Count and returns before any sorting or per-bearing checks.
        /// </summary>
        internal bool AreSame(StructureInformation structInfo, Point2D profileOffset, bool useNonLocationInfo, out DifferenceStatusBearingEnum differences)
        {            
            differences = DifferenceStatusBearingEnum.Same;
            StructureBearings structBearings = structInfo.StructureBearings;

            if (this.Bearings.Count != structBearings.Bearings.Count)
            {
                differences = DifferenceStatusBearingEnum.Count;
                return false;
            }

            // Sorts both lists in place, including the other structure's, so bearings at the same
            // index are paired; the new order remains after the call.
            this.Sort();
            structBearings.Sort();

            // The offset stays zero for descriptive trusses and for structures with floor zones.
            // Otherwise it is profileOffset minus the profile point adjustment: for (10, 2) and
            // (4, 2) it is (6, 0), so a partner bearing starting at (16, 0) is compared as (10,
            // 0).
            Point2D offset = new Point2D();
            if (structInfo.DescriptiveTruss == false &&
                structInfo.HasFloorZones == false)
            {
                offset = new Point2D(profileOffset.X - structInfo.StructureGeometry.ProfilePointAdjustment.X, profileOffset.Y - structInfo.StructureGeometry.ProfilePointAdjustment.Y);
            }

            for (int index = 0; index < this.Bearings.Count; index++)
            {
                if (Bearings[index].ChordConnectionType != structBearings.Bearings[index].ChordConnectionType)
                {
                    differences |= DifferenceStatusBearingEnum.ChordConnectionType;
                }

                if (Bearings[index].IsReleasedBearing != structBearings.Bearings[index].IsReleasedBearing)
                {
                    differences |= DifferenceStatusBearingEnum.Released;
                }

                this.CheckBearingLocation(this.Bearings[index], structBearings.Bearings[index], offset, ref differences);
            }

            // Support type, snap direction and supporting entity type are compared only when this
            // bearing's value is not ExistingOrNotSet, so that value on this side matches anything
            // on the other side, while the reverse does not hold. Connection angles are always
            // compared in this pass.
            if (useNonLocationInfo)
            {
                for (int index = 0; index < this.Bearings.Count; index++)
                {
                    if ((Bearings[index].SupportType != SupportType.ExistingOrNotSet) &&
                        (Bearings[index].SupportType != structBearings.Bearings[index].SupportType))
                    {
                        differences |= DifferenceStatusBearingEnum.SupportType;
                    }

                    if ((Bearings[index].SnapDirection != SnapDirection.ExistingOrNotSet) && 
                        (Bearings[index].SnapDirection != structBearings.Bearings[index].SnapDirection))
                    {
                        differences |= DifferenceStatusBearingEnum.SnapDirection;
                    }

                    if ((Bearings[index].SupportingEntityType != SupportingEntityType.ExistingOrNotSet) &&
                        (Bearings[index].SupportingEntityType != structBearings.Bearings[index].SupportingEntityType))
                    {
                        differences |= DifferenceStatusBearingEnum.SupportEntityType;
                    }

                    if (Bearings[index].AreConnectionAnglesEqual(structBearings.Bearings[index].ConnectionAngles) == false)
                    {
                        differences |= DifferenceStatusBearingEnum.ConnectionAngles;
                    }
                }
            }

            return (differences == DifferenceStatusBearingEnum.Same);
        }

        /// <summary>
        /// Puts every non-combined-chord bearing first and every combined-chord bearing after them,
        /// each group ordered by ascending MidX; the list object stays the same and only its
        /// contents are replaced.
        /// </summary>
        public void Sort()
        {
            List<StructureBearing> scratchBearingsNonCombined = new List<StructureBearing>();
            List<StructureBearing> scratchBearingsCombined = new List<StructureBearing>();

            foreach (StructureBearing bearing in Bearings)
            {
                //separte them out
                if (bearing.ChordConnectionType == TrussConnectionChordType.CombinedChord)
                {
                    scratchBearingsCombined.Add(bearing);
                }
                else
                {
                    scratchBearingsNonCombined.Add(bearing);
                }
            }

            //sort them based on x value
            SortX(scratchBearingsCombined);
            SortX(scratchBearingsNonCombined);

            //throw them back into the structbearings
            Bearings.Clear();

            foreach (StructureBearing sb in scratchBearingsNonCombined)
            {
                Bearings.Add(sb);
            }
            foreach (StructureBearing sb in scratchBearingsCombined)
            {
                Bearings.Add(sb);
            }           
        }

        /// <summary>
        /// Bubble sort with Count - 1 passes. It swaps only when the right MidX is strictly
        /// smaller, so bearings with equal MidX keep their order; an empty or single-item list is
        /// left as is.
        /// </summary>
        private void SortX(List<StructureBearing> bearings)
        {
            for (int iPass = 1; iPass < bearings.Count; iPass++)
            {
                for (int iIndex = 0; iIndex < bearings.Count - 1; iIndex++)
                {
                    if (bearings[iIndex + 1].MidX < bearings[iIndex].MidX)
                    {
                        StructureBearing b = bearings[iIndex];
                        bearings[iIndex] = bearings[iIndex + 1];
                        bearings[iIndex + 1] = b;
                    }
                }
            }
        }

        private Point2D ReversedPoint(Point2D point, float span)
        {
            return new Point2D(span - point.X, point.Y);
        }

        /// <summary>
        /// Mirrors every bearing about the span with x' = span - x, swapping start with end and
        /// contact start with contact end so that a start left of its end stays left of it. For
        /// span 100, a bearing from (10, 0) to (14, 0) becomes (86, 0) to (90, 0). The new list is
        /// reversed to keep the left-to-right order and replaces Bearings; with no bearings nothing
        /// changes.
        /// </summary>
        public void ReverseLeftRight(float span)
        {
            List<StructureBearing> newBearings = new List<StructureBearing>();
            foreach (var bearingData in Bearings)
            {
                var newBearing = new StructureBearing(ReversedPoint(bearingData.End, span),
                    ReversedPoint(bearingData.Start, span),
                    ReversedPoint(bearingData.ContactEnd, span),
                    ReversedPoint(bearingData.ContactStart, span),
                    bearingData.ChordConnectionType,
                    bearingData.SupportType,
                    bearingData.SnapDirection,
                    bearingData.SupportingEntityType,
                    bearingData.ID,
                    bearingData.ConnectingEntityName,
                    bearingData.ConnectingEntityIds,
                    bearingData.ConnectionAngles,
                    bearingData.IsReleasedBearing,
                    bearingData.IsReleasedAtWall);
                newBearings.Add(newBearing);
            }

            if (newBearings.Any())
            {
                newBearings.Reverse();
                Bearings = newBearings;
            }
        }

        /// <summary>
        /// Deferred: each bearing is converted with the offset only as the caller enumerates, and
        /// changing Bearings during the enumeration makes the list enumerator throw.
        /// </summary>
        public IEnumerable<StandaloneBearingData> StandaloneBearings(Point2D offset)
        {
            foreach (StructureBearing bearing in Bearings)
            {
                yield return bearing.StandaloneBearingData(offset);
            }
        }
        #endregion methods

        #region Copy
        /// <summary>
        /// Replaces this list's contents with the result of each source bearing's Copy. A null
        /// source, a source whose list field is null, or this object itself leaves the current
        /// bearings untouched; the source field is read directly so its getter does not create a
        /// list.
        /// </summary>
        public void Copy(StructureBearings from)
        {
            if (from == null || from.bearings == null || (ReferenceEquals(this, from)))
            {
                return;
            }

            else
            {
                this.Bearings.Clear();

                foreach (StructureBearing nubear in from.bearings)
                {
                    StructureBearing ownedBearing = nubear.Copy();
                    this.Bearings.Add(ownedBearing);
                }
            }

        }
        #endregion


        #region ISerializable members
        /// <summary>
        /// An empty list is stored as null before SerializationHelper writes the fields, which
        /// leaves this object's field null afterwards until the Bearings getter recreates it.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (bearings != null && bearings.Count == 0)
            {
                bearings = null;
            }
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion ISerializable members

    }
}
