namespace Daldaren.Utilities.RoofFascia
{
	using Daldaren.Entity;
	using Daldaren.Geometry;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;

	public static class RoofFasciaUtilities
	{
		/// <summary>
		/// Gets the fascia ref seg3d.
		/// </summary>
		/// <param name="startPt">start of the fascia ref seg3d</param>
		/// <param name="endPt">end of the fascia ref seg3d</param>
		/// <param name="manualInput">indicates whether the fascia ref seg is manually input</param>
		/// <returns>the line ref seg3d of fascia</returns>
		public static LineSeg3D GetFasciaReferenceSegment(IPlane plane, FPoint startPt, FPoint endPt, bool manualInput)
		{
			if (!plane.IsVertical && plane.Properties.Type == PlaneType.TrussSetPlane)
			{
				LineSeg refLineSeg = new LineSeg(startPt, endPt);
				LineSeg3D projectedFasciaLine = RoofFasciaUtilities.ProjectedFasciaLine(plane, refLineSeg);
				TrussSetGeometricLine roofLine;

				if (projectedFasciaLine != null && IsFasciaOnValidRoofLine(plane, projectedFasciaLine, manualInput, out roofLine))
				{
					return GetFasciaReferenceSegment(projectedFasciaLine, plane);
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the fascia segments. Note: We should compute fascia even if it has issues because we need to see the obvious mistakes.
		/// User can fix the issue by changing values
		/// </summary>
		/// <param name="plane">TrussSetPlane that the fascia lies on</param>
		/// <param name="roofFasciaWidth">fascia width</param>
		/// <param name="refLine">the line eq of the fascia</param>
		/// <param name="startTrimLine">trimline of the start point of the fascia</param>
		/// <param name="endTrimLine">trimline of the end point of the fascia</param>
		/// <param name="refLineSeg3D">the reference fascia line with known elevation on each end </param>
		/// <param name="startTrimLineSeg">fascia's start trim line</param>
		/// <param name="endTrimLineSeg">fascia's end trim line</param>
		/// <returns>valid or invalid fascia segments are found</returns>
		public static bool GetFasciaSegments(IPlane plane, float roofFasciaWidth, LineEq refLine, LineEq startTrimLine, LineEq endTrimLine, out LineSeg3D refLineSeg3D, out LineSeg startTrimLineSeg, out LineSeg endTrimLineSeg)
		{
			refLineSeg3D = null;
			startTrimLineSeg = endTrimLineSeg = null;
			FPoint ptStart, ptEnd;

			if (refLine.Intersect(startTrimLine, out ptStart) && refLine.Intersect(endTrimLine, out ptEnd))
			{
				// manualInput is false here, so the check for automatic creation applies.
				refLineSeg3D = GetFasciaReferenceSegment(plane, ptStart, ptEnd, false);

				if (refLineSeg3D != null)
				{
					// use cutplanepoly to make sure start and end pts of roof fascia are in the same order
					LineEq parRoofFacEq = new LineEq(GlobalGeometry.GetCounterClockwiseOverlapLnSeg(refLineSeg3D, plane.CutPlanePoly, true).ParallelVectorDis(roofFasciaWidth));
					FPoint ptFacStart, ptFacEnd;

					if (parRoofFacEq.Intersect(startTrimLine, out ptFacStart) && parRoofFacEq.Intersect(endTrimLine, out ptFacEnd))
					{
						// If the reference segment was reversed relative to the intersection
						// points, start and end are swapped so the trim segments follow its
						// direction.
						if (System.Math.Abs(refLineSeg3D.StartPoint.Point2D().Distance(ptStart)) < Units.ToleranceDistance)
						{
							startTrimLineSeg = new LineSeg(ptStart, ptFacStart);
							endTrimLineSeg = new LineSeg(ptEnd, ptFacEnd);
						}
						else
						{
							startTrimLineSeg = new LineSeg(ptEnd, ptFacEnd);
							endTrimLineSeg = new LineSeg(ptStart, ptFacStart);
						}

						// True means segments were built, even if the fascia has issues. False
						// leaves all the out values null.
						return true;
					}
				}
			}

			return false;
		}

		private static LineSeg3D GetFasciaReferenceSegment(LineSeg3D refLnSeg3D, IPlane plane)
		{
			LineSeg3D result;

			// The result set here is always replaced by one of the branches below.
			if (!plane.IsCut)
			{
				result = new LineSeg3D(refLnSeg3D);
			}

			// A horizontal line is clipped to the cut plane polygon and projected onto the plane.
			// Otherwise the ends are reordered so the lower Z comes first.
			if (refLnSeg3D.IsHorizontal())
			{
				result = GlobalGeometry.GetCounterClockwiseOverlapLnSeg(refLnSeg3D, plane.CutPlanePoly, false).GetProjected3DLineSeg(plane.PlaneEqn);
			}
			else
			{
				int firstPtIndex = 0;

				if (refLnSeg3D[0].Z < refLnSeg3D[1].Z)
				{
					firstPtIndex = 0;
				}
				else
				{
					firstPtIndex = 1;
				}

				int secondPtIndex = firstPtIndex == 0 ? 1 : 0;

				result = new LineSeg3D(refLnSeg3D[firstPtIndex], refLnSeg3D[secondPtIndex]);
			}

			return result;
		}

		/// <summary>
		/// Gets the projected fascia line
		/// </summary>
		/// <param name="plane">TrussSetPlane that in roof solid contains</param>
		/// <param name="inputLineSeg">input fascia line sec</param>
		/// <returns>LineSeg3D that is projected on the TrussSetPlane</returns>
		public static LineSeg3D ProjectedFasciaLine(IPlane plane, LineSeg inputLineSeg)
		{
			LineSeg3D projectedLine3d = null;

			// Returns null for a plane that is not complex, not a truss set plane, vertical, or
			// without geometric lines.
			if (!(plane is IComplexPlane complexPlane) ||
				plane.Properties.Type != PlaneType.TrussSetPlane ||
				plane.IsVertical ||
				complexPlane.GeometricLines.Count == 0)
			{
				return projectedLine3d;
			}

			// Choose a fascia line on the roof plane, if more than one fascia line on the roof plane, choose the closest one.
			float angle2Compare = float.MaxValue;
			int tplGeoIndex = 0;
			FPoint startPt, endPt;

			for (int j = 0; j < complexPlane.GeometricLines.Count; j++)
			{
				LineSeg projectedGemeoTpl = complexPlane.GeometricLines[j].Segment.GetProjectedTo2DLnSeg();
				// The angle is measured both ways and the smaller is kept, so the direction of the
				// roof line does not matter.
				float angleToTpLn1 = inputLineSeg.FindAngleToLine(projectedGemeoTpl);
				projectedGemeoTpl.SwapEnds();
				float angleToTpLn2 = inputLineSeg.FindAngleToLine(projectedGemeoTpl);

				if (angleToTpLn2 < angleToTpLn1)
				{
					angleToTpLn1 = angleToTpLn2;
				}

				// A tie within the angle tolerance is broken by the sum of squared end-point
				// distances. projectedGemeoTpl has been reversed by now, but distance to a segment
				// does not depend on its direction.
				if (System.Math.Abs(angleToTpLn1 - angle2Compare) < Units.ToleranceAngle)
				{
					// if equal angle, compares the distance sum of the end points of the fascia to the end points of the roof line, choose the closer one
					LineSeg currTpl = complexPlane.GeometricLines[tplGeoIndex].Segment.GetProjectedTo2DLnSeg();

					if (projectedGemeoTpl.DistanceSq(inputLineSeg.StartPoint) + projectedGemeoTpl.DistanceSq(inputLineSeg.EndPoint) < currTpl.DistanceSq(inputLineSeg.StartPoint) + currTpl.DistanceSq(inputLineSeg.EndPoint))
					{
						tplGeoIndex = j;
					}
				}
				else if (angleToTpLn1 < angle2Compare)
				{
					angle2Compare = angleToTpLn1;
					tplGeoIndex = j;
				}
			}

			LineSeg projectedTpl = complexPlane.GeometricLines[tplGeoIndex].Segment.GetProjectedTo2DLnSeg();
			// The input end points are dropped perpendicular onto the chosen roof line, then
			// lifted onto the plane's equation.
			startPt = projectedTpl.PerpPoint(inputLineSeg.StartPoint);
			endPt = projectedTpl.PerpPoint(inputLineSeg.EndPoint);
			projectedLine3d = new LineSeg(startPt, endPt).GetProjected3DLineSeg(plane.PlaneEqn);

			return projectedLine3d;
		}

		/// <summary>
		/// Checks if the projected fascia line is valid roof line or not. Geometric line has to not be interior or common or mock and not the fascia
		/// speicifying tht same roof line if the fascia is manual set up, another requirement is the angle tolerance of newly set up fascia and the
		/// existing fascia lines has to be smaller than 1/16
		/// </summary>
		/// <param name="fasciaSeg">fascia LineSeg at the 45degs SE corner of the roof plane</param>
		/// <param name="manualCreation">user manually input fascia or plug-in-generated</param>
		/// <returns>true if fascia is on a valid roof line</returns>
		public static bool IsFasciaOnValidRoofLine(IPlane plane, LineSeg3D fasciaSeg, bool manualCreation, out TrussSetGeometricLine geometricRoofLine)
		{
			geometricRoofLine = null;

			if (!(plane is IComplexPlane complexPlane) ||
				plane.Properties.Type != PlaneType.TrussSetPlane ||
				plane.IsVertical)
			{
				return false;
			}

			LineSeg3D overlapSeg = new LineSeg3D();

			foreach (TrussSetGeometricLine geometricLine in complexPlane.GeometricLines)
			{
				// Only the first parallel, overlapping line that accepts a fascia is returned.
				// Later matches are ignored.
				if (geometricLine.Segment.IsParallelTo(fasciaSeg) && geometricLine.Segment.Overlap(fasciaSeg, out overlapSeg))
				{
					bool atShiftClick = plane.Properties.FasciaAtShiftClick;

					if (geometricLine.IsValidFasciaLine(atShiftClick, manualCreation))
					{
						geometricRoofLine = geometricLine;
						return true;
					}
				}
			}

			return false;
		}
	}
}
